/*
 * First welcome page, showing a fixed header and introduction text.
 */
using System.Windows.Controls;

namespace shortcut._Windows.Welcome_pages
{
    /// <summary>
    /// Interaction logic for Page1.xaml
    /// </summary>
    public partial class Page1 : UserControl
    {
        public Page1()
        {
            InitializeComponent();
            txtBlockheader.Text = headerText;
            txtBlockcontent.Text = contentText;
        }

        /// <summary>
        /// Both properties always return the same text and ignore assignments, so the text blocks
        /// set in the constructor can't be changed through them.
        /// </summary>
        public string headerText
        {
            get { return "First day in school?"; }
            set { }
        }

        public string contentText
        {
            get { return "Do you know what LMS, tube, Selvbetjening mean? \n\nDon't worry, with Shortcut we will give you an overview of your institutions different systems. \n\nOn the next few pages we will configure the program.\n\nIf you are ready to jump into it, press the button."; }
            set { }
        }
    }
}
