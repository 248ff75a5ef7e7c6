using System.Collections;
using System.Threading.Tasks;

namespace RenvaVo.ProceduralMotion
{
    /// <summary>
    /// A tween is a special type of motion used for animation. It is not tied to the user's body motion logic, instead it is meant for more flexible data animation and control.
    /// </summary>
    internal interface ITween
    {
        bool IsPlaying { get; }

        void Play();
        void Update();
        void Cancel();

        /// <summary>
        /// Task suits async methods; Yield returns an IEnumerator for Unity coroutines instead.
        /// </summary>
        Task Await();
        IEnumerator Yield();
    }
}
