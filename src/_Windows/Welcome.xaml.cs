/*
 * Hosts the welcome pages and passes the main window to Page3's static field, which Page3 uses to
 * navigate.
 */
using System.Windows.Controls;

namespace shortcut._Windows
{
    /// <summary>
    /// Interaction logic for Welcome.xaml
    /// </summary>
    public partial class Welcome : UserControl
    {
        MainWindow parent;
        public Welcome(MainWindow _parent)
        {
            InitializeComponent();
            Welcome_pages.Page3.parent = _parent;
        }
    }
}
