using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra
{
    /// <summary>
    /// The game's side of the launcher. A link such as "elvitra://open/ThrowGame" names a scene in
    /// its last path segment. The launcher passes it on the command line after -single-instance,
    /// and to a game that is already running as a line on the named pipe "ElviTraPipe".
    /// </summary>
    public class DeepLinkManager : Helpers.MonoSingleton<DeepLinkManager>
    {
        private const string PipeName = "ElviTraPipe";

        private readonly ConcurrentQueue<string> _links = new ConcurrentQueue<string>();
        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();
        private Thread _serverThread;

        /// <summary>
        /// Hides MonoSingleton.Init, which Awake calls, so deep linking starts only when startup
        /// calls this. The command line's link becomes the start scene; the pipe is served from
        /// then on.
        /// </summary>
        public new void Init()
        {
            var args = Environment.GetCommandLineArgs();
            var index = Array.IndexOf(args, "-single-instance");
            if (index >= 0 && index + 1 < args.Length)
            {
                ElviTraSettings.StartScene = SceneFromLink(args[index + 1]);
            }

            _serverThread = new Thread(Serve) { IsBackground = true };
            _serverThread.Start();
        }

        /// <summary>
        /// Opens the links that came in over the pipe, on the main thread.
        /// </summary>
        private void Update()
        {
            while (_links.TryDequeue(out var link))
            {
                var scene = SceneFromLink(link);
                var gameData = SubjectGameMapping.GetGameDataForScene(scene);
                if (gameData != null)
                {
                    ElviTraMaster.StartGame(gameData);
                }
                else
                {
                    ElviTraMaster.LoadScene(scene);
                }

                MessageSystem.BroadCastToAll(new RuntimeDeepLinkSceneOpenedMessage(), this);
                Debug.LogFormat("Deep link opened: {0}", link);
            }
        }

        private void OnApplicationQuit()
        {
            StopServer();
        }

        private void OnDestroy()
        {
            StopServer();
        }

        private static string SceneFromLink(string link)
        {
            link = link.Trim().TrimEnd('/');
            return link.Substring(link.LastIndexOf('/') + 1);
        }

        /// <summary>
        /// Runs on the server thread: each line a client sends is a link. Any error (such as
        /// another instance already serving the pipe) ends serving.
        /// </summary>
        private void Serve()
        {
            var token = _cancellation.Token;
            NamedPipeServerStream server = null;
            try
            {
                server = CreateServer();
                while (true)
                {
                    server.WaitForConnectionAsync().Wait(token);
                    // The next instance is made before this client is read, so a client that
                    // comes meanwhile is not lost.
                    var connected = server;
                    server = CreateServer();
                    using (var reader = new StreamReader(connected))
                    {
                        while (true)
                        {
                            var line = reader.ReadLineAsync();
                            line.Wait(token);
                            if (line.Result == null)
                            {
                                break;
                            }
                            _links.Enqueue(line.Result);
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                Debug.LogWarningFormat("Deep link pipe stopped: {0}", e.Message);
            }
            finally
            {
                server?.Dispose();
            }
        }

        private static NamedPipeServerStream CreateServer()
        {
            return new NamedPipeServerStream(PipeName, PipeDirection.InOut, 2, PipeTransmissionMode.Byte,
                PipeOptions.Asynchronous);
        }

        private void StopServer()
        {
            if (_serverThread != null)
            {
                _cancellation.Cancel();
                _serverThread.Join();
                _serverThread = null;
            }
        }
    }
}
