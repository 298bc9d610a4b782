/*
 * Welcome page that makes sure a VPN client is installed before moving on to login. If the
 * constructor finds it already installed it hides the download controls and enables Next;
 * otherwise the user downloads the installer, which is run and then deleted, and Next enables on
 * success. Navigation goes through the static parent field that Welcome sets.
 */
using shortcut._Models;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace shortcut._Windows.Welcome_pages
{
    /// <summary>
    /// Interaction logic for Page3.xaml
    /// </summary>
    public partial class Page3 : UserControl
    {
        /// <summary>
        /// Static because the page is created without arguments; Welcome must assign it before Next
        /// is clicked.
        /// </summary>
        public static MainWindow parent;

        public Page3()
        {
            InitializeComponent();

            txtBlockheader.Text = HeaderText;
            txtBlockcontent.Text = ContentText;

            // A non-null result from the installed-software check means the client is present.
            if (DriveHandler.IsSoftwareInstalled("Cisco AnyConnect") != null)
            {
                txtBlockcontent.Text = "The VPN software is already installed on your computer.";
                ProgressDownload.Visibility = Visibility.Hidden;
                ButtonDownload.Visibility = Visibility.Hidden;
                TextBlockDownload.Visibility = Visibility.Hidden;

                ButtonNext.IsEnabled = true;
            }
        }

        public string HeaderText => "Need to download additional software.";
        public string ContentText => "Before you can use this program outside the school. We have to download and install VPN software on your computer. \n\nVPN stand for Virtual Private Network and is a program which alow us to make a secure connection to the school.";

        private void ButtonDownload_Click(object sender, RoutedEventArgs e)
        {
            TextBlockDownload.Visibility = Visibility.Hidden;
            ProgressDownload.Visibility = Visibility.Visible;
            ButtonDownload.Content = "downloading..";
            ButtonDownload.IsEnabled = false;
            StartDownload();
        }

        /// <summary>
        /// On failure the download prompt and button are restored so the user can retry.
        /// </summary>
        async private void StartDownload()
        {
            if (await DownloadProgram())
            {
                ButtonNext.IsEnabled = true;
                ButtonDownload.Content = "Done";
                ProgressDownload.Visibility = Visibility.Hidden;
            }
            else
            {
                TextBlockDownload.Visibility = Visibility.Visible;
                ProgressDownload.Visibility = Visibility.Hidden;
                ButtonDownload.Content = "Download";
                ButtonDownload.IsEnabled = true;
            }
        }

        async private Task<bool> DownloadProgram()
        {
            APIHandler apiHandler = new APIHandler();

            try
            {
                string programPath = await apiHandler.DownloadAsync("anyconnect.exe");

                if (programPath != null)
                {
                    ButtonDownload.Content = "Installing...";
                    // The switches ask the installer to run without prompts and skip a restart;
                    // the file is deleted only after the process has been awaited.
                    await DriveHandler.RunProcessAsync(programPath, "/passive /norestart");
                    System.IO.File.Delete(programPath);
                    return true;
                }
                
                return false;
            }
            catch(Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }

        private void ButtonNext_Click(object sender, RoutedEventArgs e)
        {
            parent.ChangePage("login", new object());
        }
    }
}
