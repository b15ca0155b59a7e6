/*
 * Bootstraps the application once at runtime start and then owns scene changes. A global coroutine
 * registers the close and fatal-error listeners, links the loading screen to a LoadingProgress,
 * and sets up identifiers, bug reporting and localization. It then waits on the version check,
 * loads asset bundles and game data, loads the start scene and starts default music.
 * OnVersionChecked releases that wait by setting VersionCheckHandled, either directly or from a
 * message-box button. Every scene change goes through DoLoadScene, which fades out, loads the
 * scene in single mode and fades back in, bracketed by IsLoadingGame and start/end messages.
 * StartGame sets CurrentGameData, LoadScene clears it and RestartGame keeps it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PrideTra
{
    public class ElviTraMaster
    {
        /// <summary>
        /// Minimum seconds the loading screen stays up before the start scene loads, measured in
        /// unscaled real time from the startTime taken in Startup.
        /// </summary>
        private const float _minLoadingScreenDuration = 2f;

        // ReSharper disable IdentifierTypo

        private static LoadingScreen _loadingScreenObj;

        // ReSharper restore IdentifierTypo

        public static bool IsLoadingGame { get; private set; }
        /// <summary>
        /// Game data for the game scene being played; StartGame sets it, LoadScene resets it to
        /// null and RestartGame leaves it as is.
        /// </summary>
        public static GameData CurrentGameData { get; private set; }

        /// <summary>
        /// Gate that Startup polls every frame; only OnVersionChecked or its message-box callbacks
        /// set it to true, and nothing sets it back to false.
        /// </summary>
        private static bool VersionCheckHandled { get; set; }


        // execute at runtime
        [RuntimeInitializeOnLoadMethod]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "UnusedMember.Local")]
        private static void OnRuntimeMethodLoad()
        {
            // The startup sequence runs as a coroutine on the global runner so it can yield across
            // frames while data loads.
            Helpers.CoroutineRunner.StartGlobalRoutine(Startup());
            Helpers.MonoSingleton<UI.UIController>.Instance.Touch();
        }

        private static IEnumerator Startup()
        {
            // These listeners are registered before the first yield, so close and fatal-error
            // messages are handled during loading too; Quit removes all three.
            Messages.MessageSystem.AddListener<Messages.CloseRequestedMessage>(OnCloseRequested);
            Messages.MessageSystem.AddListener<Messages.CloseApplicationMessage>(OnCloseApplication);
            Messages.MessageSystem.AddListener<Messages.FatalErrorMessage>(OnFatalErrorMessage);

            yield return null;

            // Save start time for minimum loading screen duration hack.
            float startTime = Time.realtimeSinceStartup;

            // FindObjectOfType returns null when the scene has no active LoadingScreen; progress
            // is then still tracked but not shown.
            _loadingScreenObj = Object.FindObjectOfType<LoadingScreen>();
            var loadingProgressObj = new LoadingProgress();
            if (_loadingScreenObj == null)
            {
                Debug.Log("No Loading Screen Object found!");
            }
            else
            {
                _loadingScreenObj.Init(loadingProgressObj);
            }

            ElviTraSettings.StartupSettingsInitialized = true;

            loadingProgressObj.SetProgressText("Onderweg naar het dorp.");
            yield return null;

            // The "unset" defaults keep the log line and the bug-report identifiers usable if
            // reading either GUID throws.
            var installGuid = "unset";
            var sessionGuid = "unset";
            try
            {
                installGuid = ElviTraSettings.InstallGUID;
                sessionGuid = ElviTraSettings.SessionGUID;
            }
            catch (System.Exception e)
            {
                Debug.LogErrorFormat("failed to initialize install/session guids:\n{0}", e.Message);
            }

            // Log version, install GUID, session GUID.
            Debug.LogFormat("\n\n{0}\n{1}{2}\n{3}{4}\n{5}{6}\n{0}",
                "------------------------------------------------------------",
                "  Starting ElviTra: Version ", VersionInfo.Version, "    Install: ", installGuid,
                "    Session: ", sessionGuid);
            // The progress shares add up to 1.0: three steps of 0.05, 0.4 for asset bundles, 0.35
            // for game data and 0.1 for audio.
            loadingProgressObj.IncrementNormalized(0.05f);

            yield return null;

            // force init so that version can be set and logged.
            Helpers.MonoSingleton<BugReporting.Bugsnag>.Instance.Touch();

            // These values are assigned only after the Bugsnag singleton has been accessed above.
            BugReporting.Bugsnag.BugsnagApiKey = ElviTraSettings.ApiKey;
            BugReporting.Bugsnag.AppVersion = VersionInfo.Version.ToString();
            BugReporting.Bugsnag.SetIdentifiers(installGuid, sessionGuid);

            GameFilter.StartListening();

            var environment = VersionInfo.Environment.ToString();
            BugReporting.Bugsnag.ReleaseStage = environment;
            Debug.LogFormat("Environment: {0}", environment);

            // Outside the Live environment an FPS display is added; DontDestroyOnLoad keeps it
            // alive through every later scene load.
            if (VersionInfo.Environment != MB20Environment.Live)
            {
                var fpsDisplayObj = new GameObject("FPS Display");
                Object.DontDestroyOnLoad(fpsDisplayObj);
                fpsDisplayObj.AddComponent<Helpers.FPSDisplay>();
            }

            loadingProgressObj.IncrementNormalized(0.05f);
            yield return null;

            Loca.TextLocalization.Init();
            Loca.TextLocalization.SelectLanguage("nl-be");

            // The listener is added before CheckVersion, so a result broadcast during that call is
            // still received.
            Messages.MessageSystem.AddListener<Messages.VersionCheckCompleteMessage>(OnVersionChecked);
            Versioning.VersionChecker.CheckVersion();
            loadingProgressObj.IncrementNormalized(0.05f);

            // When the version handler shows a question box, this loop keeps waiting until the
            // user picks the button that continues.
            while (!VersionCheckHandled)
            {
                yield return null;
            }

            // Shows the loading screen again, since the version handler hides it while a message
            // box is on screen.
            if (_loadingScreenObj != null)
            {
                _loadingScreenObj.gameObject.SetActive(true);
            }

            yield return AssetBundleProvider.LoadAllAssetBundles(loadingProgressObj, 0.4f);

            // When bundle loading fails, the loading screen is hidden, no game data is loaded and
            // StartupLoadingCompleted stays false.
            if (!AssetBundleProvider.IsSuccesfull)
            {
                if (_loadingScreenObj != null)
                {
                    _loadingScreenObj.gameObject.SetActive(false);
                }
            }
            else
            {
                loadingProgressObj.SetProgressText("Huizen aan het plaatsen.");
                yield return null;

                yield return ProviderLocator.LoadAllGameData(loadingProgressObj, 0.35f);

                loadingProgressObj.SetProgressText("Instrumenten aan het stemmen.");
                yield return null;

                CopyAudioProvider.LoadData();
                loadingProgressObj.IncrementNormalized(0.1f);

                Helpers.MonoSingleton<FadeTransitioner>.Instance.FadeIn();

                var deepLinkManger = DeepLinkManager.Instance;

                if (deepLinkManger == null)
                {
                    Debug.Log("Deep Linking Disabled!");
                }
                else
                {
                    deepLinkManger.Init();
                }

                // The start scene is loaded only when the app started in the scene at build index
                // 0; starting in any other scene keeps that scene.
                if (SceneManager.GetActiveScene().buildIndex == 0)
                {
                    // Minimum loading screen hack - there's probably a better way to do this with Unity's
                    //   new asynchronous loading functions.
                    var currentTime = Time.realtimeSinceStartup;
                    // Example: startTime 1.2 s and currentTime 2.0 s give a duration of 0.8 s, so
                    // the coroutine waits 1.2 s more; Mathf.Max keeps the duration from going
                    // negative.
                    var duration = Mathf.Max(0f, currentTime - startTime);
                    if (duration < _minLoadingScreenDuration)
                    {
                        yield return new WaitForSeconds(_minLoadingScreenDuration - duration);
                    }

                    LoadStartScene();
                }


                // Default music starts only when nothing is playing already and fast track is off.
                if (!Helpers.MonoSingleton<Audio.AudioMixerController>.Instance.IsPlayingMusic &&
                    !ElviTraSettings.IsFastTrack)
                {
                    // start default music

                    var music = Resources.Load<AudioClip>("berenlied_instr");
                    Helpers.MonoSingleton<Audio.AudioMixerController>.Instance.PlayBackgroundMusic(music);
                }

                ElviTraSettings.StartupLoadingCompleted = true;
            }
        }

        /// <summary>
        /// A start scene that maps to game data goes through StartGame so CurrentGameData is set;
        /// any other start scene loads with CurrentGameData cleared.
        /// </summary>
        public static void LoadStartScene()
        {
            var gameData = SubjectGameMapping.GetGameDataForScene(ElviTraSettings.StartScene);
            if (gameData != null)
            {
                StartGame(gameData);
            }
            else
            {
                LoadScene(ElviTraSettings.StartScene);
            }
        }

        /// <summary>
        /// The handler removes itself first, so it runs for one version-check result only.
        /// </summary>
        private static void OnVersionChecked(Messages.VersionCheckCompleteMessage message, object sender)
        {
            Messages.MessageSystem.RemoveListener<Messages.VersionCheckCompleteMessage>(OnVersionChecked);

            Debug.LogFormat("Version check result: {0}\n", message.Result);
            switch (message.Result)
            {
                // Out of date: the download button opens the installer and quits, while the
                // continue button disables exercise content updates and lets startup go on.
                case Versioning.VersionCheckResult.OutOfDate:
                    if (_loadingScreenObj != null)
                    {
                        _loadingScreenObj.gameObject.SetActive(false);
                    }

                    UI.MessageBoxQueue.AddToQueue(new UI.QuestionBox(
                        Loca.TextLocalization.Get("version_out_of_date_text"),
                        Loca.TextLocalization.Get("version_out_of_date_download_button"),
                        () =>
                        {
                            Application.OpenURL(ElviTraSettings.InstallerUrl);
                            Application.Quit();
                        },
                        Loca.TextLocalization.Get("version_out_of_date_continue_button"),
                        () =>
                        {
                            ElviTraSettings.DisableExerciseContentUpdate = true;
                            VersionCheckHandled = true;
                        }
                    ));
                    break;
                // Update available: fast track skips the prompt and falls through to release
                // startup at once; otherwise the "no" button releases it.
                case Versioning.VersionCheckResult.UpdateAvailable:
                    if (!ElviTraSettings.IsFastTrack)
                    {
                        if (_loadingScreenObj != null)
                        {
                            _loadingScreenObj.gameObject.SetActive(false);
                        }

                        UI.MessageBoxQueue.AddToQueue(new UI.QuestionBox(
                            Loca.TextLocalization.Get("newer_version_available_text"),
                            Loca.TextLocalization.Get("button_yes"),
                            ToUpdateAndQuit,
                            Loca.TextLocalization.Get("button_no"),
                            () => { VersionCheckHandled = true; }));
                        break;
                    }

                    VersionCheckHandled = true;
                    break;
                // A failed download lets startup continue, but with exercise content updates
                // disabled.
                case Versioning.VersionCheckResult.FailedToDownload:
                    ElviTraSettings.DisableExerciseContentUpdate = true;
                    VersionCheckHandled = true;
                    break;
                default:
                    VersionCheckHandled = true;
                    break;
            }
        }

        /// <summary>
        /// Asks the user to confirm; confirming broadcasts CloseApplicationMessage, which reaches
        /// OnCloseApplication and then Quit.
        /// </summary>
        private static void OnCloseRequested(Messages.CloseRequestedMessage message, object sender)
        {
            UI.MessageBoxQueue.AddToQueue(new UI.QuitGameVillageBox(() =>
                Messages.MessageSystem.BroadCastToAll(new Messages.CloseApplicationMessage())));
        }

        private static void OnCloseApplication(Messages.CloseApplicationMessage message, object sender)
        {
            Quit();
        }

        private static void ToUpdateAndQuit()
        {
            Debug.LogFormat("Opening {0}", ElviTraSettings.InstallerUrl);

            Application.OpenURL(ElviTraSettings.InstallerUrl);

            Application.Quit();
        }

        /// <summary>
        /// Removes the three listeners added in Startup and stops GameFilter before quitting.
        /// </summary>
        private static void Quit()
        {
            Messages.MessageSystem.RemoveListener<Messages.CloseRequestedMessage>(OnCloseRequested);
            Messages.MessageSystem.RemoveListener<Messages.CloseApplicationMessage>(OnCloseApplication);
            Messages.MessageSystem.RemoveListener<Messages.FatalErrorMessage>(OnFatalErrorMessage);

            GameFilter.StopListening();
            Application.Quit();
        }

        private static void OnFatalErrorMessage(Messages.FatalErrorMessage message, object sender)
        {
            // The exit button passes the original sender on with the close message.
            UI.MessageBoxQueue.AddToQueue(new UI.StatementBox(message.LocalizedErrorDescription,
                Loca.TextLocalization.Get("button_exit"),
                () => { Messages.MessageSystem.BroadCastToAll(new Messages.CloseApplicationMessage(), sender); }));

            // A time scale of zero freezes scaled-time updates behind the error box; the box
            // itself is left for the user to dismiss.
            Time.timeScale = 0f;
        }

        public static void StartGame(GameData data)
        {
            CurrentGameData = data;
            LoadSceneInternal(data.Scene);
        }

        /// <summary>
        /// Reloads the active scene by name and keeps CurrentGameData, so the same game restarts.
        /// </summary>
        internal static void RestartGame()
        {
            LoadSceneInternal(SceneManager.GetActiveScene().name);
        }

        public static void LoadScene(string scene)
        {
            CurrentGameData = null;
            LoadSceneInternal(scene);
        }

        private static void LoadSceneInternal(string scene)
        {
            Helpers.CoroutineRunner.StartGlobalRoutine(DoLoadScene(scene));
        }

        private static IEnumerator DoLoadScene(string scene)
        {
            // IsLoadingGame is true from before the fade-out until after the fade-in has begun.
            IsLoadingGame = true;

            Messages.MessageSystem.BroadCastToAll(new Messages.SceneLoadStartedMessage());

            Helpers.MonoSingleton<FadeTransitioner>.Instance.FadeOut();
            // Waits for the fade-out to finish so the scene switch happens behind it.
            while (Helpers.MonoSingleton<FadeTransitioner>.Instance.IsAnimating)
            {
                yield return null;
            }

            // small bit to avoid fadingin on black screen
            yield return new WaitForSecondsRealtime(0.25f);

            // Single mode unloads every loaded scene before the new one becomes active.
            yield return SceneManager.LoadSceneAsync(scene, LoadSceneMode.Single);

            // small bit to avoid fadingin on black screen
            yield return new WaitForSecondsRealtime(0.25f);

            Helpers.MonoSingleton<FadeTransitioner>.Instance.FadeIn();

            IsLoadingGame = false;
            Messages.MessageSystem.BroadCastToAll(new Messages.SceneLoadEndedMessage());
        }
    }
}
