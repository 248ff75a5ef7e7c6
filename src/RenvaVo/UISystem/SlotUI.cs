using UnityEngine;

namespace RenvaVo.UISystem
{
    /// <summary>
    /// A UI slot that shows one piece of data; null means an empty slot.
    /// </summary>
    public abstract class SlotUI<T> : MonoBehaviour
    {
        public T Data { get; private set; }

        public void SetData(T data)
        {
            T previous = Data;
            Data = data;
            OnDataChanged(previous, data);
        }

        protected virtual void OnDataChanged(T previous, T current)
        {
        }
    }
}
