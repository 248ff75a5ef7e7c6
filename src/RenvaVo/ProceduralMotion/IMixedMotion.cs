using UnityEngine;

namespace RenvaVo.ProceduralMotion
{
    /// <summary>
    /// Interface that provides a way to create composite motions that can mix multiple types of motions together. 
    /// </summary>
    public interface IMixedMotion
    {
        /// <summary>
        /// The weight modifier. <para/>
        /// A value between [0; 1] where 0 would mean no motion, and 1 will use the default weight.
        /// </summary>
        float WeightMod { get; set; }

        /// <summary> The motion mixer instance used to retrieve the motion's results. </summary>
        IMotionMixer MotionMixer { get; }

        /// <summary>
        /// Ticks the motion logic with a specified delta time.
        /// </summary>
        /// <param name="deltaTime">The time elapsed between this tick and the previous tick.</param>
        void TickMotionLogic(float deltaTime);

        /// <summary>
        /// Retrieves the position of the motion.
        /// </summary>
        /// <param name="deltaTime">The time elapsed between this tick and the previous tick.</param>
        /// <returns>The position of the motion.</returns>
        Vector3 GetPosition(float deltaTime);

        /// <summary>
        /// Retrieves the rotation of the motion.
        /// </summary>
        /// <param name="deltaTime">The time elapsed between this tick and the previous tick.</param>
        /// <returns>The rotation of the motion.</returns>
        Quaternion GetRotation(float deltaTime);
    }
}
