/*
 * Property bag of configuration strings such as domain, school, location and print server, plus
 * error text and two flags.
 */
namespace shortcut._Models
{
    class Settings
    {
        public string domain { get; set; }
        public string school { get; set; }
        public string location { get; set; }
        public string printServer { get; set; }
        public string userType { get; set; }
        public string error { get; set; }
        
        public bool beta { get; set; }
        public bool sendDebugToServer { get; set; }
    }
}
