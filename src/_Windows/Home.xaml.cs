/*
 * Home page that shows the username from the token it is constructed with.
 */
using shortcut._Models;
using System.Windows.Controls;

namespace shortcut._Windows
{
    /// <summary>
    /// Interaction logic for Home.xaml
    /// </summary>
    public partial class Home : UserControl
    {
        public Home(UserToken token)
        {
            InitializeComponent();
            txtUsername.Text = token.username;
        }
    }
}
