/*
 * Pairs an integer result with the main window it belongs to.
 */
namespace shortcut._Models
{
    class ReturnObject
    {
        public int result { get; set; }
        public MainWindow parent { get; set; }
    }
}
