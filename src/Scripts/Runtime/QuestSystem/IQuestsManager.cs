/*
 * Game service that initializes the quest manager and starts the first quest.
 */
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.QuestSystem
{
    public interface IQuestsManager : IGameService
    {
        void InitializeQuestManager();
        void StartFirstQuest();
    }
}
