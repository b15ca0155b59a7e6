using System;
using UnityEngine;

namespace PrideTra.BugReporting
{
    /// <summary>
    /// Passes the report settings on to NativeBugsnag and, once created, reports every logged
    /// error, exception and failed assert. The environment variable ELVITRA_BUGSNAG_URL, when
    /// set, replaces the address reports go to.
    /// </summary>
    public class Bugsnag : Helpers.MonoSingleton<Bugsnag>
    {
        public static string BugsnagApiKey
        {
            set { NativeBugsnag.SetApiKey(value); }
        }

        /// <summary>
        /// Set once: NativeBugsnag adds the value rather than replacing it.
        /// </summary>
        public static string AppVersion
        {
            set { NativeBugsnag.SetAppVersion(value); }
        }

        /// <summary>
        /// Set once: NativeBugsnag adds the value rather than replacing it.
        /// </summary>
        public static string ReleaseStage
        {
            set { NativeBugsnag.SetReleaseStage(value); }
        }

        public static string Context
        {
            set { NativeBugsnag.SetContext(value); }
        }

        /// <summary>
        /// The install is the reported user; the session goes in a tab of its own.
        /// </summary>
        public static void SetIdentifiers(string installGuid, string sessionGuid)
        {
            NativeBugsnag.AddToTab("user", "id", installGuid);
            NativeBugsnag.AddToTab("session", "id", sessionGuid);
        }

        public override void Init()
        {
            base.Init();
            NativeBugsnag.bugsnagGameObject = this;
            NativeBugsnag.Register();

            var notifyUrl = Environment.GetEnvironmentVariable("ELVITRA_BUGSNAG_URL");
            if (!string.IsNullOrEmpty(notifyUrl))
            {
                NativeBugsnag.SetNotifyUrl(notifyUrl);
            }

            Application.logMessageReceived += OnLogMessageReceived;
        }

        private void OnDestroy()
        {
            Application.logMessageReceived -= OnLogMessageReceived;
        }

        private void OnLogMessageReceived(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
            {
                NativeBugsnag.Notify(type.ToString(), condition, "error", string.Empty, stackTrace);
            }
        }
    }
}
