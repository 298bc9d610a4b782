/*
 * Pairs a network path string with a drive letter string.
 */
namespace shortcut._Models
{
    public class NetworkObject
    {
        public string path { get; set; }

        public string driveletter { get; set; }
    }
}
