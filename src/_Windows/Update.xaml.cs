/*
 * Update prompt built from an UpdateVersion: it shows the version and changelog, and either skips
 * to the login page or downloads the release, runs it and deletes the downloaded file.
 */
using shortcut._Models;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace shortcut._Windows
{
    /// <summary>
    /// Interaction logic for Update.xaml
    /// </summary>
    public partial class Update : UserControl
    {
        UpdateVersion version;
        MainWindow parent;
        public Update(UpdateVersion _version, MainWindow _parent)
        {
            InitializeComponent();
            this.version = _version;
            this.parent = _parent;
            txtHeader.Text = "It's time to update";
            txtVersion.Text = $"Version: {version.Major}.{version.Minor}.{version.Build}.{version.Revision}";
            txtChangelogHeader.Text = "Changes in this update.";
            txtChangelog.Text = $"{version.Changelog}";
        }
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            StartDownload();
        }

        private void btnSkip_Click(object sender, RoutedEventArgs e)
        {
            parent.ChangePage("login", null);
        }

        async private void StartDownload()
        {
            await DownloadProgram();
        }

        /// <summary>
        /// Returns true only when a file path came back and the process was awaited; a null path
        /// returns false, and any exception is shown in a message box and also gives false.
        /// StartDownload does not use the result.
        /// </summary>
        async private Task<bool> DownloadProgram()
        {
            APIHandler apiHandler = new APIHandler();

            try
            {
                string programPath = await apiHandler.DownloadAsync(version.DownloadUrl);

                if (programPath != null)
                {
                    await DriveHandler.RunProcessAsync(programPath, "");
                    System.IO.File.Delete(programPath);
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }
    }
}
