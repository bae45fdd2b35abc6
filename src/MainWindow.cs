/*
 * Hosts the single window: a frame without navigation chrome that starts on the accounts page. It
 * also gives static access to the window, a timestamped log file and JSON settings in a per-user
 * application data folder. Settings are loaded on first use and written back when the window
 * closes.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace belreren
{
    public class MainWindow : Window
    {
        /// <summary>
        /// Set by the constructor; pages reach the frame and the window state through it.
        /// </summary>
        public static MainWindow Instance { get; private set; }

        public readonly Frame MainFrame = new Frame { NavigationUIVisibility = NavigationUIVisibility.Hidden };

        public MainWindow()
        {
            Instance = this;
            Title = "Torvizo Player";
            Width = 1100;
            Height = 650;
            Content = MainFrame;
            // Settings are saved on every close.
            Closing += (s, e) => ConfigMng.Instance.Save();
            MainFrame.Navigate(new Pages.AccountsPage());
        }

        /// <summary>
        /// CreateDirectory makes the folder if it is missing and otherwise returns it, so the log
        /// and settings writes can rely on it existing.
        /// </summary>
        private static readonly string DataFolder = Directory.CreateDirectory(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "torvizo player")).FullName;

        public static class Log
        {
            /// <summary>
            /// Each call appends one line, prefixed with the local date and time.
            /// </summary>
            public static void Write(string text) =>
                File.AppendAllText(Path.Combine(DataFolder, "log.txt"), $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {text}{Environment.NewLine}");
        }

        /// <summary>The settings, kept as JSON beside the log.</summary>
        public class ConfigMng
        {
            private static readonly string FilePath = Path.Combine(DataFolder, "settings.json");

            /// <summary>
            /// Read once, on first access; with no file, the property defaults apply.
            /// </summary>
            public static ConfigMng Instance { get; } = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<ConfigMng>(File.ReadAllText(FilePath))
                : new ConfigMng();

            public bool IsDigitalClock { get; set; }
            public double PlaylistWidth { get; set; } = 350;
            public string RecordingLocation { get; set; }
            public ObservableCollection<XtreamStream> Favorites { get; set; } = new ObservableCollection<XtreamStream>();

            public void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(this));
        }
    }
}
