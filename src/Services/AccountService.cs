/*
 * Talks to an Xtream-style panel over HTTP and fills an Account's observable collections. GetAsync
 * builds each player_api.php request from the server, the escaped credentials and an action, and
 * returns the parsed JSON. The load methods turn its arrays into categories and streams, then
 * build sorted or filtered copies with Fill. EPG data comes from xmltv.php as XML, and
 * GetStreamUrl builds playback addresses. Every method except RefreshAccountInfoAsync works on
 * CurrentAccount, which must be set first, and the live zero and time-shift lists only filter
 * LiveStreams, so they follow LoadLiveStreamsAsync.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace belreren
{
    public enum StreamMode { Main }

    public class XtreamCategory
    {
        public string CategoryId { get; set; }
        public string CategoryName { get; set; }
        /// <summary>
        /// Marks the entry that means all categories: while it is the current VOD category, the VOD
        /// filter lets every stream through.
        /// </summary>
        public bool NoFilter { get; set; }

        public override string ToString() => CategoryName;
    }

    /// <summary>A live channel, film, series or episode of the account.</summary>
    public class XtreamStream
    {
        public string Name { get; set; }
        public string StreamId { get; set; }
        /// <summary>live, movie or series: the first part of its address.</summary>
        public string StreamType { get; set; }
        public bool IsSeries { get; set; }
        public string EpgChannelId { get; set; }
        public long Added { get; set; }
        public string CategoryId { get; set; }
        public bool TvArchive { get; set; }
        public string ContainerExtension { get; set; }

        public override string ToString() => Name;
    }

    public class EpgChannel
    {
        public string Id { get; set; }
        public string DisplayName { get; set; }
    }

    public class EpgProgramme
    {
        public string ChannelId { get; set; }
        public DateTime Start { get; set; }
        public DateTime Stop { get; set; }
        public string Title { get; set; }

        public override string ToString() => $"{Start:HH:mm}-{Stop:HH:mm} {Title}";
    }

    public class Account
    {
        public string Server { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool PanelPredefined { get; set; }
        public StreamMode ChannelsMode { get; set; }
        public bool IsSortVod { get; set; }
        /// <summary>1: newest first; else by name.</summary>
        public int SortVodBy { get; set; }
        /// <summary>
        /// Starts as a NoFilter category, so the VOD list is unfiltered until another category is
        /// chosen.
        /// </summary>
        public XtreamCategory CurrentVodCategory { get; set; } = new XtreamCategory { NoFilter = true };

        public string Status { get; set; }
        public string ExpDate { get; set; }
        public string MaxConnections { get; set; }
        public string ActiveConnections { get; set; }

        public ObservableCollection<XtreamCategory> LiveStreamCategories { get; } = new();
        public ObservableCollection<XtreamCategory> VodStreamCategories { get; } = new();
        public ObservableCollection<XtreamCategory> SeriesStreamCategories { get; } = new();
        public ObservableCollection<XtreamStream> LiveStreams { get; } = new();
        public ObservableCollection<XtreamStream> VodStreams { get; } = new();
        public ObservableCollection<XtreamStream> SeriesStreams { get; } = new();
        public ObservableCollection<XtreamStream> LiveZeroPlaylistStreams { get; } = new();
        public ObservableCollection<XtreamStream> LiveTimeshiftPlaylistStreams { get; } = new();
        public ObservableCollection<XtreamStream> LiveStreamsSorted { get; } = new();
        public ObservableCollection<XtreamStream> VodStreamsSorted { get; } = new();
        public ObservableCollection<XtreamStream> SeriesStreamsSorted { get; } = new();
        public ObservableCollection<EpgChannel> EpgChannels { get; } = new();
        public ObservableCollection<EpgProgramme> EpgProgrammes { get; } = new();
    }

    /// <summary>The current account's panel: Xtream player_api.php and xmltv.php over HTTP.</summary>
    public class AccountService
    {
        private static readonly HttpClient Http = new HttpClient();

        public static AccountService Instance { get; } = new AccountService();

        public Account CurrentAccount { get; set; }

        private static string Query(Account account) =>
            $"username={Uri.EscapeDataString(account.UserName)}&password={Uri.EscapeDataString(account.Password)}";

        private static string Text(JsonElement item, string name) =>
            item.TryGetProperty(name, out var value) && value.ValueKind != JsonValueKind.Null ? value.ToString() : "";

        private async Task<JsonElement> GetAsync(Account account, string action)
        {
            // A null action asks for the account info. The action is appended unescaped, so a
            // caller can put further parameters inside it, as LoadSeriesEpisodesAsync does with
            // series_id.
            var address = $"{account.Server.TrimEnd('/')}/player_api.php?{Query(account)}{(action == null ? "" : "&action=" + action)}";
            using var json = JsonDocument.Parse(await Http.GetStringAsync(address));
            // Clone copies the root out of the document, which the using statement disposes on
            // return; the bare RootElement could not be read after that.
            return json.RootElement.Clone();
        }

        public async Task RefreshAccountInfoAsync(Account account)
        {
            var info = (await GetAsync(account, null)).GetProperty("user_info");
            // Text turns auth into "1" whether the panel sends a number or a string. Any other
            // value, including a missing auth, throws before the account is changed.
            if (Text(info, "auth") != "1")
                throw new UnauthorizedAccessException("The panel refused the login.");

            account.Status = Text(info, "status");
            account.ExpDate = Text(info, "exp_date");
            account.MaxConnections = Text(info, "max_connections");
            account.ActiveConnections = Text(info, "active_cons");
        }

        public Task LoadLiveCategoriesAsync() => LoadCategoriesAsync("get_live_categories", CurrentAccount.LiveStreamCategories);
        public Task LoadVodCategoriesAsync() => LoadCategoriesAsync("get_vod_categories", CurrentAccount.VodStreamCategories);
        public Task LoadSeriesCategoriesAsync() => LoadCategoriesAsync("get_series_categories", CurrentAccount.SeriesStreamCategories);

        private async Task LoadCategoriesAsync(string action, ObservableCollection<XtreamCategory> categories)
        {
            foreach (var item in (await GetAsync(CurrentAccount, action)).EnumerateArray())
                categories.Add(new XtreamCategory { CategoryId = Text(item, "category_id"), CategoryName = Text(item, "category_name") });
        }

        private async Task LoadStreamsAsync(string action, string type, ObservableCollection<XtreamStream> streams)
        {
            foreach (var item in (await GetAsync(CurrentAccount, action)).EnumerateArray())
            {
                // Series carry series_id and last_modified where other types carry stream_id and
                // added. A missing or non-numeric time gives Added 0, which puts the stream last
                // when sorting newest first.
                streams.Add(new XtreamStream
                {
                    Name = Text(item, "name"),
                    StreamId = Text(item, type == "series" ? "series_id" : "stream_id"),
                    StreamType = type,
                    IsSeries = type == "series",
                    EpgChannelId = Text(item, "epg_channel_id"),
                    Added = long.TryParse(Text(item, type == "series" ? "last_modified" : "added"), out var added) ? added : 0,
                    CategoryId = Text(item, "category_id"),
                    TvArchive = Text(item, "tv_archive") == "1",
                    ContainerExtension = Text(item, "container_extension")
                });
            }
        }

        private static void Fill<T>(ObservableCollection<T> list, IEnumerable<T> items)
        {
            // The items are copied before Clear, so a query that reads the target collection still
            // sees its old contents.
            var all = items.ToList();
            list.Clear();
            all.ForEach(list.Add);
        }

        public async Task LoadLiveStreamsAsync()
        {
            await LoadStreamsAsync("get_live_streams", "live", CurrentAccount.LiveStreams);
            Fill(CurrentAccount.LiveStreamsSorted, CurrentAccount.LiveStreams.OrderBy(s => s.Name, StringComparer.CurrentCultureIgnoreCase));
        }

        public async Task LoadVodStreamsAsync()
        {
            await LoadStreamsAsync("get_vod_streams", "movie", CurrentAccount.VodStreams);
            var account = CurrentAccount;
            var category = account.CurrentVodCategory;
            // A null or NoFilter category keeps every stream; any other category keeps only the
            // streams with its CategoryId.
            var vod = account.VodStreams.Where(s => category == null || category.NoFilter || s.CategoryId == category.CategoryId);
            // Without IsSortVod the panel's order stays. SortVodBy 1 sorts by Added, newest first;
            // any other value sorts by name, ignoring case in the current culture.
            if (account.IsSortVod)
                vod = account.SortVodBy == 1 ? vod.OrderByDescending(s => s.Added) : vod.OrderBy(s => s.Name, StringComparer.CurrentCultureIgnoreCase);
            Fill(account.VodStreamsSorted, vod);
            // Rebuilds the home news from the VOD and series lists as they stand, so after only
            // one of the two loads, the other list adds whatever it held before.
            SimpleHomeTasks.HomeNewsTask.Instance.Update(account);
        }

        public async Task LoadSeriesStreamsAsync()
        {
            await LoadStreamsAsync("get_series", "series", CurrentAccount.SeriesStreams);
            Fill(CurrentAccount.SeriesStreamsSorted, CurrentAccount.SeriesStreams.OrderBy(s => s.Name, StringComparer.CurrentCultureIgnoreCase));
            SimpleHomeTasks.HomeNewsTask.Instance.Update(CurrentAccount);
        }

        public Task LoadLiveZeroAsync()
        {
            // Keeps the live streams without tv_archive; LoadLiveTimeShiftAsync below keeps those
            // that have it.
            Fill(CurrentAccount.LiveZeroPlaylistStreams, CurrentAccount.LiveStreams.Where(s => !s.TvArchive));
            return Task.CompletedTask;
        }

        public Task LoadLiveTimeShiftAsync()
        {
            Fill(CurrentAccount.LiveTimeshiftPlaylistStreams, CurrentAccount.LiveStreams.Where(s => s.TvArchive));
            return Task.CompletedTask;
        }

        public async Task LoadEpgAsync()
        {
            var account = CurrentAccount;
            // The whole XMLTV document is read into memory. The channel and programme children of
            // its root fill the two EPG lists, and each list is replaced as a whole.
            var xmltv = XDocument.Parse(await Http.GetStringAsync($"{account.Server.TrimEnd('/')}/xmltv.php?{Query(account)}")).Root;
            Fill(account.EpgChannels, xmltv.Elements("channel").Select(c => new EpgChannel
            {
                Id = (string)c.Attribute("id"),
                DisplayName = (string)c.Element("display-name")
            }));
            // A missing attribute or element casts to null. A programme without start or stop
            // makes XmltvTime throw, which ends the load with the channel list already filled.
            Fill(account.EpgProgrammes, xmltv.Elements("programme").Select(p => new EpgProgramme
            {
                ChannelId = (string)p.Attribute("channel"),
                Start = XmltvTime((string)p.Attribute("start")),
                Stop = XmltvTime((string)p.Attribute("stop")),
                Title = (string)p.Element("title")
            }));
        }

        /// <summary>
        /// An XMLTV time is yyyyMMddHHmmss, then a space and an offset such as +0100; a colon
        /// inserted before its last two digits gives +01:00 for the zzz pattern. A bare 14-digit
        /// time gets +00:00 and is read as UTC. The result is converted to local time.
        /// </summary>
        private static DateTime XmltvTime(string time) =>
            DateTimeOffset.ParseExact(time.Length > 14 ? time.Insert(time.Length - 2, ":") : time + " +00:00", "yyyyMMddHHmmss zzz", CultureInfo.InvariantCulture).LocalDateTime;

        public async Task<List<XtreamStream>> LoadSeriesEpisodesAsync(XtreamStream series)
        {
            // The series id rides in the action string as a second query parameter, escaped here
            // because GetAsync appends the action as it is.
            var info = await GetAsync(CurrentAccount, "get_series_info&series_id=" + Uri.EscapeDataString(series.StreamId));
            // episodes is read as an object keyed by season, each holding an array of episodes;
            // any other shape gives an empty list.
            if (!info.TryGetProperty("episodes", out var seasons) || seasons.ValueKind != JsonValueKind.Object)
                return new List<XtreamStream>();
            // Seasons are flattened in the panel's key order. Each episode takes the series'
            // category and StreamType series, so GetStreamUrl builds a series address for it;
            // IsSeries stays false and Added stays 0.
            return seasons.EnumerateObject().SelectMany(season => season.Value.EnumerateArray()).Select(e => new XtreamStream
            {
                Name = Text(e, "title"),
                StreamId = Text(e, "id"),
                StreamType = "series",
                CategoryId = series.CategoryId,
                ContainerExtension = Text(e, "container_extension")
            }).ToList();
        }

        public string GetStreamUrl(XtreamStream stream)
        {
            var account = CurrentAccount;
            // Live streams always end in .ts and other types use the panel's container extension.
            // Live stream 42 on server S gives S/live/<user>/<password>/42.ts, with any trailing
            // slash of S removed.
            var extension = stream.StreamType == "live" ? "ts" : stream.ContainerExtension;
            return $"{account.Server.TrimEnd('/')}/{stream.StreamType}/{account.UserName}/{account.Password}/{stream.StreamId}.{extension}";
        }
    }
}
