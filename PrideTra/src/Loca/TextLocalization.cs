using System.Collections.Generic;
using PrideTra.Helpers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrideTra.Loca
{
    /// <summary>
    /// Keys are stored lower-cased, each row holds one translation per language column, and the
    /// language list is fixed by the first file loaded.
    /// </summary>
    public static class TextLocalization
    {
        /// <summary>
        /// The complete list of available languages
        /// </summary>
        public static string[] AvailableLanguages { get; private set; } = null;
        
        /// <summary>
        /// The currently selected language
        /// </summary>
        public static string CurrentLanguage
        {
            get
            {
                // Before Init or after a failed SelectLanguage this is empty, which TextLocalize
                // and TextLocalizeTMP wait on.
                if (AvailableLanguages == null || _currentLanguageIndex < 0)
                {
                    return string.Empty;
                }
                return AvailableLanguages[_currentLanguageIndex];
            }
        }
        
        /// <summary>
        /// The complete list of keys in the current localization.
        /// BEWARE : This is a newly created collection, as such it won't update itself once created
        /// </summary>
        public static List<string> Keys => new List<string>(_dictionary.Keys);
        
        /// <summary>
        /// Dictionary containing the localization text
        /// [SmallCapsKey][Translation][Language][Value]
        /// </summary>
        private static readonly Dictionary<string, string[]> _dictionary = new Dictionary<string, string[]>();
        
        /// <summary>
        /// The index of the current language
        /// </summary>
        private static int _currentLanguageIndex = -1;
        
        /// <summary>
        /// The localization AssetObject in Resources
        /// </summary>
        private static TextLocalizationFiles _localizationAsset = null;
        
        /// <summary>
        /// How many Localization files we load from the Assets
        /// </summary>
        private static int _nbLocaFiles;
        
        #region Initialize/Load

        /// <summary>
        /// Initializes the localization dictionary.
        /// </summary>
        public static void Init()
        {
            // Throws if no asset named "Localization" exists in Resources, because the files are
            // read without a null check.
            _localizationAsset = Resources.Load<TextLocalizationFiles>("Localization");

            // Reloads only when the file count changed or nothing is loaded yet, so repeated Init
            // calls are cheap. Adding a file rebuilds everything; swapping one file for another
            // keeps the old data.
            if (_nbLocaFiles != _localizationAsset.files.Length || _dictionary.Count == 0)
            {
                // AvailableLanguages is not reset here, so reloaded files must keep the same
                // number of language columns.
                _dictionary.Clear();
                
                foreach (TextAsset file in _localizationAsset.files)
                {
                    Load(file);
                }

                _nbLocaFiles = _localizationAsset.files.Length;
            }
        }

        /// <summary>
        /// Loads the specified localization CSV file
        /// </summary>
        public static bool Load(TextAsset txt)
        {
            return txt != null && LoadCSV(txt);
        }

        private static bool LoadCSV(TextAsset asset)
        {
            // The first ReadCSV returns the header row. Validate checks it, and reading resumes
            // with the data rows.
            var reader = new CSVReader(asset);
            var data = reader.ReadCSV();

            if (Validate(data, asset))
            {
                data = reader.ReadCSV();
                while (data != null)
                {
                    // Create entry
                    var strings = new string[data.Count - 1];
                    for (int i = 0; i < strings.Length; ++i)
                    {
                        strings[i] = data[i + 1];
                    }

                    try
                    {
                        // Add throws on a duplicate key. The first value wins and the duplicate is
                        // only logged.
                        _dictionary.Add(data[0].ToLower(), strings);
                    }
                    catch (System.Exception)
                    {
                        Debug.LogErrorFormat("Unable to add '{0}' to the Localization dictionary. Found the double in {1}", data[0], asset.name);
                    }

                    data = reader.ReadCSV();
                }

                return true;
            }

            return false;
        }

        #endregion

        #region Language Selection

        /// <summary>
        /// Makes sure that we don't have an empty or invalid language CSV and extracts the list of languages
        /// </summary>
        private static bool Validate(List<string> data, TextAsset asset)
        {
            // A header needs "KEY" plus at least one language column, so a header of one cell is
            // rejected silently.
            if (data.Count < 2)
            {
                return false;
            }

            if (!string.Equals(data[0], "KEY"))
            {
                Debug.LogWarning("Invalid localization CSV file. The first value is expected to be 'KEY', followed by language columns.\nInstead found '" + data[0] + "'", asset);
                return false;
            }


            // The first valid file defines the language order, and every later file must match it
            // in count only, not in names or order.
            if (AvailableLanguages == null)
            {
                AvailableLanguages = new string[data.Count - 1];

                for (int i = 1; i < data.Count; i++)
                {
                    AvailableLanguages[i - 1] = data[i];
                }
            }
            else if (AvailableLanguages.Length != (data.Count - 1))
            {
                Debug.LogError(string.Format("Localization file {0} does not have the correct amount of languages, expected {1} but got {2}", asset.name, AvailableLanguages.Length, data.Count - 1));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Selects the specified language as the one the localization system should pull values from.
        /// </summary>
        public static bool SelectLanguage(string alanguage)
        {
            if (AvailableLanguages == null)
            {
                return false;
            }
            // An unknown language leaves the index at -1, after which Get returns keys unchanged
            // and CurrentLanguage returns empty.
            _currentLanguageIndex = -1;

            for (int i = 0; i < AvailableLanguages.Length; ++i)
            {
                if (AvailableLanguages[i] == alanguage)
                {
                    _currentLanguageIndex = i;
                    break;
                }
            }

            if (Application.isPlaying)
            {
                var eventSystem = EventSystem.current;
                if (eventSystem != null)
                {
                    // Sends OnLocalize to the EventSystem object and its children only, not to
                    // every object in the scene.
                    eventSystem.BroadcastMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
                }
            }

            return _currentLanguageIndex >= 0;
        }
        #endregion

        #region Values
        
        /// <summary>
        /// Localize the specified value and return it.
        /// </summary>
        public static string Get(string key, List<string> usedKeys = null)
        {
            if (usedKeys == null)
            {
                usedKeys = new List<string>();
            }

            // Keys are lower-cased here but not in Contains, GetAll or Exists, so those need
            // lower-case input to match.
            key = key.ToLower();
            
            // Tracks keys along this chain of lookups. A key that reappears, for example a → {b} →
            // {a}, returns the raw key instead of recursing forever.
            if (usedKeys.Contains(key))
            {
                Debug.LogWarningFormat("Loca value with subKeys references itself, this would cause an infinite loop : {0}", usedKeys[0]);
                return key;
            }
            
            // Keep track of the keys used.
            usedKeys.Add(key);
            
            
            string[] strings;
            if ( _currentLanguageIndex != -1 && _dictionary.TryGetValue(key, out strings) && _currentLanguageIndex < strings.Length)
            {
                string result = strings[_currentLanguageIndex];

                // while there's formatted text to split, replace the loca Key with its value.
                while (result.Contains("{"))
                {
                    int formattingStart = result.IndexOf("{");
                    // Finds the first '}' in the whole string, so "x}{y}" is treated as malformed
                    // and the rest is left unexpanded.
                    int formattingEnd = result.IndexOf("}");
                    
                    // Misplaced '}'
                    if (formattingEnd == -1 || formattingEnd < formattingStart)
                    {
                        Debug.LogWarningFormat("Loca value with subKeys is wrongly formatted : {0}", strings[_currentLanguageIndex]);
                        break;
                    }
                    
                    // Get the key contained in the brackets and replace it.
                    string subKey = result.Substring(formattingStart + 1, formattingEnd - formattingStart - 1);
                    Debug.LogFormat("Subkey : {0}", subKey);
                    // Replaces every occurrence of the placeholder at once. A missing subkey is
                    // replaced by its own lower-cased name, which contains no braces, so the loop
                    // ends.
                    result = result.Replace("{" + subKey + "}", Get(subKey, usedKeys));
                    
                }
                
                return result;
            }

            // Key is not present.
            if (Application.isEditor)
            {
                Debug.LogWarningFormat("Localization key not found: '{0}'", key);
            }

            // A missing key, or an index beyond the row's length, gives back the lower-cased key
            // itself.
            return key;
        }

        /// <summary>
        /// Checks if a key exist in the current language
        /// </summary>
        public static bool Contains(string key)
        {
            // Checks only that the key exists, not that the row has a value for the current
            // language.
            return _currentLanguageIndex != -1 && _dictionary.TryGetValue(key, out string[] strings);
        }

        /// <summary>
        /// Localize the specified value and return all existing languages.
        /// </summary>
        public static string[] GetAll(string key)
        {
            string[] strings;
            if (_dictionary.TryGetValue(key, out strings))
            {
                return strings;
            }

            // Key is not present.
            if (Application.isEditor)
            {
                Debug.LogWarning("Localization key not found: '" + key + "'");
            }

            return null;
        }

        /// <summary>
        /// Checks if a key exist in the current localization
        /// </summary>
        public static bool Exists(string key)
        {
            return _dictionary.ContainsKey(key);
        }
        #endregion
    }
}
