using System;
using UnityEngine;

namespace PrideTra
{
    public static class ElviTraSettings
    {
        /// <summary>
        /// Generated once per install and persisted in PlayerPrefs. Later reads return the stored
        /// value.
        /// </summary>
        public static string InstallGUID
        {
            get
            {
                string guidKey = "userGuid";
                if (!PlayerPrefs.HasKey(guidKey))
                {
                    string guid = Guid.NewGuid().ToString();
                    PlayerPrefs.SetString(guidKey, guid);
                    return guid;
                }
                else
                {
                    return PlayerPrefs.GetString(guidKey);
                }
            }
        }

        /// <summary>Unique session guid is set at first load of game </summary>
        public static string SessionGUID
        {
            get
            {
                // Created on first access and kept in memory only, so each app run gets a new
                // session guid.
                if (string.IsNullOrEmpty(_sessionGUID))
                {
                    _sessionGUID = Guid.NewGuid().ToString();
                }
                return _sessionGUID;
            }
        }

        #region Properties

        /// <summary> The current Theme selected by the user </summary>
        public static int Theme
        {
            // Getters log an error when read before StartupSettingsInitialized is set, but still
            // return the default value.
            get { WarnIfUninitalised(); return _theme; }
            set
            {
                _theme = value;
                Debug.LogFormat("Setting theme to {0}", _theme);
            }
        }

        /// <summary> The current language used by the user </summary>
        /// <remarks> Currently only supports Dutch </remarks>
        public static readonly string Loca = "nl-be";

        public static readonly int DownloadAttempts = 5;


		public static readonly string _liveBucketAdress = "https://assets-live.example";
		public static readonly string _stagingBucketAdress = "https://assets-staging.example";
		public static readonly string _devBucketAdress = "https://assets-dev.example";

		public static readonly string ApiKey = "YOUR_API_KEY";

        /// <summary> The Scene name from which the game starts </summary>
        public static string StartScene
        {
            get { WarnIfUninitalised(); return _startScene; }
            set { _startScene = value; }
        }

        /// <summary> For development, a setting to skip all animations </summary>
        public static bool IsFastTrack
        {
            get { WarnIfUninitalised(); return _isFastTrack; }
            set { _isFastTrack = value; }
        }

		public static string InstallerUrl
		{
			get
			{
				WarnIfUninitalised();
				// Store deep links are used on macOS and Android. Every other platform downloads
				// the installer from the current bucket.
				if(VersionInfo.Platform == "standaloneosx")
					return "macappstore://apps.apple.com/app/idYOUR_APP_ID";
				else if(VersionInfo.Platform == "android")
					return "market://details?id=YOUR_PACKAGE_ID";
				return $"{AWSBucketAdress}/ElviTra.msi";
			}

		}

		public static string ServerVersionInfoUrl
		{
			get
			{
				WarnIfUninitalised();
				return $"{AWSBucketAdress}/ServerVersionInfo.xml";
			}
		}

        /// <summary>
        /// Disables content updates even if ther is an environment variable that enables it
		/// To be used for UI only builds or builds that are only to verify UI
		/// Turns off content update in all environments where it would normally be on.
        /// </summary>
		/// <remarks>Not saved.</remarks>
		public static bool DisableExerciseContentUpdate
		{
			get { WarnIfUninitalised(); return _disableExerciseContentUpdate; }
			set { _disableExerciseContentUpdate = value; }
		}
        #endregion

		#region Save / Load
		private static int _theme = 1;
		private static string _startScene = "SplashScreen";
		private static bool _isFastTrack = false;
		private static bool _disableExerciseContentUpdate = false;

		private static string _sessionGUID;
		#endregion

		#region Warnings

		/// <summary>
		/// Picks the download server per environment. Live builds flagged as staging use the
		/// staging bucket, and any unknown environment falls back to live. The environment
		/// variable ELVITRA_BUCKET_ADDRESS, when set, points every environment at that server.
		/// </summary>
		public static string AWSBucketAdress
		{
			get
			{
				WarnIfUninitalised();
				var localBucketAdress = Environment.GetEnvironmentVariable("ELVITRA_BUCKET_ADDRESS");
				if (!string.IsNullOrEmpty(localBucketAdress))
					return localBucketAdress;
				switch (VersionInfo.Environment)
				{
					case MB20Environment.Live://check if we are in Staging and change address as needed
						if (VersionInfo.IsStaging)
							return _stagingBucketAdress;
                        else
                            return _liveBucketAdress;
					case MB20Environment.Dev:
						return _devBucketAdress;
					default:
						return _liveBucketAdress;
				}
			}
		}


		/// <summary>
		/// Must be set true during startup, otherwise every guarded getter logs an error on each
		/// read.
		/// </summary>
		public static bool StartupSettingsInitialized { get; set; }

		public static void WarnIfUninitalised()
		{
			if (!StartupSettingsInitialized)
			{
				Debug.LogError($"Getting a {nameof(ElviTraSettings)} property before initialisation!");
			}
		}

		#endregion

		#region load scene settings
		/// <summary>the first Hub page to open</summary>
		public static ElviTraStateName FirstHUBPageToOpen = ElviTraStateName.ThemeSelection;
		public static bool StartupLoadingCompleted { get; set; } = false;
		#endregion

	}
}
