using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace ElviTra.Tests
{
    /// <summary>
    /// The launcher run as a user runs it: from a folder that holds the game (ElviTra.exe and the
    /// player stand-in beside it), as the build lays them out, or from a folder without the game.
    /// </summary>
    public class LauncherTests : IDisposable
    {
        readonly Bucket _bucket = new Bucket();
        readonly List<string> _homes = new List<string>();

        Run Launch(params string[] link)
        {
            var settings = _bucket.Settings;
            settings["HOME"] = Temp.Folder("home");
            _homes.Add("HOME=" + settings["HOME"]);
            return new Run("ElviTraStartup", link, settings);
        }

        /// <summary>
        /// Ends the games that these tests started, and no other: the launcher has returned by
        /// then, so each is known by the HOME that its launch was given, and ended by its id.
        /// </summary>
        public void Dispose()
        {
            foreach (Process game in Process.GetProcessesByName("ElviTra"))
            {
                string environment;
                try { environment = File.ReadAllText($"/proc/{game.Id}/environ"); }
                catch (IOException) { continue; }
                if (environment.Split('\0').Any(_homes.Contains))
                {
                    game.Kill();
                    game.WaitForExit();
                }
            }
            _bucket.Dispose();
        }

        [Fact]
        public void WithoutALink_StartsTheGame()
        {
            using Run launcher = Launch();
            Assert.True(launcher.WaitFor("Scene loaded: SplashScreen"), launcher.Output);
        }

        [Fact]
        public void WithALink_StartsTheGameIntoThatGame()
        {
            using Run launcher = Launch("elvitra://open/ThrowGame");
            Assert.True(launcher.WaitFor("Scene loaded: ThrowGame"), launcher.Output);
            Assert.DoesNotContain("Scene loaded: SplashScreen", launcher.Output);
        }

        [Fact]
        public void WithALinkWhileTheGameRuns_HandsItToTheRunningGame()
        {
            using Run running = Launch();
            Assert.True(running.WaitFor("Scene loaded: SplashScreen"), running.Output);

            using Run second = Launch("elvitra://open/Campfire");
            Assert.True(second.WaitFor("Connected"), second.Output);
            Assert.True(second.WaitFor("Another instance is already running: exiting"), second.Output);
            Assert.True(running.WaitFor("Deep link opened: elvitra://open/Campfire"), running.Output);
            Assert.True(running.WaitFor("Scene loaded: Campfire"), running.Output);
        }

        [Fact]
        public void WithALinkToASceneNoGameOwns_LoadsThatScene()
        {
            using Run launcher = Launch("elvitra://open/HUB");
            Assert.True(launcher.WaitFor("Scene loaded: HUB"), launcher.Output);
        }

        [Fact]
        public void WithoutTheGameBesideIt_ReportsNoInstallPath()
        {
            string folder = Temp.Folder("launch");
            foreach (string name in new[] { "ElviTraStartup.dll", "ElviTraStartup.runtimeconfig.json" })
                File.Copy(Path.Combine(AppContext.BaseDirectory, name), Path.Combine(folder, name));

            using Run launcher = new Run("ElviTraStartup", new string[0], folder: folder);
            Assert.True(launcher.WaitFor("Could not find ElviTra install path"), launcher.Output);
        }
    }
}
