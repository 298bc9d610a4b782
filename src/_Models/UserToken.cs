/*
 * Login result: a non-null error means failure, otherwise username is compared with the typed
 * name.
 */
namespace shortcut._Models
{
    public class UserToken
    {
        public string username { get; set; }
        public string password { get; set; }
        public string domain { get; set; }
        public string extensionAttribute1 { get; set; }
        public string error { get; set; }
    }
}
