// Stand-in: a small Xtream Codes panel for tries and tests, not a real IPTV server.
// Serves one account over a folder of media files, on 127.0.0.1:
//   live/<category>/<file>     live streams (a name ending in "_archive" has tv_archive = 1)
//   movie/<category>/<file>    VOD streams
//   series/<category>/<series>/<episode files>
//   epg.xml                    the panel's XMLTV
// Start: dotnet run --project stubs/XtreamPanel -- <folder> <port> <user> <password>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;

namespace XtreamPanel
{
    public static class Panel
    {
        private static readonly string[] Kinds = { "live", "movie", "series" };

        public static void Main(string[] args)
        {
            Start(args[0], int.Parse(args[1]), args[2], args[3]);
            Console.WriteLine($"Panel on http://127.0.0.1:{args[1]}/ over {args[0]}");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        public static HttpListener Start(string folder, int port, string user, string password)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            new System.Threading.Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); } catch (HttpListenerException) { return; }
                    try { Serve(context, folder, user, password); }
                    catch (Exception) { context.Response.StatusCode = 500; }
                    finally { context.Response.Close(); }
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void Serve(HttpListenerContext context, string folder, string user, string password)
        {
            var query = context.Request.QueryString;
            var path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
            var loggedIn = query["username"] == user && query["password"] == password;
            object answer;

            if (path.Length == 4 && Kinds.Contains(path[0]))
            {
                var all = AllPaths(folder);
                var id = int.TryParse(Path.GetFileNameWithoutExtension(path[3]), out var n) && n > 0 && n <= all.Count ? n : 0;
                var file = id > 0 && File.Exists(all[id - 1]) && all[id - 1].StartsWith(Path.Combine(folder, path[0]) + Path.DirectorySeparatorChar) ? all[id - 1] : null;
                if (path[1] != user || path[2] != password || file == null)
                {
                    context.Response.StatusCode = path[1] != user || path[2] != password ? 403 : 404;
                    return;
                }
                using var stream = File.OpenRead(file);
                context.Response.ContentLength64 = stream.Length;
                stream.CopyTo(context.Response.OutputStream);
                return;
            }
            if (path[0] == "xmltv.php")
            {
                if (!loggedIn)
                    context.Response.StatusCode = 403;
                else
                    Write(context, File.ReadAllBytes(Path.Combine(folder, "epg.xml")), "application/xml");
                return;
            }
            if (path[0] != "player_api.php")
            {
                context.Response.StatusCode = 404;
                return;
            }

            var action = query["action"] ?? "";
            var kind = action.Contains("live") ? "live" : action.Contains("vod") ? "movie" : "series";
            if (!loggedIn)
                answer = new { user_info = new { auth = 0 } };
            else if (action == "")
                answer = new
                {
                    user_info = new { username = user, password, auth = 1, status = "Active", exp_date = (string)null, max_connections = "1", active_cons = "0" },
                    server_info = new { url = "127.0.0.1", port = context.Request.Url.Port.ToString(), timezone = "UTC" }
                };
            else if (action.EndsWith("_categories"))
                answer = Categories(folder, kind).Select(c => new { category_id = c.Id.ToString(), category_name = c.Name, parent_id = 0 });
            else if (action == "get_series_info")
                answer = new
                {
                    info = new { name = Streams(folder, "series").First(s => $"{s.Id}" == query["series_id"]).Name },
                    episodes = Episodes(folder, query["series_id"]).GroupBy(e => "1").ToDictionary(g => g.Key, g => g.Select((e, i) => new
                    {
                        id = e.Id.ToString(), episode_num = i + 1, title = e.Name, container_extension = Path.GetExtension(e.Path).TrimStart('.'), season = 1
                    }))
                };
            else
                answer = Streams(folder, kind).Select((s, i) => new
                {
                    num = i + 1, name = s.Name, stream_type = kind, stream_id = s.Id, series_id = s.Id, stream_icon = "",
                    epg_channel_id = s.Name, added = new DateTimeOffset(File.GetLastWriteTimeUtc(s.Path)).ToUnixTimeSeconds().ToString(),
                    category_id = s.CategoryId.ToString(), tv_archive = s.Name.EndsWith("_archive") ? 1 : 0,
                    container_extension = Path.GetExtension(s.Path).TrimStart('.'), rating = "0"
                });
            Write(context, Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer)), "application/json");
        }

        private static void Write(HttpListenerContext context, byte[] body, string type)
        {
            context.Response.ContentType = type;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body);
        }

        // Every entry of the tree gets an id from its place in the sorted list of all paths.
        private static List<string> AllPaths(string folder) =>
            Directory.GetFileSystemEntries(folder, "*", SearchOption.AllDirectories).OrderBy(p => p, StringComparer.Ordinal).ToList();

        private static IEnumerable<(int Id, string Name)> Categories(string folder, string kind)
        {
            var all = AllPaths(folder);
            var root = Path.Combine(folder, kind);
            return Directory.Exists(root)
                ? Directory.GetDirectories(root).OrderBy(p => p, StringComparer.Ordinal).Select(d => (all.IndexOf(d) + 1, Path.GetFileName(d)))
                : Enumerable.Empty<(int, string)>();
        }

        private static IEnumerable<(int Id, string Name, int CategoryId, string Path)> Streams(string folder, string kind)
        {
            var all = AllPaths(folder);
            return Categories(folder, kind).SelectMany(c =>
                (kind == "series" ? Directory.GetDirectories(all[c.Id - 1]) : Directory.GetFiles(all[c.Id - 1])).OrderBy(p => p, StringComparer.Ordinal)
                .Select(f => (all.IndexOf(f) + 1, kind == "series" ? Path.GetFileName(f) : Path.GetFileNameWithoutExtension(f), c.Id, f)));
        }

        private static IEnumerable<(int Id, string Name, string Path)> Episodes(string folder, string seriesId)
        {
            var all = AllPaths(folder);
            return Directory.GetFiles(all[int.Parse(seriesId) - 1]).OrderBy(p => p, StringComparer.Ordinal)
                .Select(f => (all.IndexOf(f) + 1, Path.GetFileNameWithoutExtension(f), f));
        }
    }
}
