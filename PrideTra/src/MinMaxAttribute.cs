using System;
using UnityEngine;

namespace PrideTra
{
    /// <summary>
    /// The Min Max Attribute adds a Style to a MinMaxFloat Struct in the Inspector, allowing for easy editing of the values
    /// </summary>
    public class MinMaxAttribute : PropertyAttribute
    {
        public float min;
        public float max;

        public MinMaxAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    /// <summary>
    /// MinMax values for editing in the Inspector
    /// </summary>
    [Serializable]
    public struct MinMaxFloat
    {
        /// <summary>
        /// The minimum value
        /// </summary>
        public float min;

        /// <summary>
        /// The maximum value
        /// </summary>
        public float max;

        /// <summary>
        /// MinMax Constructor
        /// Use <see cref="MinMaxAttribute"/> in order to fill valid values in the inspector.
        /// </summary>
        /// <example> MinMaxFloat(5, 10) returns a MinMax struct with 5 as the minimum value and 10 as the maximum.</example>
        /// <param name="min">Minimum</param>
        /// <param name="max">Maximum</param>
        public MinMaxFloat(float min, float max)
        {
            // No ordering is enforced. With min above max the random value still lies between the
            // two.
            this.min = min;
            this.max = max;
        }

        /// <summary>
        /// Returns a random value between <see cref="min"/> and <see cref="max"/>
        /// </summary>
        public float GetRandomValue()
        {
            // Linear map of Random.value in [0,1] onto [min,max]. For example, min 5, max 10 and
            // value 0.4 give 7.
            return UnityEngine.Random.value * (max - min) + min;
        }
    }
}
