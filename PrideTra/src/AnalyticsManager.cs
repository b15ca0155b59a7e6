/*
 * Sends Unity Analytics custom events in response to app messages. On runtime load it checks
 * PlayerPrefs for an earlier game start, starts a session-wide FPS counter and subscribes one
 * handler per message type through MessageSystem. Most handlers report an event named after the
 * message's type, with a small data dictionary. Further FPS counters cover hub time and the
 * current game, and their medians go into the close and completion events. Closing the app or a
 * fatal error unsubscribes every handler.
 */
using System.Collections.Generic;
using PrideTra.Games;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.Analytics;

namespace PrideTra {
	public static class AnalyticsManager {
		/// <summary>
		/// True until a game is first started; a missing PlayerPrefs key means no game start was
		/// ever stored.
		/// </summary>
		private static bool _isFirstTime;
		/// <summary>
		/// Games started this session, sent with the close event.
		/// </summary>
		private static int _nbGamesStarted = 0;
		private static FPSCounter _globalFPSCounter;
		private static FPSCounter _gameFPSCounter;
		/// <summary>
		/// Created on first hub entry, then restarted on each later entry rather than replaced.
		/// </summary>
		private static FPSCounter _hubFPSCounter;

		[RuntimeInitializeOnLoadMethod]
		private static void OnRuntimeMethodLoad() {			
			_isFirstTime = !PlayerPrefs.HasKey("hasStartedAGame");
			_globalFPSCounter = new FPSCounter();
			_globalFPSCounter.Start ();

			MessageSystem.AddListener<HubEnteredMessage>(OnHubEntered);
			MessageSystem.AddListener<HubExitedMessage>(OnHubExited);
			MessageSystem.AddListener<GameStartedMessage>(OnGameStarted);
			MessageSystem.AddListener<GameCompletedMessage>(OnGameCompleted);
			MessageSystem.AddListener<PlayAgainMessage>(OnPlayAgain);
			MessageSystem.AddListener<CloseApplicationMessage>(OnApplicationClose);
			MessageSystem.AddListener<FatalErrorMessage>(OnFatalError);
			MessageSystem.AddListener<SoundMuteChangedMessage>(OnSoundMuteChanged);
			MessageSystem.AddListener<MusicMuteChangedMessage>(OnMusicMuteChanged);
			MessageSystem.AddListener<ThemeSelectedMessage>(OnThemeSelected);
		}

		/// <summary>
		/// Must list exactly the subscriptions made at load, so add and remove calls stay paired.
		/// </summary>
		private static void RemoveListeners() {
			MessageSystem.RemoveListener<HubEnteredMessage>(OnHubEntered);
			MessageSystem.RemoveListener<HubExitedMessage>(OnHubExited);
			MessageSystem.RemoveListener<GameStartedMessage>(OnGameStarted);
			MessageSystem.RemoveListener<GameCompletedMessage>(OnGameCompleted);
			MessageSystem.RemoveListener<PlayAgainMessage>(OnPlayAgain);
			MessageSystem.RemoveListener<CloseApplicationMessage>(OnApplicationClose);
			MessageSystem.RemoveListener<FatalErrorMessage>(OnFatalError);
			MessageSystem.RemoveListener<SoundMuteChangedMessage>(OnSoundMuteChanged);
			MessageSystem.RemoveListener<MusicMuteChangedMessage>(OnMusicMuteChanged);
			MessageSystem.RemoveListener<ThemeSelectedMessage>(OnThemeSelected);
		}

		/// <summary>
		/// Counters are stopped before their medians are read and destroyed only after the report;
		/// a hub that was never entered reports 0.
		/// </summary>
		private static void OnApplicationClose(CloseApplicationMessage message, object sender) {
			RemoveListeners ();

			_globalFPSCounter.Stop ();
			if (_hubFPSCounter != null) {
				_hubFPSCounter.Stop ();
			}				

			// Time.time gives seconds since the app started.
			ReportMessage(message, new Dictionary<string, object>() {
				{"sessionLength" , Time.time},
				{"gamesStartedDuringSession" , _nbGamesStarted},
				{"frameRate" , _globalFPSCounter.Median},
				{"hubFrameRate" , _hubFPSCounter != null ? _hubFPSCounter.Median : 0},
				{"resolution" , string.Format("{0} x {1}", Screen.currentResolution.width, Screen.currentResolution.height)}
			});

			_globalFPSCounter.Destroy ();
			_globalFPSCounter = null;
			if (_hubFPSCounter != null) {
				_hubFPSCounter.Destroy ();
				_hubFPSCounter = null;
			}				
		}

		private static void OnHubEntered(HubEnteredMessage message, object sender) {
			if (_hubFPSCounter == null)
				_hubFPSCounter = new FPSCounter ();			

			_hubFPSCounter.Start ();
		}

		private static void OnHubExited(HubExitedMessage message, object sender) {
			// Requires a prior HubEnteredMessage, which creates the counter.
			_hubFPSCounter.Stop ();
		}

		private static void OnGameStarted(GameStartedMessage message, object sender) {
			_nbGamesStarted++;

			// A previous game that never completed still has a counter; it is discarded so only
			// one game counter runs.
			if (_gameFPSCounter != null) {
				_gameFPSCounter.Stop ();
				_gameFPSCounter.Destroy ();
				_gameFPSCounter = null;
			}

			_gameFPSCounter = new FPSCounter ();
			_gameFPSCounter.Start ();			

			ReportMessage(message, new Dictionary<string, object>() {
				{"gameName" , message.GameName.ToString()}					
			});

			// Persisting the key makes FirstGameStarted fire once, even across sessions.
			if (_isFirstTime) {
				_isFirstTime = false;
				PlayerPrefs.SetInt("hasStartedAGame", 1);
				Report("FirstGameStarted", new Dictionary<string, object>() {
					{"gameName" , message.GameName.ToString()}					
				});
			}			
		}

		private static void OnGameCompleted(GameCompletedMessage message, object sender) {			
			// Requires a matching GameStartedMessage; the counter is cleared afterward.
			_gameFPSCounter.Stop ();

			ReportMessage(message, new Dictionary<string, object>() {
				{"gameName" , message.GameName.ToString()},
				{"frameRate" , _gameFPSCounter.Median}
			});

			_gameFPSCounter.Destroy ();
			_gameFPSCounter = null;
		}

		private static void OnPlayAgain(PlayAgainMessage message, object sender) {
			ReportMessage(message, new Dictionary<string, object>() {
				{"gameName" , message.GameName.ToString()}					
			});
		}

		private static void OnFatalError(FatalErrorMessage message, object sender) {			
			// Unsubscribing here means a later close message is not reported.
			RemoveListeners ();

			ReportMessage(message, new Dictionary<string, object>() {
				{"errorMessage", message.LocalizedErrorDescription}
			});
		}

		private static void OnSoundMuteChanged(SoundMuteChangedMessage message, object sender) {
			ReportMessage(message, new Dictionary<string, object>() {
				{"soundIsMuted", message.Muted}					
			});
		}

		private static void OnMusicMuteChanged(MusicMuteChangedMessage message, object sender) {
			ReportMessage(message, new Dictionary<string, object>() {
				{"musicIsMuted", message.Muted}					
			});
		}

		private static void OnThemeSelected(ThemeSelectedMessage message, object sender) {
			ReportMessage (message, new Dictionary<string, object> () {
				{ "theme", message.SelectedTheme }
			});
		}

		private static void ReportMessage(IMessage message, Dictionary<string, object> data) {
			// The event name is the namespace-qualified runtime type name of the message.
			Report (message.GetType().ToString(), data);
		}

		private static void Report(string key, Dictionary<string, object> data) {
			AnalyticsEvent.Custom(key, data);
		}
	}
}
