/*
 * Lists four outcomes of a version check, one of them a failed download.
 */
namespace PrideTra.Versioning
{
    public enum VersionCheckResult
    {
        UpToDate,
        OutOfDate,
        UpdateAvailable,
        FailedToDownload
    }
}
