/*
 * Builds the player's energy and sleep setup, plus the HUD and world pieces tied to it, and reads
 * two status lines back for Screen. Each component's serialized fields are filled by name through
 * Set. BuildVitals keeps the energy fill image, the sleeping view, its hours slider and its sleep
 * button in properties, so that EnergyLine and SleepLine can report them later. It finds the HUD
 * and World objects by name, so BuildHud and BuildWorld must have run first, as Populate orders
 * them.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.GUi.Sleeping;
using _Project.Scripts.Runtime.GUi.Vitals;
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.Sleep;
using _Project.Scripts.Runtime.Vitals;
using _Project.Scripts.Runtime.Workstations;
using RenvaVo.SaveSystem;
using RenvaVo.SydaRix.Code.Runtime.Input;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneTools;

namespace Host
{
    /// <summary>
    /// The player's energy and sleep: the energy module that drains while awake, the sleep module, the energy bar
    /// on the HUD, the sleeping bag in the world and the sleeping panel with its hours slider.
    /// </summary>
    public sealed partial class GameScene
    {
        public Image EnergyFill { get; private set; }

        public GameObject SleepingView { get; private set; }

        public Slider SleepHours { get; private set; }

        public Button SleepButton { get; private set; }

        private void BuildVitals()
        {
            // The save marker, the energy module and the drain share one child of the player; the
            // sleep handler gets a sibling child of its own.
            GameObject vitals = NewObject("Vitals", Player.transform);
            vitals.AddComponent<SaveableObject>();
            var energy = vitals.AddComponent<EnergyManager>();
            Set(energy, "m_MaxEnergy", 100f);
            Set(energy, "m_Energy", 100f);
            var drain = vitals.AddComponent<TimeBasedEnergySubtract>();
            Set(drain, "_subtractAmount", 1f);
            Set(drain, "_timeSubtractDelay", 6f);
            Set(NewObject("Sleep", Player.transform).AddComponent<SleepHandler>(), "_fadeDuration", 1f);

            // GameObject.Find returns null when no active HUD object exists, and reading its
            // transform then throws.
            GameObject bar = NewObject("EnergyBar", GameObject.Find("HUD").transform);
            EnergyFill = NewObject("Fill", bar.transform).AddComponent<Image>();
            // The Filled type makes fillAmount the value that EnergyLine turns into a percentage.
            EnergyFill.type = Image.Type.Filled;
            var viewer = bar.AddComponent<EnergyViewer>();
            Set(viewer, "_imageFill", EnergyFill);
            // The color thresholds are listed from full energy down to low.
            Set(viewer, "_colorViews", new List<EnergyColorView>
            {
                new EnergyColorView { EnergyColor = Color.green, Percentage = 1f },
                new EnergyColorView { EnergyColor = Color.yellow, Percentage = 0.5f },
                new EnergyColorView { EnergyColor = Color.red, Percentage = 0.2f }
            });

            GameObject bag = NewObject("SleepingBag", GameObject.Find("World").transform);
            bag.transform.position = new Vector3(4f, 0f, 2f);
            bag.AddComponent<BoxCollider>();
            GameObject cameraPoint = NewObject("SleepCameraPosition", bag.transform);
            cameraPoint.transform.localPosition = new Vector3(0f, 0.3f, 0f);
            var sleepingBag = bag.AddComponent<SleepingBag>();
            Set(sleepingBag, "_sleepCameraPoistion", cameraPoint.transform);
            Set(sleepingBag, "_interactionData", new List<InteractionData> { NewInteractionData(InteractionType.Interact, "Sleep", 0f) });

            GameObject panel = NewObject("SleepingUI");
            SleepingView = NewObject("View", panel.transform);
            SleepHours = NewObject("Hours", SleepingView.transform).AddComponent<Slider>();
            SleepHours.wholeNumbers = true;
            SleepHours.maxValue = 12;
            SleepButton = NewObject("Sleep", SleepingView.transform).AddComponent<Button>();
            // The button starts non-interactable, which SleepLine reports as disabled.
            SleepButton.interactable = false;
            var sleepingUI = panel.AddComponent<SleepingUIHandler>();
            Set(sleepingUI, "_view", SleepingView);
            Set(sleepingUI, "_slider", SleepHours);
            Set(sleepingUI, "_onSleepButton", SleepButton);
            Set(sleepingUI, "_onCloseButton", NewObject("Close", SleepingView.transform).AddComponent<Button>());
            // The view is hidden at build time, so SleepLine reads closed, and Act's path check
            // finds none of the view's children until something shows it.
            SleepingView.SetActive(false);
        }

        private string EnergyLine()
        {
            // A fill of 0.734 gives 73.4, which rounds to "73%".
            return Mathf.RoundToInt(EnergyFill.fillAmount * 100f) + "%";
        }

        private string SleepLine()
        {
            // An open view with the slider at 4 and the button enabled reads "open, 4 h, sleep
            // enabled".
            return SleepingView.activeSelf ? "open, " + SleepHours.value + " h, sleep " + (SleepButton.interactable ? "enabled" : "disabled") : "closed";
        }
    }
}
