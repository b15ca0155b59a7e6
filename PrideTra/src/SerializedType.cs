using System;
using System.Linq;
using UnityEngine;

namespace PrideTra
{
    /// <summary>
    /// Serialized version of System.Type
    /// </summary>
    [Serializable]
    public class SerializedType
    {
        /// <summary>
        /// Holds the type's FullName. Type.GetType without an assembly-qualified name only finds
        /// types in the calling assembly or mscorlib, so the other loaded assemblies are searched
        /// too.
        /// </summary>
        [SerializeField]
        private string _typePath;

        private Type _cachedType;

        /// <summary>
        /// Is the contained Type null or empty?
        /// </summary>
        public bool IsEmpty => string.IsNullOrEmpty(_typePath);

        /// <summary>
        /// The full name of the contained Type.
        /// </summary>
        /// <remarks>Unless you need a string representation of this Type for some reason, use <see cref="ContainingType"/> instead.</remarks>
        public string StoredPath => _typePath;

        /// <summary>
        /// The contained Type.
        /// </summary>
        public Type ContainingType
        {
            get => (Type)this;
            set
            {
                // A null value throws here.
                _typePath = value.FullName;
                _cachedType = value;
            }
        }

        public SerializedType(Type t)
        {
            _typePath = t.FullName;
            _cachedType = t;
        }

        public static implicit operator Type(SerializedType t)
        {
            // Resolves again when the cache is empty or out of date with the stored path, for
            // example after deserialization.
            if (t._cachedType == null || !string.Equals(t._cachedType.FullName, t._typePath))
                t._cachedType = Type.GetType(t._typePath) ?? AppDomain.CurrentDomain.GetAssemblies()
                    .Select(assembly => assembly.GetType(t._typePath)).FirstOrDefault(type => type != null);

            return t._cachedType;
        }
    }
}
