using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The startup's progress: each step adds its share, and OnUpdate reports the sum (0 to 1) and
/// the current text.
/// </summary>
public sealed class LoadingProgress
{
    public event EventHandler<LoadingProgressEventArgs> OnUpdate;

    private float _normalizedProgress;
    private string _progressText;

    public void SetProgressText(string text)
    {
        _progressText = text;
        Raise();
    }

    /// <summary>
    /// Empty text keeps the current text.
    /// </summary>
    public void IncrementNormalized(float delta, string text = "")
    {
        _normalizedProgress = Mathf.Clamp01(_normalizedProgress + delta);
        if (!string.IsNullOrEmpty(text))
        {
            _progressText = text;
        }
        Raise();
    }

    /// <summary>
    /// For use after yield return: applies the text, then waits a frame so it can be drawn.
    /// </summary>
    public IEnumerator UpdateProgress(string text)
    {
        SetProgressText(text);
        yield return null;
    }

    /// <summary>
    /// For use after yield return: adds delta, then waits a frame so it can be drawn.
    /// </summary>
    public IEnumerator UpdateProgress(float delta)
    {
        IncrementNormalized(delta);
        yield return null;
    }

    private void Raise()
    {
        OnUpdate?.Invoke(this, new LoadingProgressEventArgs(_normalizedProgress, _progressText));
    }
}
