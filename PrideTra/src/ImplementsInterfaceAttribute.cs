using System.Linq;
using System;
using UnityEngine;

namespace PrideTra
{
    /// <summary>
    /// Marks a SerializedType field as being able to contain implementations of a given interface.
    /// </summary>
    public class ImplementsInterfaceAttribute : SerializedTypeFilterAttribute
    {
        private Type _interface;

        public ImplementsInterfaceAttribute(Type interfaceToImplement)
        {
            // A non-interface leaves _interface null, so IsValid always returns false.
            if (interfaceToImplement.IsInterface)
                _interface = interfaceToImplement;
            else
                Debug.LogErrorFormat("Type '{0}' is not an interface", interfaceToImplement.FullName);
        }

        public override bool IsValid(Type t)
        {
            // GetInterfaces includes inherited interfaces, so indirect implementations pass.
            return _interface != null && t.GetInterfaces().Contains(_interface);
        }
    }
}
