/*
 * Login page shown inside MainWindow: it shows the school logo saved for the configured domain,
 * opens a web page built from the external domain, and submits the credentials through
 * LoginHandler. A successful login hands the returned UserToken to MainWindow as the "home" page;
 * failures show text in TextBlockError and re-enable the form. While a login is running the button
 * stays disabled, which also blocks the Enter key path.
 */
using shortcut._Handlers;
using shortcut._Models;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace shortcut._Windows
{
    /// <summary>
    /// Interaction logic for Login.xaml
    /// </summary>
    public partial class Login : UserControl
    {
        /// <summary>
        /// Window that owns page navigation; set once in the constructor.
        /// </summary>
        MainWindow parent;
        private readonly ConfigHandler cHandler = new ConfigHandler();
        public Login(MainWindow _parent)
        {
            InitializeComponent();

            DataContext = new _ViewModels.Login();
            parent = _parent;

            LoadImage();
        }

        /// <summary>
        /// Started from the constructor without being awaited; a missing directory or file leaves
        /// the default image in place. The file name is the "domain" setting plus .png, and Page2
        /// sets that setting to the school's shortName.
        /// </summary>
        async private void LoadImage()
        {
            if (Directory.Exists(ConfigHandler.ConfigPath()))
            {
                string path = ConfigHandler.ConfigPath();
                var domain = await cHandler.GetConfigSettingAsync("domain");
                path = Path.Combine(path, $"{domain}.png");

                if (File.Exists(path))
                {
                    imgLogo.Source = new BitmapImage(new Uri(path));
                }
            }
        }

        private void txtForgot_Click(object sender, RoutedEventArgs e)
        {
            OpenLink();
        }

        /// <summary>
        /// An empty or missing externaldomain shows an error instead of opening anything; otherwise
        /// a URL built from it is started through the shell.
        /// </summary>
        async private void OpenLink()
        {
            var domain = await cHandler.GetConfigSettingAsync("externaldomain");

            if (string.IsNullOrEmpty(domain))
            {
                TextBlockError.Text = "Config file error";
                TextBlockError.Visibility = Visibility.Visible;
                return;
            }

            System.Diagnostics.Process.Start($"https://selvbetjening.{domain}.dk");
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            TryLogin();
        }

        async private void TryLogin()
        {
            try
            {
                progressLogin.Visibility = Visibility.Visible;
                // Disabling the button also stops OnKeyDownHandler, so Enter can't start a second
                // login while this one is awaited.
                btnLogin.IsEnabled = false;

                LoginHandler loginHandler = new LoginHandler();

                string username = TextBoxUsername.Text;
                UserToken result = await loginHandler.Login(username, TextBoxPassword.SecurePassword, TButtonRememberMe.IsChecked.Value);

                // LoginHandler accepts a login only when the server reports the same username.
                if (result.error == null && result.username == username)
                {
                    // On success the button is left disabled because the page is replaced.
                    parent.ChangePage("home", result);
                }
                else
                {
                    TextBlockError.Text = result.error;
                    TextBlockError.Visibility = Visibility.Visible;

                    progressLogin.Visibility = Visibility.Hidden;
                    btnLogin.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                TextBlockError.Text = ex.Message;
                TextBlockError.Visibility = Visibility.Visible;

                progressLogin.Visibility = Visibility.Hidden;
                btnLogin.IsEnabled = true;
            }
        }

        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return && btnLogin.IsEnabled)
            {
                TryLogin();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            TextBoxUsername.Focus();
        }
    }
}
