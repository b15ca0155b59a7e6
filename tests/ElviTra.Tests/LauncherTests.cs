using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace ElviTra.Tests
{
    public class LauncherTests
    {
        // Runs the built launcher from a folder of its own, as a user would start it.
        static string RunLauncher(string folder, params string[] args)
        {
            string launcherDir = AppContext.BaseDirectory;
            foreach (string name in new[] { "ElviTraStartup.dll", "ElviTraStartup.runtimeconfig.json" })
                File.Copy(Path.Combine(launcherDir, name), Path.Combine(folder, name), true);
            var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            info.ArgumentList.Add(Path.Combine(folder, "ElviTraStartup.dll"));
            foreach (string arg in args)
                info.ArgumentList.Add(arg);
            using (Process process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void WithoutTheGameBesideIt_ReportsNoInstallPath()
        {
            string folder = Directory.CreateTempSubdirectory("launch").FullName;
            File.WriteAllText(Path.Combine(folder, "notes.exe"), "");

            Assert.Equal("Could not find ElviTra install path", RunLauncher(folder).Trim());
        }
    }
}
