using UnityEngine;

namespace RenvaVo.UISystem
{
    /// <summary>
    /// Defines an interface for a wheel-based UI.
    /// </summary>
    public interface IWheelUI
    {
        /// <summary> Gets a value indicating whether the wheel UI is currently in the inspection mode. </summary>
        bool IsInspecting { get; }

        /// <summary> Starts the inspection process for the wheel UI. </summary>
        void StartInspection();

        /// <summary> Ends the inspection process of the wheel UI and selects the currently highlighted option. </summary>
        void EndInspectionAndSelectHighlighted();

        /// <summary> Ends the inspection process of the wheel UI. </summary>
        void EndInspection();

        /// <summary>
        /// Updates the selection based on the provided input.
        /// </summary>
        /// <param name="input">The input vector containing the selection data.</param>
        void UpdateSelection(Vector2 input);
    }
}
