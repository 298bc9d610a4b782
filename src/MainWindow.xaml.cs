/*
 * Picks and shows the program's first page, then swaps pages in the main window's page area by
 * name. At startup a missing "school" setting opens the welcome page. Otherwise the server is
 * asked whether this version needs an update, and if so the update page opens. Failing that, a
 * cached credential that yields a token opens the home page, and anything else opens the login
 * page. Each page shown is kept per name, so a bool argument to ChangePage can bring that page
 * back as it was.
 */
using shortcut._Handlers;
using shortcut._Models;
using shortcut._Windows;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Settings = shortcut._Windows.Settings;

namespace shortcut
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The last page shown under each name, so Back from Settings reopens it as it was.
        /// </summary>
        private readonly Dictionary<string, UserControl> pages = new Dictionary<string, UserControl>();

        public MainWindow()
        {
            InitializeComponent();
            // Start is async void, so the constructor returns before any page is chosen. PageArea
            // stays empty until the checks finish.
            Start();
        }

        async private void Start()
        {
            try
            {
                // ConfigHandler gives null when the key or the file is absent, which is read here
                // as the welcome setup not being done.
                if (await new ConfigHandler().GetConfigSettingAsync("school") == null)
                {
                    ChangePage("welcome", null);
                    return;
                }

                // The running assembly's four-part version goes into the query, as in
                // version=1.0.0.0. A null answer counts as no update.
                UpdateVersion version = await new APIHandler().GetUpdateAsync($"/update?version={Assembly.GetExecutingAssembly().GetName().Version}");
                if (version != null && version.NeedToUpdate)
                {
                    ChangePage("update", version);
                    return;
                }

                UserToken token = await new LoginHandler().CheckCachedCredential();
                if (token != null)
                {
                    ChangePage("home", token);
                } else
                {
                    ChangePage("login", null);
                }
            }
            catch (Exception ex)
            {
                // An exception from any step, including a failed server request, only shows its
                // message. The page area keeps whatever it held.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Shows a page by name. An o of false (Back from Settings) reopens the page last shown
        /// under that name.
        /// </summary>
        public void ChangePage(string page, object o)
        {
            UserControl next;
            // Any bool reuses the cached page, not only false. With no cached page, the switch
            // below builds a new one.
            if (o is bool && pages.ContainsKey(page))
            {
                next = pages[page];
            } else
            {
                switch (page)
                {
                    case "welcome": next = new Welcome(this); break;
                    case "login": next = new Login(this); break;
                    case "home": next = new Home((UserToken)o); break;
                    case "update": next = new Update((UpdateVersion)o, this); break;
                    case "settings": next = new Settings((string)o, this); break;
                    default: throw new ArgumentException($"Unknown page: {page}");
                }
            }
            // Every page shown, whether new or reused, replaces the cache entry, so each name
            // holds only its latest instance.
            pages[page] = next;
            PageArea.Content = next;
        }

        private void ButtonSettings_Click(object sender, RoutedEventArgs e)
        {
            // Settings is given the full type name of the page it covers, such as
            // "shortcut._Windows.Home". Nothing happens while no page is shown or Settings is
            // already open.
            if (PageArea.Content != null && !(PageArea.Content is Settings))
            {
                ChangePage("settings", PageArea.Content.GetType().ToString());
            }
        }
    }
}
