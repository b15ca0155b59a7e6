// Stand-in for the game's content server (the "bucket") and its bug-report endpoint, on 127.0.0.1.
// GET ServerVersionInfo.xml, standalonewindows/nl-be/manifest (each bundle's name and a hash of its
// files) and standalonewindows/nl-be/<bundle> (the bundle's folder, zipped); a POST is a bug report
// and is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Bucket
{
    /// <summary>
    /// Answers one request at a time in a single loop. A POST body is printed and gets an empty
    /// reply; a GET path that matches nothing, or names no bundle folder, gets 404; any thrown
    /// error gets 500. A folder's manifest hash is SHA-256 over each file's name and then its
    /// content, with files in ordinal order, cut to the first 32 lowercase hex digits. Renaming or
    /// changing any file therefore changes the hash.
    /// </summary>
    static class Program
    {
        const string BundlePath = "/standalonewindows/nl-be/";

        /// <summary>Bucket PORT BUNDLES_FOLDER [VERSION_INFO_FILE]</summary>
        static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: Bucket PORT BUNDLES_FOLDER [VERSION_INFO_FILE]");
                return;
            }
            string bundles = Path.GetFullPath(args[1]);
            string versionInfo = args.Length > 2 ? args[2] : Path.Combine(AppContext.BaseDirectory, "ServerVersionInfo.xml");
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{args[0]}/");
            listener.Start();
            Console.WriteLine($"Bucket on http://127.0.0.1:{args[0]} serving {bundles}");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context, bundles, versionInfo);
                }
                catch (Exception e)
                {
                    Console.WriteLine($"Failed to answer {context.Request.Url}: {e.Message}");
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        static void Answer(HttpListenerContext context, string bundles, string versionInfo)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            if (request.HttpMethod == "POST")
            {
                using var reader = new StreamReader(request.InputStream, Encoding.UTF8);
                Console.WriteLine($"Bug report: {reader.ReadToEnd()}");
                return;
            }
            Console.WriteLine($"GET {path}");
            byte[] answer = null;
            if (path == "/ServerVersionInfo.xml")
                answer = File.ReadAllBytes(versionInfo);
            else if (path == BundlePath + "manifest")
                answer = Encoding.UTF8.GetBytes(Manifest(bundles));
            else if (path.StartsWith(BundlePath))
            {
                string folder = Folders(bundles).FirstOrDefault(f => Path.GetFileName(f) == path.Substring(BundlePath.Length));
                if (folder != null)
                    answer = Zip(folder);
            }
            if (answer == null)
            {
                context.Response.StatusCode = 404;
                return;
            }
            context.Response.ContentLength64 = answer.Length;
            context.Response.OutputStream.Write(answer, 0, answer.Length);
        }

        static IEnumerable<string> Folders(string bundles) => Directory.GetDirectories(bundles).OrderBy(f => f, StringComparer.Ordinal);

        static IEnumerable<string> Files(string folder) => Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal);

        /// <summary>The manifest as the game's ElviTraAssetBundleManifest reads it: {"bundles":[{"Name":..,"Hash":..}]}.</summary>
        static string Manifest(string bundles)
        {
            var entries = Folders(bundles).Select(folder =>
            {
                using var sha = SHA256.Create();
                foreach (string file in Files(folder))
                {
                    byte[] name = Encoding.UTF8.GetBytes(Path.GetFileName(file));
                    sha.TransformBlock(name, 0, name.Length, null, 0);
                    byte[] content = File.ReadAllBytes(file);
                    sha.TransformBlock(content, 0, content.Length, null, 0);
                }
                sha.TransformFinalBlock(new byte[0], 0, 0);
                return new Dictionary<string, string>
                {
                    ["Name"] = Path.GetFileName(folder),
                    ["Hash"] = Convert.ToHexString(sha.Hash).ToLowerInvariant().Substring(0, 32)
                };
            });
            return JsonSerializer.Serialize(new { bundles = entries });
        }

        static byte[] Zip(string folder)
        {
            using var data = new MemoryStream();
            using (var zip = new ZipArchive(data, ZipArchiveMode.Create))
                foreach (string file in Files(folder))
                    zip.CreateEntryFromFile(file, Path.GetFileName(file));
            return data.ToArray();
        }
    }
}
