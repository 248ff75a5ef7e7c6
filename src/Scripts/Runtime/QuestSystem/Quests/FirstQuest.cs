/*
 * Quest that completes the first time the local player's office computer starts an inspection.
 * EnterQuest shows the quest message and subscribes. The handler reports completion and then
 * unsubscribes, so later inspections are ignored.
 */
using System;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.OfficeComputer;
using RenvaVo;

namespace _Project.Scripts.Runtime.QuestSystem.Quests
{
    public class FirstQuest : Quest
    {
        public override void EnterQuest(Action onFinish)
        {
            QuestCompleted = onFinish;
            _uiSender
                .Show()
                .SetMessage(_questMessage.GetText());
            
            var officeComputer = Player.LocalPlayer.GetModule<IOfficeComputer>();
            officeComputer.OnInspectionStarted += OnOpenComputer;
        }

        public override void EnableSubtitles()
        {
            ServiceLocator
                .Get<GUi.Subtitles.ISubtitlesManager>()
                .ShowSubtitle(_subtitles);
        }

        private void OnOpenComputer()
        {
            // Completion runs before the unsubscribe, so this handler is still attached while the
            // completion callback executes.
            QuestCompleted?.Invoke();
            var officeComputer = Player.LocalPlayer.GetModule<IOfficeComputer>();
            officeComputer.OnInspectionStarted -= OnOpenComputer;
        }

        public override void ExitQuest()
        {
            _uiSender.SetComplete();
        }
    }
}
