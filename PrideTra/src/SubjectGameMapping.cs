/*
 * Maps games to subjects and scenes from one asset loaded from Resources under the name
 * SubjectGameMapping. The static lookups load that asset on first use and then keep it. Each
 * GameData entry lists the subjects it belongs to along with its scene, preview, name and icon.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PrideTra
{
    [CreateAssetMenu]
    public class SubjectGameMapping : ScriptableObject
    {
        public List<GameData> gameDataList;

        private static SubjectGameMapping _data;
        private static SubjectGameMapping Data
        {
            get
            {
                if (_data != null)
                    return _data;

                // Cached after the first successful load. While no asset is found, every access
                // tries to load it again.
                return _data = Resources.Load<SubjectGameMapping>(nameof(SubjectGameMapping));
            }
        }

        public static List<GameData> GetGames(SubjectName subjectName)
        {
            // Returns a new list on each call, so callers may change it without touching the
            // asset.
            var ret = new List<GameData>();

            foreach(var gameData in Data.gameDataList)
            {
                if (gameData.IsPartOfSubject(subjectName))
                    ret.Add(gameData);
            }

            return ret;
        }

        public static GameData GetGameDataForScene(string sceneName)
        {
            // Gives the first entry whose scene name matches exactly, or null if none does.
            GameData ret = null;

            foreach (var gameData in Data.gameDataList)
            {
                if (gameData.Scene == sceneName)
                {
                    ret = gameData;
                    break;
                }
            }

            return ret;
        }

        public static string GetSubjectPreview(SubjectName subject)
        {
            // Maps each listed subject to a fixed string; any other value gives an empty string.
            switch (subject)
            {
                case SubjectName.StartToRead:
                    return "Subject_StartToReadPreviewContent";
                case SubjectName.CreativeWriting:
                    return "Subject_CreativeWritingPreviewContent";
                case SubjectName.Linguistics:
                    return "Subject_LinguisticsPreviewContent";
                case SubjectName.Vocabulary:
                    return "Subject_VocabularyPreviewContent";
                case SubjectName.ReadingComprehension:
                    return "Subject_ReadingComprehensionPreviewContent";
                case SubjectName.Spelling:
                    return "Subject_SpellingPreviewContent";
                default:
                    return string.Empty;
            }
        }
    }

    [System.Serializable]
    public class GameData
    {
        [SerializeField]
        private string _scene = string.Empty;

        [SerializeField]
        private string _preview = string.Empty;

        [SerializeField]
        private List<SubjectName> _subjects;

        [SerializeField]
        private GameNames _name;

        [SerializeField]
        private Sprite _icon;

        public int SubjectCount() => _subjects.Count;
        public SubjectName GetSubject(int index) => _subjects[index];

        public bool IsPartOfSubject(SubjectName subject)
        {
            // A game may list several subjects, so GetGames can return it for each of them.
            return _subjects.Contains(subject);
        }

        public GameNames Name => _name;
        public string Scene => _scene;
        public string Preview => _preview;
        public Sprite Icon => _icon;
    }
}
