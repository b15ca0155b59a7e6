/*
 * Downloads server version info, classifies this build as out of date, update available or up to
 * date, then broadcasts the result. On the live environment, a first download checks whether this
 * build is newer than the server's current version. If so, the build is marked as staging and the
 * info is downloaded again; otherwise the first result is used. Each download retries up to the
 * configured count, and its error callback fires only on the last failed attempt.
 */
using System;
using System.Collections;
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.Networking;

namespace PrideTra.Versioning {
    public static class VersionChecker {
        public static ServerVersionInfo ServerVersionInfo { get; private set; }

        public static void CheckVersion() {
            CoroutineRunner.StartGlobalRoutine(DoCheckVersion());
        }

        private static IEnumerator DoCheckVersion() {
            // Stays at FailedToDownload when no download succeeds, since only completeAction
            // changes it.
            var result = VersionCheckResult.FailedToDownload;
            // Set on error, or after the live download's result was used, to skip the second
            // download.
            var versionCheckCompleted = false;
            // Checks the minimum first. Example: build 1.2.0 with minimum 1.3.0 gives OutOfDate;
            // with minimum 1.1.0 and current 1.2.5 it gives UpdateAvailable.
            Action<ServerVersionInfo> completeAction = (serverVersionInfo) => {
                ServerVersionInfo = serverVersionInfo;

                // A malformed version string throws here, and because this runs inside the
                // download routine's try block, it is handled as a failed attempt.
                var minVersion = new Version(ServerVersionInfo.MinimumVersion);
                Debug.LogFormat("Server minimum version: {0}", minVersion);
                var curVersion = new Version(ServerVersionInfo.CurrentVersion);
                Debug.LogFormat("Server latest version: {0}", curVersion);

                if (IsOtherVersionNewer(minVersion)) {
                    result = VersionCheckResult.OutOfDate;
                } else if (IsOtherVersionNewer(curVersion)) {
                    result = VersionCheckResult.UpdateAvailable;
                } else {
                    result = VersionCheckResult.UpToDate;
                }
            };
            // Setting the flag stops the second download, so the result broadcast is
            // FailedToDownload.
            Action<string> errorAction = (error) => {
                versionCheckCompleted = true;

                Debug.LogError(error);
            };

            // First get the staging status check from the live build
            if (VersionInfo.Environment == MB20Environment.Live) {
                yield return DoDownloadServerVersionInfo((serverVersionInfo) => {
                    // Example: this build 2.1.0 against server current 2.0.3 counts as newer and
                    // is switched to staging.
                    if (IsCurrentVersionNewer(new Version(serverVersionInfo.CurrentVersion))) {
                        Debug.Log("This live build is still in staging: changing status!");
                        VersionInfo.OverrideStagingStatus(true);
                    } else {
                        completeAction(serverVersionInfo);
                        versionCheckCompleted = true;
                    }
                }, errorAction);
            }

            // Runs for non-live builds and for live builds just switched to staging.
            if (!versionCheckCompleted)
                yield return DoDownloadServerVersionInfo(completeAction, errorAction);

            MessageSystem.BroadCastToAll(new VersionCheckCompleteMessage(result), null);
        }

        /// <summary>
        /// Compares major, then minor, then build, ignoring revision. Example: 1.4.9 against 1.5.0
        /// differs in minor, 4 &lt; 5, so true; equal versions give false.
        /// </summary>
        private static bool IsOtherVersionNewer(Version other) {
            if (VersionInfo.Version.Major == other.Major) {
                if (VersionInfo.Version.Minor == other.Minor) {
                    if (VersionInfo.Version.Build != other.Build) {
                        if (VersionInfo.Version.Build < other.Build) {
                            return true;
                        }
                    }
                } else {
                    if (VersionInfo.Version.Minor < other.Minor) {
                        return true;
                    }
                }
            } else {
                if (VersionInfo.Version.Major < other.Major) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Mirrors IsOtherVersionNewer with the comparisons reversed; equal versions give false.
        /// </summary>
        private static bool IsCurrentVersionNewer(Version other) {
            if (VersionInfo.Version.Major == other.Major) {
                if (VersionInfo.Version.Minor == other.Minor) {
                    if (VersionInfo.Version.Build != other.Build) {
                        if (VersionInfo.Version.Build > other.Build) {
                            return true;
                        }
                    }
                } else {
                    if (VersionInfo.Version.Minor > other.Minor) {
                        return true;
                    }
                }
            } else {
                if (VersionInfo.Version.Major > other.Major) {
                    return true;
                }
            }
            return false;
        }

        private static IEnumerator DoDownloadServerVersionInfo(Action<ServerVersionInfo> completeAction, Action<string> failedAction) {

            Debug.Log("Downloading version info from: " + ElviTraSettings.ServerVersionInfoUrl);
            
            for (var tries = 0; tries < ElviTraSettings.DownloadAttempts; tries++) {
                Debug.Log(string.Format("Downloading version info attempt {0}", tries));

                using (var request = new UnityWebRequest(ElviTraSettings.ServerVersionInfoUrl)) {
                    request.downloadHandler = new DownloadHandlerBuffer();
                    yield return request.SendWebRequest();
                    // Earlier failed attempts retry at once; only the last one reports the error.
                    if (request.result == UnityWebRequest.Result.ConnectionError || request.result == UnityWebRequest.Result.ProtocolError) {
                        if (tries == ElviTraSettings.DownloadAttempts - 1) {
                            failedAction(request.error);
                        }
                    } else {
                        // An unreadable answer or version counts as a failed attempt.
                        try {
                            var text = (request.downloadHandler as DownloadHandlerBuffer).text;

                            var serverVersionInfo = XmlSerializer.DeserializeFromText<ServerVersionInfo>(text);
                            // Moves the counter to the last attempt so the loop ends. An exception
                            // thrown by completeAction below is then reported as a failure instead
                            // of being retried.
                            tries = ElviTraSettings.DownloadAttempts - 1;
                            Debug.Log("ServerInfo: Min: " + serverVersionInfo.MinimumVersion + " - Cur: " + serverVersionInfo.CurrentVersion);
                            completeAction(serverVersionInfo);
                        } catch (Exception e) {
                            if (tries == ElviTraSettings.DownloadAttempts - 1) {
                                failedAction(e.Message);
                            }
                        }
                    }
                } 
            }
        }
    }
}
