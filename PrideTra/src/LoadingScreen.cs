/*
 * Shows loading progress. Init subscribes to a LoadingProgress's OnUpdate event, and each update
 * moves the slider to the normalized progress and replaces the label text. OnDestroy unsubscribes
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
// ReSharper disable UnusedMember.Local

public sealed class LoadingScreen : MonoBehaviour
{
    [SerializeField] private Slider _progressSlider = null;
    [SerializeField] private TextMeshProUGUI _progressText = null;

    private LoadingProgress _progress = null;

    public LoadingProgress ProgressObj
    {
        get { return _progress; }
    }

    private void OnDestroy()
    {
        if (_progress != null)
        {
            _progress.OnUpdate -= OnProgressUpdated;
        }
    }

    public void Init(LoadingProgress progressObj)
    {
        _progress = progressObj;
        if (_progress != null)
        {
            _progress.OnUpdate += OnProgressUpdated;
        }
    }

    private void OnProgressUpdated(object sender, LoadingProgressEventArgs args)
    {
        _progressSlider.value = args.NormalizedProgress;
        // Empty or null text keeps the previous message, so updates that carry only progress do
        // not blank the label.
        if (!string.IsNullOrEmpty(args.ProgressText))
        {
            _progressText.text = args.ProgressText;
        }
    }
}
