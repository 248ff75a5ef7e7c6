/*
 * Character module for structure detection; StartCancellingPreview and StopCancellingPreview
 * bracket a cancel whose float progress is exposed and raised.
 */
using RenvaVo.SydaRix.Code.Runtime.Character;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.Building.Controllers
{
    /// <summary>
    /// Building placement modes: free placement or placement on sockets.
    /// </summary>
    public enum BuildingMode
    {
        Free,
        Socket
    }

    public interface IStructureDetector : ICharacterModule
    {
        float CancelPreviewProgress { get; }
        bool DetectionEnabled { get; set; }
        object StructureInPreview { get; set; }
        event UnityAction<float> CancelPreviewProgressChanged;
        void StartCancellingPreview();
        void StopCancellingPreview();
    }
}
