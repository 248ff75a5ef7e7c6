/*
 * Game service that shows a quest UI from a prefab and returns a QuestUI.
 */
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.GUi.Quests
{
    public interface IQuestsManagerUI : IGameService
    {
        QuestUI ShowQuest(QuestUI prefab);
    }
}
