/*
 * Bends a TextMeshPro text along an AnimationCurve. Each visible character's quad is shifted so
 * its center sits at the origin, raised by the curve height at its horizontal position, rotated to
 * the curve's slope and shifted back. A coroutine started in Start checks every frame and warps
 * again only when the text's properties, the scale or the curve keys differ from the snapshot
 * taken at the last warp. After each warp it waits 0.025 s. Curve height is multiplied by the
 * scale and by the character count of the text's first line.
 */
using System.Collections;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;

namespace PrideTra
{
    [ExecuteInEditMode]
    [DisallowMultipleComponent]
    public class WarpText : MonoBehaviour
    {
        [SerializeField]
        private AnimationCurve _vertexCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
        
        [SerializeField]
        private float _curveScale = 1.0f;

        private Vector3[] _vertices;
        private Matrix4x4 _matrix;
        
        private float _oldCurveScale;
        private AnimationCurve _oldCurve;
        
        /// <summary>
        /// Cached once so the coroutine does not allocate a new wait object on every warp.
        /// </summary>
        private WaitForSeconds _warpTextInterval = new WaitForSeconds(0.025f);

        private TMP_Text _tmp_Text;
        private TMP_Text TmpText
        {
            get
            {
                if (_tmp_Text != null)
                {
                    return _tmp_Text;
                }

                return _tmp_Text = gameObject.GetComponent<TMP_Text>();
            }
        }

        private Mesh _mesh;
        public Mesh Mesh
        {
            get
            {
                if (_mesh != null)
                {
                    return _mesh;
                }

                // Caches the mesh of the first material only; its bounds set the horizontal range
                // used to place every character on the curve.
                return _mesh = TmpText.textInfo.meshInfo[0].mesh;
            }
        }
        
        // Check for change
        private bool IsUnchanged
        {
            get
            {
                // Every key is compared, so a change to any key or its timing triggers a redraw.
                return
                    !TmpText.havePropertiesChanged &&
                    _oldCurveScale == _curveScale &&
                    _oldCurve.keys.SequenceEqual(_vertexCurve.keys);
            }
        }

        private void Start()
        {
            Initialize();

            StartCoroutine(DoWarpText());
        }

        private IEnumerator DoWarpText()
        {
            while (true)
            {
                if (IsUnchanged)
                {
                    yield return null;
                    continue;
                }

                ComputeWarp();

                yield return _warpTextInterval;
            }
        }

        private void Initialize()
        {
            _vertexCurve.preWrapMode = WrapMode.ClampForever;
            _vertexCurve.postWrapMode = WrapMode.ClampForever;
            
            // Marking the text as changed makes IsUnchanged false, so the first pass of the
            // coroutine warps the text.
            TmpText.havePropertiesChanged = true;

            _oldCurveScale = _curveScale;
            // The snapshot is a separate curve, so later edits to _vertexCurve show up as
            // differences.
            _oldCurve = CopyAnimationCurve(_vertexCurve);
        }

        /// <summary>
        /// Reads only the first line; for example, "Hello\nWorld!" gives 5.
        /// </summary>
        private int GetFirstLineLength(string input)
        {
            var maxLength = 0;
            
            using (var reader = new StringReader(input))
            {
                maxLength = Mathf.Max(maxLength, reader.ReadLine().Length);
            }

            return maxLength;
        }
        
        private AnimationCurve CopyAnimationCurve(AnimationCurve curve)
        {
            return new AnimationCurve { keys = curve.keys };
        }

        private void ComputeWarp()
        {
            _oldCurveScale = _curveScale;
            _oldCurve = CopyAnimationCurve(_vertexCurve);

            // Rebuilding the mesh restores the unwarped vertices first, so repeated warps do not
            // pile up on already bent glyphs.
            TmpText.ForceMeshUpdate();
            
            var textInfo = TmpText.textInfo;
            var characterCount = textInfo.characterCount;
            
            if (characterCount == 0)
            {
                return;
            }

            var firstLineLength = GetFirstLineLength(TmpText.text);
            
            var bounds = Mesh.bounds;
            var boundsMinX = bounds.min.x;
            var boundsMaxX = bounds.max.x;

            for (var i = 0; i < characterCount; ++i)
            {
                if (!textInfo.characterInfo[i].isVisible)
                {
                    continue;
                }

                var vertexIndex = textInfo.characterInfo[i].vertexIndex;
                var materialReferenceIndex = textInfo.characterInfo[i].materialReferenceIndex;
                _vertices = textInfo.meshInfo[materialReferenceIndex].vertices;

                // Figure out center of the character.
                var originalPos = (Vector3)new Vector2((_vertices[vertexIndex].x + _vertices[vertexIndex + 2].x) / 2, textInfo.characterInfo[i].baseLine);
                // TMP quads store bottom-left at index 0 and top-right at index 2, so their
                // average x and the baseline give the pivot that the character is rotated around.
                _vertices[vertexIndex] += -originalPos;
                _vertices[vertexIndex + 1] += -originalPos;
                _vertices[vertexIndex + 2] += -originalPos;
                _vertices[vertexIndex + 3] += -originalPos;

                // Example: bounds from -50 to 50 and a center at x 0 give 0.5; the default curve
                // returns 1, so with scale 1 and a 10-character first line newY is 10.
                var normalizedPosition = (originalPos.x - boundsMinX) / (boundsMaxX - boundsMinX);
                // A second sample just ahead on the curve gives a short segment whose direction
                // approximates the local slope.
                var curvePosition = normalizedPosition + 0.0001f;
                var newY = _vertexCurve.Evaluate(normalizedPosition) * _curveScale * firstLineLength;
                var newCurveY = _vertexCurve.Evaluate(curvePosition) * _curveScale * firstLineLength;
                
                var normalVector = new Vector3(1f, 0f, 0f);
                var direction = new Vector3(curvePosition * (boundsMaxX - boundsMinX) + boundsMinX, newCurveY) - new Vector3(originalPos.x, newY);
                // Acos gives the unsigned angle to the x-axis; the sign of the cross product's z
                // picks it for upward slopes or 360 minus it for downward ones, so (1, 1) gives 45
                // and (1, -1) gives 315.
                var angleBetween = Mathf.Acos(Vector3.Dot(normalVector, direction.normalized)) * Mathf.Rad2Deg;
                var newAngle = Vector3.Cross(normalVector, direction).z > 0 ? angleBetween : 360 - angleBetween;
                
                // TRS rotates the centered quad first and then lifts it by newY.
                _matrix = Matrix4x4.TRS(new Vector3(0, newY, 0), Quaternion.Euler(0, 0, newAngle), Vector3.one);

                _vertices[vertexIndex] = _matrix.MultiplyPoint3x4(_vertices[vertexIndex]);
                _vertices[vertexIndex + 1] = _matrix.MultiplyPoint3x4(_vertices[vertexIndex + 1]);
                _vertices[vertexIndex + 2] = _matrix.MultiplyPoint3x4(_vertices[vertexIndex + 2]);
                _vertices[vertexIndex + 3] = _matrix.MultiplyPoint3x4(_vertices[vertexIndex + 3]);

                // Adds the center back so each character returns to its own place on the line.
                _vertices[vertexIndex] += originalPos;
                _vertices[vertexIndex + 1] += originalPos;
                _vertices[vertexIndex + 2] += originalPos;
                _vertices[vertexIndex + 3] += originalPos;
            }

            // Pushes the edited vertex arrays back to the mesh so the warp is rendered.
            TmpText.UpdateVertexData();
        }
    }
}
