using System;
using UnityEngine;

namespace PrideTra
{
    /// <summary>
    /// Marks a SerializedType field as able to contain derivitives of a given base class.
    /// </summary>
    public class InheritsFromClassAttribute : SerializedTypeFilterAttribute
    {
        private Type _class;

        /// <summary>
        /// Marks a serialized type as being able to contain derivitives of a given base class.
        /// </summary>
        /// <param name="classToInheritFrom">The base class.</param>
        public InheritsFromClassAttribute(Type classToInheritFrom)
        {
            // A non-class leaves _class null, so IsValid then rejects every type.
            if (classToInheritFrom.IsClass)
                _class = classToInheritFrom;
            else
                Debug.LogErrorFormat("Type '{0}' is not a class", classToInheritFrom.FullName);
        }

        public override bool IsValid(Type t)
        {
            // IsSubclassOf is false for the base class itself, so only strict derivatives pass.
            return _class != null && t.IsSubclassOf(_class);
        }
    }
}
