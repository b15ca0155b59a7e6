using System;
using UnityEngine;

namespace PrideTra
{
    /// <summary>
    /// Marks a SerializedType field as able to contain derivitives or implementations of a given base type or interface.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public abstract class SerializedTypeFilterAttribute : Attribute
    {
        /// <summary>
        /// AllowMultiple lets several filters be stacked on one field.
        /// </summary>
        public abstract bool IsValid(Type t);
    }
}
