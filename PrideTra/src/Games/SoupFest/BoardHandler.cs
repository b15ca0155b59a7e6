using UnityEngine;
using UnityEngine.UI;
using PrideTra.Helpers;

namespace PrideTra.Games.SoupFest
{
    public class BoardHandler : MonoBehaviour
    {
        //magic numbers because mesh is not procedural
        private const float boardMeshWidth = 2.542f;    //size of blob mesh when mesh scale is one
        private const float boardMeshPadding = 0.25f;   //padding added to the board width
        private const float mimimumBoardMeshScale = 0.5f;  //min width of board

        [SerializeField] private GameObject _textBoardObject = null;
        [SerializeField] private GameObject _imageBoardObject = null;

        private Text _text;
        private MeshRenderer _textBoardMeshRenderer;
        private float _textBoardCanvasScale;
        private TextGenerator _textGen;

        private RawImage _image;

        private bool _hasImage = false;

        private void Awake()
        {
            _text = _textBoardObject.SafeGetChildComponent<Text>(true);
            _textBoardMeshRenderer = _textBoardObject.SafeGetChildComponent<MeshRenderer>(true);
            _textBoardCanvasScale = _text.GetComponentInParent<Canvas>().transform.localScale.x;

            _image = _imageBoardObject.SafeGetChildComponent<RawImage>(true);
            

            _textGen = new TextGenerator();
        }

        public void SetConcept(SoupFestConcept concept)
        {
            _hasImage = concept.HasImage;

            if (_hasImage)
            {
                _image.texture = concept.Image;
            }
            else
            {
                _text.text = concept.Text;
                float textWidth = _textGen.GetPreferredWidth(_text.text, _text.GetGenerationSettings(_text.rectTransform.rect.size));

                //use mesh size as base, scale according to text size
                float scale = 1f / (boardMeshWidth + boardMeshPadding);
                // Example: text 200 units wide at canvas scale 0.01 gives 2 / 2.792 ≈ 0.72.
                scale = scale * textWidth * _textBoardCanvasScale;

                //no mesh can be smaller than given min size
                scale = Mathf.Max(scale, mimimumBoardMeshScale);
                _textBoardMeshRenderer.transform.localScale = new Vector3(scale, 1, 1);
            }
        }

        public void ToggleVisual(bool visible)
        {
            // Exactly one board shows, picked by the last concept set; false hides both.
            _textBoardObject.SetActive(!_hasImage && visible);
            _imageBoardObject.SetActive(_hasImage && visible);

        }
    }
}
