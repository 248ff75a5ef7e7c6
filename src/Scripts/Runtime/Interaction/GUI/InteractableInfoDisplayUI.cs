/*
 * Drives the hover info panels. After attachment it listens to the interaction handler module and
 * forwards hover changes, enabled-state changes and hold progress to the displayer in its
 * serialized list whose GetInteractionType matches. When the hoverable has interactables, each
 * interaction type of each interactable shows and fills its matching displayer; otherwise every
 * displayer is hidden. OnAttachment must run before any handler event reaches this object, and
 * OnDetachment removes the same three subscriptions.
 */
using System.Collections.Generic;
using RenvaVo.UISystem;
using System.Linq;
using RenvaVo;
using RenvaVo.SydaRix.Code.Runtime.Input;
using _Project.Scripts.Runtime.Interaction.GUI;
using UnityEngine;
using InteractionType = RenvaVo.SydaRix.Code.Runtime.Input.InteractionType;


namespace _Project.Scripts.Runtime.Interaction.GUI
{

    public sealed class InteractableInfoDisplayUI : PlayerUIBehaviour
    {
        /// <summary>
        /// Searched by interaction type with FirstOrDefault, so if two entries share a type only
        /// the first is ever used.
        /// </summary>
        [SerializeField] private List<InteractableInfoDisplayer> _displayers;
        private IInteractionHandler m_InteractionHandler;
        
        private List<InteractionData> _interactableData = new();

        
        protected override void OnAttachment()
        {
            // Sets m_InteractionHandler, which the subscriptions below and the unsubscriptions in
            // OnDetachment both rely on.
            GetModule(out m_InteractionHandler);
            m_InteractionHandler.HoverInfoChanged += OnHoverInfoChanged;
            m_InteractionHandler.InteractProgressChanged += SetInteractionProgress;
            m_InteractionHandler.InteractionEnabledChanged += OnEnabledStateChanged;
        }

        protected override void OnDetachment()
        {
            m_InteractionHandler.HoverInfoChanged -= OnHoverInfoChanged;
            m_InteractionHandler.InteractProgressChanged -= SetInteractionProgress;
            m_InteractionHandler.InteractionEnabledChanged -= OnEnabledStateChanged;
        }
        
        private void OnEnabledStateChanged(bool enable)
        {
            // If no displayer is currently active, an enabled-state change does nothing, so this
            // handler never brings panels up on its own.
            if(_displayers.All(x => !x.IsActive))
                return;
            
            var hoverable = m_InteractionHandler.HoverInfo.Hoverable;
            if (enable && hoverable.Interactable.Any())
            {
                foreach (var interactable in hoverable.Interactable)
                {
                    foreach (var interactableInteractionType in interactable.InteractionTypes)
                    {
                        // A type with no displayer in the list shows no panel.
                        var currentDisplayer = _displayers.FirstOrDefault(x => x.GetInteractionType() == interactableInteractionType);
                        if (!currentDisplayer)
                            continue;
                        currentDisplayer.ShowInfo(interactable);
                        currentDisplayer.UpdateInfo(interactable);
                    }
                }
            }
            else
            {
                _displayers.ForEach(x => x.HideInfo());
            }
        }
        
        private void SetInteractionProgress(float progress, InteractionType interactionType)
        {
            // Only the first displayer of the given type receives the progress; a type with no
            // displayer is ignored.
            var currentDisplayer = _displayers.FirstOrDefault(x => x.GetInteractionType() == interactionType);
            
            if(currentDisplayer)
                currentDisplayer.SetInteractionProgress(progress);
        }
        
        private void OnHoverInfoChanged(HoverInfo hoverInfo)
        {
            var hoverable = hoverInfo.Hoverable;
            // If two interactables share a type, the same displayer is shown twice and ends with
            // the later one's data. Displayers whose type appears on none of the interactables are
            // left as they were.
            if (hoverable != null && hoverable.Interactable.Any())
            {
                foreach (var interactable in hoverable.Interactable)
                {
                    foreach (var interactableInteractionType in interactable.InteractionTypes)
                    {
                        var currentDisplayer = _displayers.FirstOrDefault(x => x.GetInteractionType() == interactableInteractionType);
                        if (!currentDisplayer)
                            continue;
                        currentDisplayer.ShowInfo(interactable);
                        currentDisplayer.UpdateInfo(interactable);
                    }
                }
            }
            else
            {
                _displayers.ForEach(x => x.HideInfo());
            }
        }
    }
}
