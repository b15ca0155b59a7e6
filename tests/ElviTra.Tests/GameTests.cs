using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using PrideTra;
using PrideTra.Games;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace ElviTra.Tests
{
    /// <summary>One game, booted in this process as the player boots it, against a bucket of its own.</summary>
    static class Game
    {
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
            foreach (var setting in _bucket.Settings)
                Environment.SetEnvironmentVariable(setting.Key, setting.Value);
            Application.persistentDataPath = Temp.Folder("data");
            Player.Boot("Boot", typeof(ElviTraMaster).Assembly);
            Assert.True(Player.RunUntil(() => ElviTraSettings.StartupLoadingCompleted && !ElviTraMaster.IsLoadingGame, 100000, 1));
            Assert.Equal("SplashScreen", SceneManager.GetActiveScene().name);
            // The launcher's tests hand links to games of their own, not to this one.
            UnityEngine.Object.Destroy(DeepLinkManager.Instance);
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
            MessageSystem.GenericCallback<ContentLoadedMessage> onLoaded = (m, sender) => loaded |= sender == (object)provider;
            MessageSystem.AddListener(onLoaded);
            provider.LoadContent();
            Assert.True(RunUntil(() => loaded));
            MessageSystem.RemoveListener(onLoaded);
        }

        public static List<T> Draw<T>(Func<T> getExercise, int rounds) => Enumerable.Range(0, rounds).Select(i => getExercise()).ToList();

        /// <summary>Asked as the hub asks: for the theme chosen in the settings.</summary>
        public static void AssertContentForThemes(IGameExerciseProvider provider)
        {
            foreach (int theme in new[] { 1, 2, 4 })
            {
                ElviTraSettings.Theme = theme;
                Assert.Equal(theme != 4, provider.HasContentForTheme(theme));
            }
            ElviTraSettings.Theme = 1;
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
                ElviTraSettings.Theme = theme;
                MessageSystem.BroadCastToAll(new ThemeChangedMessage(theme));
                Player.RunFor(0.5f);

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
            MessageSystem.GenericCallback<SceneLoadStartedMessage> started = (m, s) => heard.Add("started " + SceneManager.GetActiveScene().name);
            MessageSystem.GenericCallback<SceneLoadEndedMessage> ended = (m, s) => heard.Add("ended " + SceneManager.GetActiveScene().name);
            MessageSystem.AddListener(started);
            MessageSystem.AddListener(ended);
            try
            {
                GameData campfire = SubjectGameMapping.GetGameDataForScene("Campfire");
                ElviTraMaster.StartGame(campfire);
                Assert.Same(campfire, ElviTraMaster.CurrentGameData);
                Assert.True(Game.RunUntil(() => heard.Count == 2));
                Assert.Equal("ended Campfire", heard[1]);
                Scene first = SceneManager.GetActiveScene();

                ElviTraMaster.RestartGame();
                Assert.True(Game.RunUntil(() => heard.Count == 4));
                Assert.Equal(new[] { "started Campfire", "ended Campfire" }, heard.Skip(2));
                Assert.NotEqual(first, SceneManager.GetActiveScene());
                Assert.Same(campfire, ElviTraMaster.CurrentGameData);

                ElviTraMaster.LoadScene("HUB");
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
            Assert.True(Game.RunUntil(() => bucket.Server.Lines.Any(l => l.Contains("Bear lost his hat"))), bucket.Server.Output);

            string line = bucket.Server.Lines.First(l => l.Contains("Bear lost his hat"));
            using JsonDocument report = JsonDocument.Parse(line.Substring(line.IndexOf('{')));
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
            string completed = Assert.Single(events, e => e.StartsWith("Analytics: PrideTra.Games.GameCompletedMessage"));
            Assert.Matches(@"\{gameName=ThrowGame, frameRate=[1-9]", completed);
        }
    }
}
