/*
 * Editor-button harness that drives one quest row through a 0 to 3 progress count. Init shows a
 * row reading 0/3, and each Add raises the count and updates the text, stopping at the total. The
 * step that reaches 3/3 marks the row complete.
 */
namespace _Project.Scripts.Runtime.GUi.Quests
{
    using Plugins.EditorAttributes;
    using UnityEngine;

    public class TestQuestsManager : MonoBehaviour
    {
        [SerializeField] private QuestUISender _questUISender;
        private int _totalValue = 3;
        private int _currentValue;

        [Button]
        private void Init()
        {
            _currentValue = 0;
            _questUISender.Show().SetMessage($"{_currentValue.ToString()}/{_totalValue.ToString()}");
        }

        [Button]
        private void Add()
        {
            if (_currentValue >= _totalValue)
                return;
            _currentValue++;
            _questUISender.SetMessage($"{_currentValue.ToString()}/{_totalValue.ToString()}");
            if (_currentValue >= _totalValue)
                _questUISender.SetComplete();
        }
    }
}
