/*
 * Shows a parking lot's hourly money breakdown in a panel while the player inspects something. On
 * attachment it subscribes to the player's display-info detector module: an inspection start fills
 * the panel or hides it, depending on the data type, and an inspection stop hides it. OnDetachment
 * removes the same handlers, so the two methods must stay symmetrical.
 */
namespace _Project.Scripts.Runtime.GUi
{
    using _Project.Scripts.Runtime.Interaction;
    using _Project.Scripts.Runtime.ParkingSystem;
    using RenvaVo.UISystem;
    using TMPro;
    using UnityEngine;

    public class ParkingLotInfoGUI : PlayerUIBehaviour
    {
        [SerializeField] private TextMeshProUGUI _totalValue;
        [SerializeField] private TextMeshProUGUI _baseValue;
        [SerializeField] private TextMeshProUGUI _parkingStuffValue;
        [SerializeField] private TextMeshProUGUI _decorValue;
        [SerializeField] private Utilities.View _view;

        protected override void OnAttachment()
        {
            base.OnAttachment();
            
            // With no detector module nothing is subscribed, and OnDetachment likewise skips the
            // removal.
            if (!TryGetModule(out IDisplayInfoDetector detector))
                return;

            detector.OnStartInspect += ShowInfo;
            detector.OnStopInspect += Disable;
        }

        protected override void OnDetachment()
        {
            base.OnDetachment();
            
            if (!TryGetModule(out IDisplayInfoDetector detector))
                return;

            detector.OnStartInspect -= ShowInfo;
            detector.OnStopInspect -= Disable;
        }

        private void ShowInfo(DisplayInfoData data)
        {
            // Any data that is not ParkingLotData hides the panel, so inspecting another kind of
            // object never leaves old parking figures on screen.
            if (data is ParkingLotData parkingLotData)
            {
                _totalValue.text = $"{parkingLotData.Total.ToString()}$/h";
                _baseValue.text = $"{parkingLotData.Base.ToString()}$/h";
                _parkingStuffValue.text = $"{parkingLotData.ParkingStaff.ToString()}$/h";
                _decorValue.text = $"{parkingLotData.Decor.ToString()}$/h";
                _view.Enable();
            }
            else
            {
                _view.Disable();
            }
        }

        private void Disable()
        {
            _view.Disable();
        }
    }
}
