/*
 * After a VOD or series load, rebuilds the 20 most recently added films and series and then the
 * genre list, and raises a change event after each one so listeners can read the new list. Series
 * sort by their last_modified value, which the loader stores in Added.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace belreren.SimpleHomeTasks
{
    /// <summary>After VOD or series load: the newest titles and the genres.</summary>
    public class HomeNewsTask
    {
        public static HomeNewsTask Instance { get; } = new HomeNewsTask();

        public event EventHandler HomeNewsChanged;
        public event EventHandler HomeGenreChanged;

        public List<XtreamStream> News { get; private set; }
        public List<string> Genres { get; private set; }

        public void Update(Account account)
        {
            News = account.VodStreams.Concat(account.SeriesStreams).OrderByDescending(s => s.Added).Take(20).ToList();
            HomeNewsChanged?.Invoke(this, EventArgs.Empty);
            // GenreManager reads the VOD category names of AccountService's current account, not
            // the account passed to Update.
            Genres = GenreManager.Instance.GetGenres();
            HomeGenreChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace belreren
{
    public class GenreManager
    {
        public static GenreManager Instance { get; } = new GenreManager();

        public List<string> GetGenres() =>
            AccountService.Instance.CurrentAccount.VodStreamCategories.Select(c => c.CategoryName).ToList();
    }
}
