/*
 * Login page. It reads the server, user, password and an EPG option, then asks AccountService to
 * fetch the account. On success it makes that account current and navigates to the player page; on
 * failure it shows and logs the error.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using belreren.Pages.VideoPlayer;

namespace belreren.Pages
{
    public class AccountsPage : Page
    {
        private readonly TextBox _server = new TextBox(), _user = new TextBox();
        private readonly PasswordBox _password = new PasswordBox();
        private readonly CheckBox _panelEpg = new CheckBox { Content = "EPG from panel" };
        private readonly TextBlock _error = new TextBlock();

        public AccountsPage()
        {
            var login = new Button { Content = "Log in" };
            login.Click += Login_Click;
            var panel = new StackPanel { Width = 320, VerticalAlignment = VerticalAlignment.Center };
            foreach (var child in new UIElement[]
                     {
                         new TextBlock { Text = "Server address (http://host:port)" }, _server,
                         new TextBlock { Text = "User" }, _user,
                         new TextBlock { Text = "Password" }, _password,
                         _panelEpg, login, _error
                     })
                panel.Children.Add(child);
            Content = panel;
        }

        private async void Login_Click(object sender, RoutedEventArgs e)
        {
            // Server and user are trimmed; the password is taken exactly as typed.
            var account = new Account
            {
                Server = _server.Text.Trim(),
                UserName = _user.Text.Trim(),
                Password = _password.Password,
                PanelPredefined = _panelEpg.IsChecked == true
            };
            try
            {
                // On an exception the account is not kept and the page stays open.
                await AccountService.Instance.RefreshAccountInfoAsync(account);
            }
            catch (Exception ex)
            {
                _error.Text = ex.Message;
                MainWindow.Log.Write($"Login failed: {ex.Message}");
                return;
            }
            // Set before navigating, since LocalPlayer's constructor reads
            // CurrentAccount.UserName.
            AccountService.Instance.CurrentAccount = account;
            // NavigationService is the frame hosting this page, so going back from the player
            // returns here.
            NavigationService.Navigate(new LocalPlayer());
        }
    }
}
