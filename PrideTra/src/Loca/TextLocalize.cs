/*
 * Localizes a UI Text once a language is selected. It uses the serialized key or, if that is
 * empty, the label's own text as the key. During play the localization runs in a coroutine started
 * from both OnEnable and Start, and it waits until a current language exists.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace PrideTra.Loca
{
    [RequireComponent(typeof(Text))]
    public class TextLocalize : MonoBehaviour
    {
        #region Value
        [SerializeField] private string _key = null;
        private Text _label = null;
        
        /// <summary>
        /// Localizes the label with a specific value.
        /// Used by the loca tool to swap string dynamically
        /// </summary>
        public string Value { set { if ( !string.IsNullOrEmpty(value) ) _label.text = value; } }
        #endregion
        
        #region MonoBehaviour interaction
        private void Awake()
        {
            _label = GetComponent<Text>();
        }
    
        private void OnEnable()
        {
            if ( Application.isPlaying )
                StartCoroutine(DoLocalize());
        }
        
        private void Start()
        {
            if ( Application.isPlaying )
                StartCoroutine(DoLocalize());
        }
        
        #endregion
    
        IEnumerator DoLocalize()
        {
            while (string.IsNullOrEmpty(TextLocalization.CurrentLanguage))
            {
                yield return null;
            }
            
            if (string.IsNullOrEmpty(_key))
            {
                // The first run stores the label text as the key, so later runs look up that key
                // rather than the already translated text.
                _key = _label.text;
            }

            if (string.IsNullOrEmpty(_key) == false)
            {
                Value = TextLocalization.Get(_key);
            }
        }
    }
}
