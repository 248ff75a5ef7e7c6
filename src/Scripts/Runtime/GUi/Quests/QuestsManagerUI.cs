/*
 * Registers itself in the service locator and instantiates quest rows under a vertical layout
 * group, so new rows stack.
 */
using _Project.Scripts.Runtime.LocatorServices;
using UnityEngine;
using UnityEngine.UI;

namespace _Project.Scripts.Runtime.GUi.Quests
{
    public class QuestsManagerUI : MonoBehaviour, IQuestsManagerUI
    {
        [SerializeField] private VerticalLayoutGroup parent;

        private void Awake()
        {
            ServiceLocator.Register(this);
        }

        public QuestUI ShowQuest(QuestUI prefab)
        {
            var obj = Instantiate(prefab, parent.transform);
            // Deactivated first so that SmoothView.Enable, which skips active objects, runs the
            // fade-in.
            obj.gameObject.SetActive(false);
            obj.Enable();
            return obj;
        }
    }
}
