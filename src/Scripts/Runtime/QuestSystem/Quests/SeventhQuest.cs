/*
 * Quest that completes when at least three placed FreeBuildable objects match the configured decor
 * definitions. It rescans the whole scene each time the local player's building controller stops
 * building, and once on entry, so decor placed earlier also counts. ExitQuest removes the
 * building-stopped subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.Building.Controllers;
using _Project.Scripts.Runtime.LocatorServices;
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime.QuestSystem.Quests
{
    public class SeventhQuest : Quest
    {
        private IBuildingController _buildingController;

        private const int ConditionCount = 3;

        /// <summary>
        /// Wraps a single definition reference so the list can be edited in the inspector.
        /// </summary>
        [Serializable]
        private class DecorItem
        {
            [DataReferenceDetails(HasAssetReference = true, HasIcon = true)]
            public DataIdReference<BuildableDefinition> ItemDefinition = new(0);
        }

        [SerializeField]
        private List<DecorItem> _decorItems = new();
        public override void EnterQuest(Action onFinish)
        {
            _buildingController = Player.LocalPlayer.GetModule<IBuildingController>();
            QuestCompleted = onFinish;
            _uiSender
                .Show()
                .SetMessage(_questMessage.GetText());
            
            _buildingController.BuildingStopped += OnBuildingStopped;
            OnBuildingStopped();
        }

        private void OnBuildingStopped()
        {
            // Scans the full scene on every building stop, so the cost grows with the number of
            // FreeBuildable objects.
            var allElements = FindObjectsOfType<FreeBuildable>().ToList();
            int questItemsCount = 0;
            
            foreach (var element in allElements)
            {
                // Objects without a parent surface are skipped, so only items placed on a surface
                // count.
                if (element.ParentBuildableSurface == null)
                    continue;
                
                foreach (var itemDefinition in _decorItems)
                {
                    // The break counts each object at most once, even if its definition appears
                    // several times in _decorItems. For example, three identical placed chairs
                    // count 3, while one chair whose definition is listed twice counts 1.
                    if (element.Definition == itemDefinition.ItemDefinition.Def)
                    {
                        questItemsCount++;
                        break;
                    }
                }
            }

            if (questItemsCount >= ConditionCount)
            {
                QuestCompleted?.Invoke();
            }
        }

        public override void EnableSubtitles()
        {
            ServiceLocator.Get<GUi.Subtitles.ISubtitlesManager>().ShowSubtitle(_subtitles);
        }

        public override void ExitQuest()
        {
            _uiSender.SetComplete();
            _buildingController.BuildingStopped -= OnBuildingStopped;

        }
    }
}
