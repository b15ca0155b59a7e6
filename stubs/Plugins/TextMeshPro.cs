// Stand-in for TextMesh Pro (TMPro): texts whose string is stored; nothing is laid out or drawn, so the
// text info is empty but valid (no characters, words, links or lines; one empty mesh).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        string _text = "";

        public string text
        {
            get => _text;
            set
            {
                _text = value;
                havePropertiesChanged = true;
            }
        }

        public bool havePropertiesChanged { get; set; }

        public TMP_TextInfo textInfo { get; } = new TMP_TextInfo();

        /// <summary>
        /// Only clears havePropertiesChanged here; in TextMesh Pro this call regenerates the text's
        /// geometry and refills textInfo.
        /// </summary>
        public void ForceMeshUpdate() => havePropertiesChanged = false;

        /// <summary>
        /// Does nothing here; in TextMesh Pro it pushes the vertex data held in textInfo's meshes
        /// to the rendered meshes.
        /// </summary>
        public void UpdateVertexData() { }
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_TextInfo
    {
        public int characterCount;
        public int wordCount;
        public int linkCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_WordInfo[] wordInfo = new TMP_WordInfo[0];
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
        public TMP_LineInfo[] lineInfo = new TMP_LineInfo[0];
        public TMP_MeshInfo[] meshInfo = { new TMP_MeshInfo { mesh = new Mesh(), vertices = new Vector3[0], colors32 = new Color32[0] } };
    }

    public struct TMP_CharacterInfo
    {
        public bool isVisible;
        public int vertexIndex;
        public int materialReferenceIndex;
        public int lineNumber;
        public float baseLine;
        public Vector3 bottomLeft;
        public Vector3 bottomRight;
    }

    public struct TMP_WordInfo
    {
        public int firstCharacterIndex;
        public int lastCharacterIndex;
        public int characterCount;
    }

    public struct TMP_LinkInfo
    {
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;
        public string GetLinkID() => string.Empty;
    }

    public struct TMP_LineInfo
    {
        public float baseline;
    }

    public struct TMP_MeshInfo
    {
        public Mesh mesh;
        public Vector3[] vertices;
        public Color32[] colors32;
    }

    public static class TMP_TextUtilities
    {
        /// <summary>No text is laid out, so no word is ever under the point.</summary>
        public static int FindIntersectingWord(TMP_Text text, Vector3 position, Camera camera) => -1;

        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera) => -1;
    }
}
