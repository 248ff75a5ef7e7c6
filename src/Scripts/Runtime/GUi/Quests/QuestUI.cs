/*
 * Single quest row: SetText replaces the message, and SetComplete reveals the check mark and then
 * destroys the row destroyTime seconds later, 2 by default.
 */
namespace _Project.Scripts.Runtime.GUi.Quests
{
    using _Project.Scripts.Runtime.GUi.Utilities;
    using TMPro;
    using UnityEngine;

    public class QuestUI : SmoothView
    {
        [SerializeField] private float destroyTime = 2;
        [SerializeField] private TextMeshProUGUI message;
        [SerializeField] private View completedCheckView;

        public void SetComplete()
        {
            completedCheckView.Enable();
            Destroy(gameObject, destroyTime);
        }

        public void SetText(string text = "")
        {
            message.text = text;
        }
    }
}
