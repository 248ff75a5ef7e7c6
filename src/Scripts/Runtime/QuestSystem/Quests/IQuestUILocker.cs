/*
 * Game service that is told when a quest, identified by an int id, starts or finishes.
 */
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.QuestSystem.Quests
{
    public interface IQuestUILocker : IGameService
    {
        void OnStartQuest(int id);
        void OnFinishQuest(int id);
    }
}
