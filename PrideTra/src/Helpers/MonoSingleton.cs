/*
 * Gives each subclass one persistent instance reached through Instance. The instance is found in
 * the scene or created on first access, kept across scene loads, and initialised once through Init
 * from Awake.
 */
using UnityEngine;

namespace PrideTra.Helpers
{
    /// <summary>
    /// inherit from this class is you need to access it through ".Instance"
    /// </summary>
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T m_Instance = null;
        private static bool hasBeenCreated = false;

        public static T Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = FindObjectOfType(typeof(T)) as T;

                    // hasBeenCreated stops recreation: once an instance has existed, a later
                    // access after it was destroyed returns null without creating a new one or
                    // logging.
                    if (m_Instance == null && hasBeenCreated == false)
                    {
                        m_Instance = new GameObject("_" + typeof(T)).AddComponent<T>();
                    }

                    if (m_Instance == null)
                    {
						if(!hasBeenCreated) {
							Debug.LogError("Problem during the creation of " + typeof(T));
						}
                    }
                    else
                    {
                        DontDestroyOnLoad(m_Instance);
                    }

                }

                hasBeenCreated = true;
                return m_Instance;
            }
        }

        /// <summary>
        /// A later duplicate does not replace m_Instance; it is destroyed, and the existing
        /// instance keeps its state.
        /// </summary>
        private void Awake()
        {
            if (m_Instance != null && m_Instance != this)
            {
                Destroy(gameObject);
                return;
            }

            DontDestroyOnLoad(this);

            if (m_Instance == null)
            {
				m_Instance = this as T;
				hasBeenCreated = true;
            }

            // When the getter creates the object, AddComponent runs this Awake before m_Instance
            // is assigned, so the instance registers itself here and Init runs once.
            m_Instance.Init();
        }

        public virtual void Init()
        {

        }

        /// <summary>
        /// Does nothing; calling it through Instance only makes the getter find or create the
        /// instance.
        /// </summary>
        public void Touch() { }
    }
}
