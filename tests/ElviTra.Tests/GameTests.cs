/*
 * Boots the whole game once per process through the Game helpers, then checks theme filtering,
 * scene changes, error reports, analytics and several components built by hand the way a scene
 * holds them. Game.Boot is guarded by the static bucket, so every test may call it but only the
 * first one boots. The state it leaves is shared, which is why tests set the theme back to 1 and
 * destroy what they build, then run a frame. Objects are built inactive and given their private
 * serialized fields first, so their components wake with everything already set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using PrideTra;
using PrideTra.Audio;
using PrideTra.Games;
using PrideTra.Helpers;
using PrideTra.Messages;
using PrideTra.Timeline;
using PrideTra.UI;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

namespace ElviTra.Tests
{
    /// <summary>One game, booted in this process as the player boots it, against a bucket of its own.</summary>
    static class Game
    {
        /// <summary>
        /// Set on the first Boot and kept for the rest of the process; a non-null value means the
        /// game is already booted.
        /// </summary>
        static Bucket _bucket;

        public static Bucket Bucket
        {
            get
            {
                Boot();
                return _bucket;
            }
        }

        public static void Boot()
        {
            if (_bucket != null)
                return;
            _bucket = new Bucket();
            AppDomain.CurrentDomain.ProcessExit += (s, e) => _bucket.Dispose();
            // The settings go into the environment before Player.Boot, so they are in place as the
            // game starts.
            foreach (var setting in _bucket.Settings)
                Environment.SetEnvironmentVariable(setting.Key, setting.Value);
            // Saved data goes to a temporary folder instead of the machine's own persistent data
            // path.
            Application.persistentDataPath = Temp.Folder("data");
            Player.Boot("Boot", typeof(ElviTraMaster).Assembly);
            // The boot wait uses a limit of 100000 rather than Game.RunUntil's 20000, and the boot
            // must end with the splash screen active.
            Assert.True(Player.RunUntil(() => ElviTraSettings.StartupLoadingCompleted && !ElviTraMaster.IsLoadingGame, 100000, 1));
            Assert.Equal("SplashScreen", SceneManager.GetActiveScene().name);
            // The launcher's tests hand links to games of their own, not to this one.
            UnityEngine.Object.Destroy(DeepLinkManager.Instance);
            // A frame is run so the deferred Destroy is carried out before any test starts.
            Player.Frame();
        }

        /// <summary>Runs frames, waiting on real work such as downloads, until the condition holds.</summary>
        public static bool RunUntil(Func<bool> condition) => Player.RunUntil(condition, 20000, 1);

        /// <summary>Loads a game's content for the theme as its scene does, until the provider sends ContentLoadedMessage.</summary>
        public static void LoadContent<TData, TExercise>(ExerciseProvider<TData, TExercise> provider, int theme = 1)
        {
            Boot();
            ElviTraSettings.Theme = theme;
            bool loaded = false;
            // Only messages sent by this provider count, and the cast to object makes this a
            // reference comparison. The |= keeps loaded true once it is set, whatever is sent
            // later.
            MessageSystem.GenericCallback<ContentLoadedMessage> onLoaded = (m, sender) => loaded |= sender == (object)provider;
            MessageSystem.AddListener(onLoaded);
            provider.LoadContent();
            Assert.True(RunUntil(() => loaded));
            MessageSystem.RemoveListener(onLoaded);
        }

        /// <summary>
        /// Calls getExercise rounds times, in order. A count of 0 gives an empty list, and a
        /// negative count makes Enumerable.Range throw.
        /// </summary>
        public static List<T> Draw<T>(Func<T> getExercise, int rounds) => Enumerable.Range(0, rounds).Select(i => getExercise()).ToList();

        /// <summary>Asked as the hub asks: for the theme chosen in the settings.</summary>
        public static void AssertContentForThemes(IGameExerciseProvider provider)
        {
            // Themes 1 and 2 must report content and theme 4 none. Each theme is written to the
            // settings first, and the theme goes back to 1 for later tests.
            foreach (int theme in new[] { 1, 2, 4 })
            {
                ElviTraSettings.Theme = theme;
                Assert.Equal(theme != 4, provider.HasContentForTheme(theme));
            }
            ElviTraSettings.Theme = 1;
        }

        /// <summary>An object as a scene holds it; a root starts inactive, so its components wake only once it is activated.</summary>
        public static GameObject Object(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            // Only a root is deactivated. A child stays active itself but is inactive in the
            // hierarchy until its root is activated.
            if (parent == null)
                go.SetActive(false);
            go.transform.SetParent(parent);
            return go;
        }

        /// <summary>Adds a component with its serialized fields set, as the scene sets them before Awake.</summary>
        public static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
        {
            T component = go.AddComponent<T>();
            foreach (var (field, value) in fields)
                typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
            return component;
        }

        /// <summary>The call's result, which must come within a few seconds: a call that never ends fails the test instead of hanging it.</summary>
        public static T Finishes<T>(Func<T> call)
        {
            // The call runs on a thread-pool thread. If it throws, Wait throws an
            // AggregateException; if it runs past five seconds, the test fails while the call
            // keeps running in the background.
            Task<T> task = Task.Run(call);
            Assert.True(task.Wait(TimeSpan.FromSeconds(5)), "The call did not finish.");
            return task.Result;
        }

        /// <summary>The exceptions that the player logs while the action runs.</summary>
        public static List<string> Exceptions(Action action)
        {
            var logged = new List<string>();
            // Only messages logged with LogType.Exception are kept; errors and warnings are not.
            Application.LogCallback record = (text, trace, type) => { if (type == LogType.Exception) logged.Add(text); };
            Application.logMessageReceived += record;
            try
            {
                action();
            }
            finally
            {
                Application.logMessageReceived -= record;
            }
            return logged;
        }
    }

    public class GameTests
    {
        [Fact]
        public void ChoosingATheme_ListsPerSubjectTheGamesWithContentForIt()
        {
            Game.Boot();
            var subjects = Enum.GetValues(typeof(SubjectName)).Cast<SubjectName>().Where(s => s != SubjectName.None).ToArray();
            foreach (int theme in new[] { 1, 2, 4 })
            {
                // The setting is changed and the change is broadcast, then half a second of frames
                // runs before the filter is queried.
                ElviTraSettings.Theme = theme;
                MessageSystem.BroadCastToAll(new ThemeChangedMessage(theme));
                Player.RunFor(0.5f);

                // Themes 1 and 2 list every subject except None, in enum order; theme 4 lists
                // none, and no subject has games.
                Assert.Equal(theme == 4 ? new SubjectName[0] : subjects, GameFilter.GetValidSubjects().OrderBy(s => s));
                Assert.All(subjects, s => Assert.Equal(theme != 4, GameFilter.HasGames(s)));
            }
            ElviTraSettings.Theme = 1;
        }

        [Fact]
        public void SceneChanges_StartRestartAndLeaveAGame()
        {
            Game.Boot();
            var heard = new List<string>();
            // Each listener notes the scene that is active when its message arrives, so a start
            // names the scene being left and an end names the scene just loaded.
            MessageSystem.GenericCallback<SceneLoadStartedMessage> started = (m, s) => heard.Add("started " + SceneManager.GetActiveScene().name);
            MessageSystem.GenericCallback<SceneLoadEndedMessage> ended = (m, s) => heard.Add("ended " + SceneManager.GetActiveScene().name);
            MessageSystem.AddListener(started);
            MessageSystem.AddListener(ended);
            try
            {
                GameData campfire = SubjectGameMapping.GetGameDataForScene("Campfire");
                ElviTraMaster.StartGame(campfire);
                Assert.Same(campfire, ElviTraMaster.CurrentGameData);
                // Starting a game gives one start message and one end message. Only the end is
                // checked, because the first start names whatever scene was active before.
                Assert.True(Game.RunUntil(() => heard.Count == 2));
                Assert.Equal("ended Campfire", heard[1]);
                Scene first = SceneManager.GetActiveScene();

                ElviTraMaster.RestartGame();
                Assert.True(Game.RunUntil(() => heard.Count == 4));
                Assert.Equal(new[] { "started Campfire", "ended Campfire" }, heard.Skip(2));
                // The restart loads Campfire afresh, so the active scene is a different Scene from
                // the first one while the game data stays the same.
                Assert.NotEqual(first, SceneManager.GetActiveScene());
                Assert.Same(campfire, ElviTraMaster.CurrentGameData);

                ElviTraMaster.LoadScene("HUB");
                // LoadScene clears the current game data at once, before any frame has run.
                Assert.Null(ElviTraMaster.CurrentGameData);
                Assert.True(Game.RunUntil(() => heard.Count == 6));
                Assert.Equal("ended HUB", heard[5]);
            }
            finally
            {
                MessageSystem.RemoveListener(started);
                MessageSystem.RemoveListener(ended);
            }
        }

        [Fact]
        public void AnErrorLoggedWhileTheGameRuns_ReachesTheBucketAsABugsnagReport()
        {
            Bucket bucket = Game.Bucket;
            Debug.LogError("Bear lost his hat");
            // Waits until the bucket's server has received a line containing the message; on
            // failure, the server's whole output is shown.
            Assert.True(Game.RunUntil(() => bucket.Server.Lines.Any(l => l.Contains("Bear lost his hat"))), bucket.Server.Output);

            string line = bucket.Server.Lines.First(l => l.Contains("Bear lost his hat"));
            using JsonDocument report = JsonDocument.Parse(line.Substring(line.IndexOf('{')));
            // The report's JSON starts at the first brace of the line. Its first event must carry
            // the message, the game's version, the Live release stage and the install GUID as the
            // user id.
            JsonElement evt = report.RootElement.GetProperty("events")[0];
            Assert.Equal("Bear lost his hat", evt.GetProperty("exceptions")[0].GetProperty("message").GetString());
            Assert.Equal(VersionInfo.Version.ToString(), evt.GetProperty("app").GetProperty("version").GetString());
            Assert.Equal("Live", evt.GetProperty("app").GetProperty("releaseStage").GetString());
            Assert.Equal(ElviTraSettings.InstallGUID, evt.GetProperty("user").GetProperty("id").GetString());
        }

        [Fact]
        public void AGameStartedAndCompleted_ReachesAnalyticsWithItsName()
        {
            Game.Boot();
            var events = new List<string>();
            // Analytics events are read back from the log, from the lines that begin with
            // Analytics:.
            Application.LogCallback record = (text, trace, type) => { if (text.StartsWith("Analytics:")) events.Add(text); };
            Application.logMessageReceived += record;
            try
            {
                MessageSystem.BroadCastToAll(new HubEnteredMessage());
                MessageSystem.BroadCastToAll(new GameStartedMessage(GameNames.ThrowGame));
                Player.RunFor(6f);
                MessageSystem.BroadCastToAll(new GameCompletedMessage(GameNames.ThrowGame));
            }
            finally
            {
                Application.logMessageReceived -= record;
            }

            Assert.Contains("Analytics: PrideTra.Games.GameStartedMessage {gameName=ThrowGame}", events);
            // Exactly one completion event must be logged, and its frame rate must begin with a
            // digit from 1 to 9, so 0 fails and 60 passes.
            string completed = Assert.Single(events, e => e.StartsWith("Analytics: PrideTra.Games.GameCompletedMessage"));
            Assert.Matches(@"\{gameName=ThrowGame, frameRate=[1-9]", completed);
        }

        [Fact]
        public void Booklets_TakeTheLeftAndRightSubjectsOfTheTheme_AsFarAsTheyReach()
        {
            Game.Boot();
            ElviTraSettings.Theme = 1;
            MessageSystem.BroadCastToAll(new ThemeChangedMessage(1));
            Assert.True(Game.RunUntil(() => GameFilter.GetValidSubjects().Count == 6));

            // The fewest booklets the village takes: three on the left, one on the right.
            GameObject village = Game.Object("village");
            // Each booklet has a pages child with an Animator and a BookletContentLoader, and all
            // of them start inactive under the village root.
            List<Booklet> booklets = Enumerable.Range(0, 4).Select(i =>
            {
                GameObject booklet = Game.Object("booklet " + i, village.transform);
                GameObject pages = Game.Object("pages", booklet.transform);
                pages.AddComponent<Animator>();
                pages.AddComponent<BookletContentLoader>();
                return booklet.AddComponent<Booklet>();
            }).ToList();
            // The manager's private _bookletOrder is given the four booklets in order: three on
            // the left, then one on the right.
            Game.Add<BookletManager>(village, ("_bookletOrder", booklets));
            village.SetActive(true);
            try
            {
                Assert.Empty(Game.Exceptions(Player.Frame));
                // Theme 1's two left subjects fill the first two booklets and the third gets None;
                // the single right booklet gets CreativeWriting.
                Assert.Equal(new[] { SubjectName.StartToRead, SubjectName.Linguistics, SubjectName.None, SubjectName.CreativeWriting },
                    booklets.Select(b => b.Subject));
            }
            finally
            {
                UnityEngine.Object.Destroy(village);
                Player.Frame();
            }
        }

        [Fact]
        public void ProgressBar_ProgressedPastItsLastPart_StaysFull()
        {
            Game.Boot();
            GameObject ui = Game.Object("progress bar");
            RectTransform Rect(string name) => Game.Object(name, ui.transform).AddComponent<RectTransform>();
            GameObject instructions = Game.Object("instructions", ui.transform);
            instructions.AddComponent<Text>();
            RectTransform paper = Rect("paper");
            var bar = Game.Add<ProgressBar>(ui, ("_mask", Rect("mask")), ("_paper", paper), ("_dividers", Rect("dividers")),
                ("_dividerPrefab", Rect("divider")), ("_backDividers", Rect("back dividers")), ("_backDividerPrefab", Rect("back divider")),
                ("_instructions", instructions.AddComponent<AdditionalInstruction>()));
            ui.SetActive(true);
            try
            {
                // Three parts are set before GameInitializedMessage. Progress is then called four
                // times, once past the last part, with four seconds of frames after each call.
                bar.SetPartCount(3);
                MessageSystem.BroadCastToAll(new GameInitializedMessage());
                for (int i = 0; i < 4; i++)
                {
                    bar.Progress();
                    Player.RunFor(4f);
                }
                Assert.False(paper.gameObject.activeSelf);
            }
            finally
            {
                UnityEngine.Object.Destroy(ui);
                Player.Frame();
            }
        }

        [Fact]
        public void MonthDecoration_HiddenWhilePoppingIn_AppearsAgainAtItsFullSize()
        {
            Game.Boot();
            GameObject go = Game.Object("decoration");
            var decoration = go.AddComponent<MonthDecoration>();
            // The decoration belongs to the current month and has a zero appear delay; its curve
            // is a new AdditiveTransformation instance.
            decoration.Month = YearCircle.GetCurrentMonth();
            decoration.MaxAppearDelay = 0;
            decoration.PopupCurve = (AdditiveTransformation)ScriptableObject.CreateInstance(typeof(AdditiveTransformation));
            go.SetActive(true);
            try
            {
                Player.Frame();
                decoration.Appear();
                // Hide comes halfway through the pop-in. Each later wait is twice PopupTime, and
                // after the second Appear the scale must be back at one.
                Player.RunFor(decoration.PopupTime / 2);
                decoration.Hide();
                Player.RunFor(decoration.PopupTime * 2);
                decoration.Appear();
                Player.RunFor(decoration.PopupTime * 2);
                Assert.Equal(Vector3.one, go.transform.localScale);
            }
            finally
            {
                UnityEngine.Object.Destroy(go);
                Player.Frame();
            }
        }

        [Fact]
        public void Reshuffling_AListOfEqualItems_Ends()
        {
            var words = new List<string> { "kat", "kat", "kat" };
            // With all three words equal, the call must return within five seconds, and any order
            // of them equals the input.
            Assert.Equal(words, Game.Finishes(() => words.RandomiseAllowNoRepitition()));
        }

        [Fact]
        public void SoundButtons_FollowTheMuteToggles_AndLetGoOfThemWhenDestroyed()
        {
            Game.Boot();
            AudioMixerController mixer = AudioMixerController.Instance;
            typeof(AudioMixerController).GetField("_mixer", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(mixer, new AudioMixer());
            GameObject settings = Game.Object("sound settings");
            GameObject musicOff = null, voiceOff = null;
            // Builds a button under the settings with on and off children set as its _onState and
            // _offState, and hands back the off child through off.
            T Button<T>(string name, ref GameObject off) where T : Component
            {
                GameObject button = Game.Object(name, settings.transform);
                off = Game.Object("off", button.transform);
                return Game.Add<T>(button, ("_onState", Game.Object("on", button.transform)), ("_offState", off));
            }
            var music = Button<MusicButton>("music", ref musicOff);
            var voice = Button<VoiceButton>("voice", ref voiceOff);
            settings.SetActive(true);
            var released = new List<object>();
            // Records the target of every listener callback that the bus removes, so the asserts
            // can show that both buttons let go of theirs.
            MessageSystem.RemoveListenerHandler record = e => released.Add(e.Callback.Target);
            MessageSystem.OnListenerRemoved += record;
            try
            {
                mixer.ToggleMusic();
                mixer.ToggleSound();
                // Each off child must be active exactly when its channel is muted. The flags are
                // read back rather than fixed, because the shared controller may already be muted
                // by an earlier test.
                Assert.Equal((mixer.MusicIsMuted, mixer.SoundIsMuted), (musicOff.activeSelf, voiceOff.activeSelf));

                UnityEngine.Object.Destroy(settings);
                Player.Frame();
                // Toggling again after the buttons are destroyed leaves music and sound as they
                // were before the test, since each is toggled twice.
                mixer.ToggleMusic();
                mixer.ToggleSound();
            }
            finally
            {
                MessageSystem.OnListenerRemoved -= record;
            }
            Assert.Contains(released, target => ReferenceEquals(target, music));
            Assert.Contains(released, target => ReferenceEquals(target, voice));
        }
    }
}
