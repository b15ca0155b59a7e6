using System;

public sealed class LoadingProgressEventArgs : EventArgs
{
    /// <summary>
    /// The progress made so far, from 0 to 1.
    /// </summary>
    public float NormalizedProgress { get; }

    /// <summary>
    /// Null or empty keeps the text shown before.
    /// </summary>
    public string ProgressText { get; }

    public LoadingProgressEventArgs(float normalizedProgress, string progressText)
    {
        NormalizedProgress = normalizedProgress;
        ProgressText = progressText;
    }
}
