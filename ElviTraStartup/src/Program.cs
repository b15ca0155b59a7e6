/*
 * Finds the main ElviTra executable in the launcher's own folder and starts it with
 * "-single-instance". When a first argument is given, it is also passed on as a deep link. If a
 * process with that executable's name was already running, the link is also sent over the local
 * named pipe "ElviTraPipe", after waiting up to 5 seconds to connect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.IO.Pipes;
using System.Diagnostics;
using System.Security.Principal;
using System.Threading.Tasks;

namespace ElviTraStartup
{
    class Program
    {
        static async Task Main(string[] args)
        {
            // Only top-level .exe files in this folder are searched, since GetFiles is called
            // without a recursive search option.
            string executablePath = AppDomain.CurrentDomain.BaseDirectory;
            List<string> executableList = GetAllExecutables(executablePath);
            string elvitraInstallPath = "";
            foreach(string path in executableList)
            {
                string lcpath = path.ToLower();
                // Matching is case-insensitive on the full path. The first file whose path
                // contains "elvitra" but neither "crashhandler" nor "launcher" wins, in whatever
                // order GetFiles returns.
                if (!(lcpath.Contains("crashhandler") || lcpath.Contains("launcher")) && lcpath.Contains("elvitra"))
                {
                    elvitraInstallPath = path;
                    break;
                }
            }

            // No match, or a missing folder, leaves the path empty, so nothing is started.
            if (string.IsNullOrEmpty(elvitraInstallPath))
            {
                Console.WriteLine("Could not find ElviTra install path");
                return;
            }
            Process process = new Process();
            process.StartInfo.FileName = elvitraInstallPath;
            if (args.Length >= 1)
            {
                string deepLinkUrl = args[0];
                string executableName = Path.GetFileNameWithoutExtension(elvitraInstallPath);
                // Checked before Start so the newly launched process is not counted; processes are
                // matched by file name without extension.
                bool isElvitraAlreadyRunning = Process.GetProcessesByName(executableName).Count() > 0;
                process.StartInfo.ArgumentList.Add("-single-instance");
                process.StartInfo.ArgumentList.Add(deepLinkUrl);
                process.Start();
                if (isElvitraAlreadyRunning)
                {
                    NamedPipeClientStream client = new NamedPipeClientStream(".", "ElviTraPipe", PipeDirection.InOut, PipeOptions.Asynchronous, TokenImpersonationLevel.None);
                    var connectionTask = client.ConnectAsync();
                    var timeout = 5000;
                    // The connection attempt races a 5000 ms delay; on timeout the pending connect
                    // is abandoned and the client is disposed below.
                    var result = await Task.WhenAny(connectionTask, Task.Delay(timeout));
                    if (result == connectionTask)
                    {
                        StreamWriter writer = new StreamWriter(client);
                        Console.WriteLine("Connected");
                        // An empty first argument still connects but writes nothing.
                        if (!string.IsNullOrEmpty(deepLinkUrl))
                        {
                            // Flush is needed because the writer buffers and is never disposed
                            // before the pipe is closed.
                            writer.WriteLine(deepLinkUrl);
                            writer.Flush();
                        }
                    }
                    else
                    {
                        Console.WriteLine("Failed to connect within 5 seconds!");
                    }
                    client.Dispose();
                }
            }
            else
            {
                process.StartInfo.Arguments = "-single-instance";
                process.Start();
            }
        }

        /// <summary>
        /// A missing directory yields an empty list rather than an exception.
        /// </summary>
        public static List<string> GetAllExecutables(string path)
        {
            if(!Directory.Exists(path))
            {
                return new List<string>();
            }
            return Directory.GetFiles(path, "*.exe").ToList();
        }
    }
}
