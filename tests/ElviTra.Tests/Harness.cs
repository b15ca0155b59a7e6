/*
 * Starts programs of the build as child processes through dotnet and gathers their stdout and
 * stderr into one locked list that tests poll for expected text. Bucket copies the repository's
 * bundle folders into a temporary folder, picks a free loopback port, starts the Bucket program on
 * that copy and waits for its start line before it hands out settings that point a game at it.
 * Temp supplies fresh temporary folders and the repository root. Disposing a Run kills its whole
 * process tree, so every Run, and every Bucket that owns one, has to be disposed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ElviTra.Tests
{
    /// <summary>A program of the build, run as its own process, with its output collected line by line.</summary>
    sealed class Run : IDisposable
    {
        readonly Process _process;
        readonly List<string> _lines = new List<string>();
        /// <summary>
        /// Set when stdout reaches its end (a null Data), which comes only after every process
        /// holding the pipe has closed it; volatile because a reader thread writes it and WaitFor
        /// reads it.
        /// </summary>
        volatile bool _closed;

        public Run(string program, IEnumerable<string> args, IDictionary<string, string> environment = null, string folder = null)
        {
            // Without a folder, program is resolved next to the test binaries.
            folder ??= AppContext.BaseDirectory;
            var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            info.ArgumentList.Add(Path.Combine(folder, program + ".dll"));
            foreach (string arg in args)
                info.ArgumentList.Add(arg);
            // Given values overwrite inherited ones with the same key; the rest of the parent
            // environment passes through unchanged.
            foreach (var pair in environment ?? new Dictionary<string, string>())
                info.Environment[pair.Key] = pair.Value;
            _process = Process.Start(info);
            // Both streams feed one list, so lines from stdout and stderr are ordered by arrival,
            // not by when they were written.
            _process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (_lines) _lines.Add(e.Data); else _closed = true; };
            _process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (_lines) _lines.Add(e.Data); };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
        }

        public string[] Lines
        {
            // Copied under the lock so callers can enumerate while the handlers keep adding lines.
            get { lock (_lines) return _lines.ToArray(); }
        }

        public string Output => string.Join("\n", Lines);

        /// <summary>
        /// Waits until a line contains the text; false if the time runs out, or if the process has ended
        /// and so has every process that writes to its output (such as a game that the launcher started).
        /// </summary>
        public bool WaitFor(string text, int seconds = 60)
        {
            var watch = Stopwatch.StartNew();
            while (watch.Elapsed.TotalSeconds < seconds)
            {
                if (Lines.Any(l => l.Contains(text)))
                    return true;
                // Checked once more after the end so a line that arrived after the first check
                // still counts.
                if (_process.HasExited && _closed)
                    return Lines.Any(l => l.Contains(text));
                Thread.Sleep(50);
            }
            return false;
        }

        public void Dispose()
        {
            // Kill(true) also ends processes the program started; the wait afterwards is capped at
            // ten seconds.
            if (!_process.HasExited)
                _process.Kill(true);
            _process.WaitForExit(10000);
        }
    }

    /// <summary>The content server stand-in on 127.0.0.1, serving a copy of the project's bundles.</summary>
    sealed class Bucket : IDisposable
    {
        public readonly Run Server;
        public readonly string Address;
        public readonly string Bundles = Temp.Folder("bundles");

        public Bucket(string versionInfo = null)
        {
            // Copies only the files directly inside each bundle folder, so tests can change or add
            // bundles without touching the repository.
            foreach (string folder in Directory.GetDirectories(Path.Combine(Temp.Repo, "PrideTra", "Bundles")))
            {
                string copy = Directory.CreateDirectory(Path.Combine(Bundles, Path.GetFileName(folder))).FullName;
                foreach (string file in Directory.GetFiles(folder))
                    File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));
            }
            // Port 0 makes the system choose a free port, which is read back and released so the
            // Bucket program can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Address = $"http://127.0.0.1:{port}";
            var args = new List<string> { port.ToString(), Bundles };
            if (versionInfo != null)
                args.Add(versionInfo);
            Server = new Run("Bucket", args);
            // On a timeout the exception carries everything the server printed.
            if (!Server.WaitFor("Bucket on", 30))
                throw new InvalidOperationException("The bucket did not start:\n" + Server.Output);
        }

        /// <summary>
        /// A new dictionary on each read, so callers can add keys such as HOME without changing the
        /// bucket.
        /// </summary>
        public Dictionary<string, string> Settings => new Dictionary<string, string>
        {
            ["ELVITRA_BUCKET_ADDRESS"] = Address,
            ["ELVITRA_BUGSNAG_URL"] = Address + "/notify"
        };

        public void Dispose() => Server.Dispose();
    }

    static class Temp
    {
        public static string Folder(string prefix) => Directory.CreateTempSubdirectory(prefix).FullName;

        public static readonly string Repo = FindRepo();

        /// <summary>
        /// CallerFilePath fills source with this file's compile-time path; two levels above its
        /// folder is the repository root.
        /// </summary>
        static string FindRepo([System.Runtime.CompilerServices.CallerFilePath] string source = "") =>
            Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", ".."));
    }
}
