/*
 * Runs the ElviTra program end to end against a Bucket, each run with its own temporary HOME, so a
 * cache either starts empty or is carried between runs of one test. Tests read the combined log:
 * the splash-scene line means startup succeeded, and counting "Downloading assetbundle" lines
 * shows which bundles were fetched. The cases cover a first and a repeat start, a changed bundle,
 * an unreachable bucket with and without a cache, a bundle the bucket cannot serve, and server
 * version files.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ElviTra.Tests
{
    /// <summary>The game started as a user starts it (the ElviTra program), with its data under a HOME of its own.</summary>
    public class StartupTests
    {
        const string StartScene = "Scene loaded: SplashScreen";

        /// <summary>
        /// Writes HOME into the dictionary it is given; callers pass one built fresh by Settings or
        /// NoBucket.
        /// </summary>
        static Run StartGame(string home, Dictionary<string, string> settings)
        {
            settings["HOME"] = home;
            return new Run("ElviTra", new string[0], settings);
        }

        /// <summary>
        /// Both settings point at port 1 on loopback instead of at a Bucket; the test below expects
        /// the version check there to report FailedToDownload.
        /// </summary>
        static Dictionary<string, string> NoBucket => new Dictionary<string, string>
        {
            ["ELVITRA_BUCKET_ADDRESS"] = "http://127.0.0.1:1",
            ["ELVITRA_BUGSNAG_URL"] = "http://127.0.0.1:1/notify"
        };

        /// <summary>
        /// Escaped so text matches literally; for example, Count("a.b a.b", "a.b") is 2.
        /// </summary>
        static int Count(string output, string text) => Regex.Matches(output, Regex.Escape(text)).Count;

        [Fact]
        public void FirstStartDownloadsEveryBundle_TheNextOnlyWhatChanged()
        {
            using var bucket = new Bucket();
            string home = Temp.Folder("home");
            // Bundle names are read before any game runs, one per copied folder.
            string[] bundles = Directory.GetDirectories(bucket.Bundles).Select(Path.GetFileName).ToArray();

            using (Run game = StartGame(home, bucket.Settings))
            {
                Assert.True(game.WaitFor(StartScene), game.Output);
                string output = game.Output;
                // 36 characters of hex digits and hyphens, the length of a hyphenated GUID
                // (8-4-4-4-12).
                Assert.Matches("Install: [0-9a-f-]{36}", output);
                Assert.Matches("Session: [0-9a-f-]{36}", output);
                Assert.Contains("Version check result: UpToDate", output);
                foreach (string bundle in bundles)
                {
                    Assert.Contains($"Downloading assetbundle {bundle}", output);
                    Assert.Contains($"Updating local bundle {bundle}", output);
                    // The trailing newline ties the name to the end of a line, so a shorter name
                    // cannot match a path ending in a longer one.
                    Assert.Matches($"Loading local assetbundle: .*/{bundle}\n", output);
                }
                Assert.Contains("Failed Load Requests: 0", output);
                Assert.Contains("Loading audio data: Completed", output);
            }

            // The same HOME keeps the cache from the first run, so nothing is downloaded again.
            using (Run game = StartGame(home, bucket.Settings))
            {
                Assert.True(game.WaitFor(StartScene), game.Output);
                Assert.Equal(0, Count(game.Output, "Downloading assetbundle"));
            }

            // Appending a newline changes only the bucket's copy of throwgame, so exactly one
            // download is expected.
            File.AppendAllText(Path.Combine(bucket.Bundles, "throwgame", "Data.xml"), "\n");
            using (Run game = StartGame(home, bucket.Settings))
            {
                Assert.True(game.WaitFor(StartScene), game.Output);
                Assert.Equal(1, Count(game.Output, "Downloading assetbundle"));
                Assert.Contains("Downloading assetbundle throwgame", game.Output);
            }
        }

        [Fact]
        public void WithTheBucketDown_TheCacheServes_AndWithoutACacheNoSceneLoads()
        {
            string home = Temp.Folder("home");
            // The first run fills the cache, and the bucket is disposed before the second run
            // starts.
            using (var bucket = new Bucket())
            using (Run game = StartGame(home, bucket.Settings))
                Assert.True(game.WaitFor(StartScene), game.Output);

            using (Run game = StartGame(home, NoBucket))
            {
                Assert.True(game.WaitFor(StartScene), game.Output);
                Assert.Contains("Version check result: FailedToDownload", game.Output);
                Assert.Contains("Exercise content update disabled.", game.Output);
                Assert.DoesNotContain("Downloading assetbundle", game.Output);
            }

            // A fresh HOME with no bucket: loading finishes without bundles, the scene must not
            // appear within five seconds, and the error line is shown.
            using (Run game = StartGame(Temp.Folder("home"), NoBucket))
            {
                Assert.True(game.WaitFor("Loaded All Assetbundles"), game.Output);
                Assert.False(game.WaitFor(StartScene, 5), game.Output);
                Assert.Contains("De spellen konden niet geladen worden", game.Output);
            }
        }

        [Fact]
        public void AFirstStartWhoseBundleFailsToDownload_LoadsNoScene()
        {
            using var bucket = new Bucket();
            // Listed in the manifest, but its name is no plain URL path, so the bucket never finds it.
            Directory.CreateDirectory(Path.Combine(bucket.Bundles, "no such bundle"));
            using Run game = StartGame(Temp.Folder("home"), bucket.Settings);

            // Waiting for the end of loading first makes the five-second scene wait start only
            // after loading.
            Assert.True(game.WaitFor("Loaded All Assetbundles"), game.Output);
            Assert.False(game.WaitFor(StartScene, 5), game.Output);
            Assert.Contains("De spellen konden niet geladen worden", game.Output);
        }

        /// <summary>
        /// Each row gives the server's current and minimum versions and the expected result; "nine"
        /// is an unreadable minimum version.
        /// </summary>
        [Theory]
        [InlineData("9.0.0", "2.0.0", "UpdateAvailable")]
        [InlineData("9.0.0", "9.0.0", "OutOfDate")]
        [InlineData("9.0", "nine", "FailedToDownload")]
        public void VersionCheck_ReportsANewerServerVersion_OrAFailureForAnUnreadableOne(string current, string minimum, string result)
        {
            string versionInfo = Path.Combine(Temp.Folder("version"), "ServerVersionInfo.xml");
            File.WriteAllText(versionInfo, $"<ServerVersionInfo><CurrentVersion>{current}</CurrentVersion><MinimumVersion>{minimum}</MinimumVersion></ServerVersionInfo>");
            // The version file's path is passed to the Bucket program as its third argument.
            using var bucket = new Bucket(versionInfo);
            using Run game = StartGame(Temp.Folder("home"), bucket.Settings);

            Assert.True(game.WaitFor($"Version check result: {result}"), game.Output);
        }
    }
}
