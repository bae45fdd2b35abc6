// Stand-in: a small Xtream Codes panel for tries and tests, not a real IPTV server.
// Serves one account over a folder of media files, on 127.0.0.1:
//   live/<category>/<file>     live streams (a name ending in "_archive" has tv_archive = 1)
//   movie/<category>/<file>    VOD streams
//   series/<category>/<series>/<episode files>
//   epg.xml                    the panel's XMLTV
// Every entry gets its id from its place in the sorted list of all paths.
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
            var all = Directory.GetFileSystemEntries(folder, "*", SearchOption.AllDirectories).OrderBy(p => p, StringComparer.Ordinal).ToList();
            int Id(string entry) => all.IndexOf(entry) + 1;
            string Entry(string id) => int.TryParse(id, out var n) && n > 0 && n <= all.Count ? all[n - 1] : "";
            IEnumerable<string> Children(string entry, bool folders) =>
                !Directory.Exists(entry) ? new string[0] : (folders ? Directory.GetDirectories(entry) : Directory.GetFiles(entry)).OrderBy(p => p, StringComparer.Ordinal);
            string Extension(string file) => Path.GetExtension(file).TrimStart('.');

            if (path.Length == 4 && path[0] is "live" or "movie" or "series")
            {
                var file = Entry(Path.GetFileNameWithoutExtension(path[3]));
                context.Response.StatusCode = path[1] != user || path[2] != password ? 403
                    : File.Exists(file) && file.StartsWith(Path.Combine(folder, path[0]) + Path.DirectorySeparatorChar) ? 200 : 404;
                if (context.Response.StatusCode == 200)
                    Write(context, File.ReadAllBytes(file), "video/mp2t");
                return;
            }
            if (query["username"] != user || query["password"] != password)
            {
                if (path[0] == "player_api.php")
                    Write(context, Encoding.UTF8.GetBytes("{\"user_info\":{\"auth\":0}}"), "application/json");
                else
                    context.Response.StatusCode = 403;
                return;
            }
            if (path[0] == "xmltv.php")
            {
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
            var categories = Children(Path.Combine(folder, kind), true);
            // get_series_info puts every file of the series folder under season "1", unlike a real
            // panel, which keys episodes by their own seasons.
            object answer = action switch
            {
                "" => new { user_info = new { username = user, auth = 1, status = "Active", exp_date = (string)null, max_connections = "1", active_cons = "0" } },
                _ when action.EndsWith("_categories") => categories.Select(c => new { category_id = Id(c).ToString(), category_name = Path.GetFileName(c) }),
                "get_series_info" => new
                {
                    episodes = new Dictionary<string, object> { ["1"] = Children(Entry(query["series_id"]), false).Select(e => new
                    {
                        id = Id(e).ToString(), title = Path.GetFileNameWithoutExtension(e), container_extension = Extension(e), season = 1
                    }) }
                },
                _ => categories.SelectMany(c => Children(c, kind == "series").Select(s => (c, s))).Select(item => new
                {
                    name = kind == "series" ? Path.GetFileName(item.s) : Path.GetFileNameWithoutExtension(item.s),
                    stream_id = Id(item.s), series_id = Id(item.s), epg_channel_id = Path.GetFileNameWithoutExtension(item.s),
                    added = new DateTimeOffset(File.GetLastWriteTimeUtc(item.s)).ToUnixTimeSeconds().ToString(),
                    category_id = Id(item.c).ToString(), tv_archive = item.s.EndsWith("_archive" + Path.GetExtension(item.s)) ? 1 : 0,
                    container_extension = Extension(item.s)
                })
            };
            Write(context, Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer)), "application/json");
        }

        private static void Write(HttpListenerContext context, byte[] body, string type)
        {
            context.Response.ContentType = type;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body);
        }
    }
}
