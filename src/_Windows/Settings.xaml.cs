/*
 * Settings page that returns to the page it was opened from when Back is clicked.
 */
using System.Windows;
using System.Windows.Controls;

namespace shortcut._Windows
{
    /// <summary>
    /// Interaction logic for Settings.xaml
    /// </summary>
    public partial class Settings : UserControl
    {
        MainWindow parent;
        private string origin;
        public Settings(string _origin, MainWindow _parent)
        {
            InitializeComponent();
            this.parent = _parent;
            this.origin = _origin;
        }
        private void ButtonBack_Click(object sender, RoutedEventArgs e)
        {
            // Only the last dot-separated part of origin is used, lowercased, e.g. "a.b.Home"
            // gives "home".
            string[] part = this.origin.Split('.');

            if (part.Length != 0)
            {
                parent.ChangePage(part[part.Length-1].ToLower(), false);
            } else
            {
                parent.ChangePage(this.origin.ToLower(), false);
            }
        }
    }
}
