/*
 * Exercises the account service against a local Xtream panel that serves a temporary folder of
 * small fake media files. The constructor builds the folder tree and sets each file's modification
 * month. It also writes a one-programme EPG file, starts the panel on a free loopback port and
 * makes the account current on the shared service. As the assertions read it, each path gives the
 * kind, the category and the stream name. Dispose stops the panel and removes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using belreren.SimpleHomeTasks;
using Xunit;

namespace belreren.Tests
{
    public class AccountServiceTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own fresh
        /// temporary folder and panel.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory().FullName;
        private readonly HttpListener _panel;
        private readonly Account _account;
        /// <summary>
        /// The service is a singleton shared by all tests, which is why the constructor resets
        /// CurrentAccount to this test's account every time.
        /// </summary>
        private AccountService Service => AccountService.Instance;

        public AccountServiceTests()
        {
            // The months matter: Bravo (March) is newest, Charlie (February) next, and the rest
            // January. These dates drive Bravo heading the home news and the SortVodBy 1 order.
            // Two_archive is expected in the timeshift list and One in the zero list.
            foreach (var (path, month) in new[] { ("live/News/One.ts", 1), ("live/News/Two_archive.ts", 1), ("movie/Action/Alpha.mp4", 1),
                         ("movie/Action/Bravo.mp4", 3), ("movie/Drama/Charlie.mkv", 2), ("series/Shows/Show/Ep1.mp4", 1), ("series/Shows/Show/Ep2.mp4", 1) })
            {
                var file = Path.Combine(_folder, path);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                // Each file's content is its own relative path, so the episode test can tell
                // exactly which file the panel served.
                File.WriteAllText(file, path);
                File.SetLastWriteTimeUtc(file, new DateTime(2026, month, 1));
            }
            // One channel with one programme from 20:00 to 21:00 UTC on 13 December, which is
            // checked after converting Start back to UTC.
            File.WriteAllText(Path.Combine(_folder, "epg.xml"),
                "<tv><channel id=\"One\"><display-name>One</display-name></channel>" +
                "<programme channel=\"One\" start=\"20261213200000 +0000\" stop=\"20261213210000 +0000\"><title>News</title></programme></tv>");

            // Port 0 makes the OS pick a free port; the listener is stopped again so the panel can
            // bind that port.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            _panel = XtreamPanel.Panel.Start(_folder, port, "user", "pass");
            _account = new Account { Server = $"http://127.0.0.1:{port}", UserName = "user", Password = "pass", PanelPredefined = true };
            Service.CurrentAccount = _account;
        }

        public void Dispose()
        {
            _panel.Stop();
            // The delete is recursive because the folder holds the whole live/movie/series tree.
            Directory.Delete(_folder, true);
        }

        [Fact]
        public async Task LoginIsCheckedByThePanel()
        {
            // Correct credentials leave Status "Active". A wrong password must make the same call
            // throw UnauthorizedAccessException.
            await Service.RefreshAccountInfoAsync(_account);
            Assert.Equal("Active", _account.Status);

            _account.Password = "wrong";
            await Assert.ThrowsAsync<UnauthorizedAccessException>(() => Service.RefreshAccountInfoAsync(_account));
        }

        [Fact]
        public async Task ReloadFillsListsEpgAndHomeNews()
        {
            var news = 0;
            var genres = 0;
            // Handlers are kept in variables so they can be removed after the loads, because
            // HomeNewsTask is also a shared singleton.
            EventHandler onNews = (s, e) => news++;
            EventHandler onGenre = (s, e) => genres++;
            HomeNewsTask.Instance.HomeNewsChanged += onNews;
            HomeNewsTask.Instance.HomeGenreChanged += onGenre;
            // A NoFilter category with id "0" makes the VOD load return movies from every
            // category, hence Alpha, Bravo and Charlie below.
            _account.CurrentVodCategory = new XtreamCategory { CategoryId = "0", NoFilter = true };

            await Service.LoadLiveCategoriesAsync();
            await Service.LoadVodCategoriesAsync();
            await Service.LoadSeriesCategoriesAsync();
            await Service.LoadLiveStreamsAsync();
            await Service.LoadVodStreamsAsync();
            await Service.LoadSeriesStreamsAsync();
            await Service.LoadLiveZeroAsync();
            await Service.LoadLiveTimeShiftAsync();
            await Service.LoadEpgAsync();
            HomeNewsTask.Instance.HomeNewsChanged -= onNews;
            HomeNewsTask.Instance.HomeGenreChanged -= onGenre;

            Assert.Equal(("News", "Shows"), (_account.LiveStreamCategories.Single().CategoryName, _account.SeriesStreamCategories.Single().CategoryName));
            Assert.Equal(new[] { "One" }, _account.LiveZeroPlaylistStreams.Select(s => s.Name));
            Assert.Equal(new[] { "Two_archive" }, _account.LiveTimeshiftPlaylistStreams.Select(s => s.Name));
            Assert.Equal(new[] { "Alpha", "Bravo", "Charlie" }, _account.VodStreamsSorted.Select(s => s.Name));
            Assert.Equal(new[] { "Show" }, _account.SeriesStreamsSorted.Select(s => s.Name));
            Assert.Equal("One", _account.EpgChannels.Single().DisplayName);
            var programme = _account.EpgProgrammes.Single();
            Assert.Equal(("One", "News", new DateTime(2026, 12, 13, 20, 0, 0)), (programme.ChannelId, programme.Title, programme.Start.ToUniversalTime()));

            // Across the whole load sequence each home event is expected exactly twice.
            Assert.Equal((2, 2), (news, genres));
            Assert.Equal("Bravo", HomeNewsTask.Instance.News.First().Name);
            Assert.Equal(new[] { "Action", "Drama" }, HomeNewsTask.Instance.Genres);
        }

        [Fact]
        public async Task VodIsFilteredByCategoryAndSorted()
        {
            await Service.LoadVodCategoriesAsync();
            _account.CurrentVodCategory = _account.VodStreamCategories.First(c => c.CategoryName == "Action");
            _account.IsSortVod = true;
            // With SortVodBy 1 the Action movies come out Bravo then Alpha; with 0, further down,
            // they come out Alpha then Bravo.
            _account.SortVodBy = 1;
            await Service.LoadVodStreamsAsync();
            Assert.Equal(new[] { "Bravo", "Alpha" }, _account.VodStreamsSorted.Select(s => s.Name));

            // The list is emptied before reloading so the next assertion reflects the load under
            // the new sort key.
            _account.VodStreams.Clear();
            _account.SortVodBy = 0;
            await Service.LoadVodStreamsAsync();
            Assert.Equal(new[] { "Alpha", "Bravo" }, _account.VodStreamsSorted.Select(s => s.Name));
        }

        [Fact]
        public async Task SeriesEpisodesAreServedAtTheirAddress()
        {
            await Service.LoadSeriesStreamsAsync();
            var episodes = await Service.LoadSeriesEpisodesAsync(_account.SeriesStreams.Single());
            Assert.Equal(new[] { "Ep1", "Ep2" }, episodes.Select(e => e.Name));

            var address = Service.GetStreamUrl(episodes[0]);
            Assert.EndsWith(".mp4", address);
            // Downloading the episode address must return the text written for Ep1, proving the
            // URL points at that exact file.
            Assert.Equal("series/Shows/Show/Ep1.mp4", await new HttpClient().GetStringAsync(address));
        }
    }
}
