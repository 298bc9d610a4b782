/*
 * Welcome page where the user picks a school and then one of its addresses, after which the choice
 * is stored in the config. The school list is fetched from the API in the constructor and its
 * names fill the first combo box; selecting a name looks the School up in the fetched list and
 * fills the address box. Next is enabled only while an address is selected, and clicking it
 * fetches the print server for that school and address and saves the settings and the logo
 * concurrently.
 */
using shortcut._Handlers;
using shortcut._Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace shortcut._Windows.Welcome_pages
{
    /// <summary>
    /// Interaction logic for Page2.xaml
    /// </summary>
    public partial class Page2 : UserControl
    {
        public Page2()
        {
            InitializeComponent();
            txtBlockheader.Text = HeaderText;
            
            try
            {
                // GetSchools is async void and handles its own failures with a message box, so the
                // constructor returns before the list arrives.
                GetSchools();
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        public string HeaderText => "First you have to choose your school.";

        private void ComboBoxPickSchool_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                ComboBoxPickAddress.Visibility = Visibility.Visible;

                // Lookup is by display name, so with duplicate names the first matching school
                // wins.
                school = schools.Find(x => x.name == e.AddedItems[0].ToString());

                if (school != null)
                {
                    if (school.addresses.Length != 0)
                    {
                        ComboBoxPickAddress.Items.Clear();

                        // An empty property name sorts the strings themselves, ascending.
                        SortDescription sortDescription = new SortDescription("", ListSortDirection.Ascending);

                        foreach (string value in school.addresses)
                        {
                            ComboBoxPickAddress.Items.Add(value);
                        }

                        ComboBoxPickAddress.Items.SortDescriptions.Add(sortDescription);
                    }
                }
            } else
            {
                ComboBoxPickAddress.Visibility = Visibility.Hidden;
            }
        }
        private void ComboBoxPickAddress_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                ButtonNext.IsEnabled = true;
            } else
            {
                ButtonNext.IsEnabled = false;
            }
        }

        private List<School> schools;

        async private void GetSchools()
        {
            APIHandler apiHandler = new APIHandler();

            try
            {
                schools = await apiHandler.GetSchoolsAsync("/schools");

                // A null or empty list is turned into an exception so the same catch shows one
                // message.
                if (schools != null && schools.Count > 0)
                {
                    SortDescription sortDescription = new SortDescription("", ListSortDirection.Ascending);

                    foreach(School school in schools)
                    {
                        ComboBoxPickSchool.Items.Add(school.name);
                    }

                    ComboBoxPickSchool.Items.SortDescriptions.Add(sortDescription);
                } else
                {
                    throw new Exception("Couldn't get the list of schools.");
                }
            }
            catch(Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        School school;

        private void ButtonNext_Click(object sender, RoutedEventArgs e)
        {
            writeConfig();
        }

        /// <summary>
        /// Expects school to be set and an address selected; Next only enables after an address is
        /// chosen. The print server lookup is awaited first because its result is one of the values
        /// written; the logo download and the five config writes then start at once and are awaited
        /// together. A failure in any of them is shown in a message box.
        /// </summary>
        async private void writeConfig()
        {
            try
            {
                ButtonNext.IsEnabled = false;
                var cHandler = new ConfigHandler();
                var api = new APIHandler();
                var printserver = await api.GetPrintServerAsync($"/printserver?school={school.shortName}&address={ComboBoxPickAddress.SelectedValue.ToString()}");
                Task<string> downloadLogo = api.DownloadAsync($"{school.shortName}.png");
                Task<bool> saveSchool = cHandler.SetConfigSettingAsync("school", school.name);
                Task<bool> saveLocation = cHandler.SetConfigSettingAsync("location", ComboBoxPickAddress.SelectedValue.ToString());
                Task<bool> saveDomain = cHandler.SetConfigSettingAsync("domain", school.shortName);
                Task<bool> saveExternalDomain = cHandler.SetConfigSettingAsync("externaldomain", school.externaldomain);
                Task<bool> savePrintServer = cHandler.SetConfigSettingAsync("printserver", printserver);

                StatusProgress.Visibility = Visibility.Visible;
                StatusTextBlock.Visibility = Visibility.Visible;

                await Task.WhenAll(saveSchool, saveLocation, saveDomain, downloadLogo, saveExternalDomain, savePrintServer);
            }
            catch(Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
    }
}
