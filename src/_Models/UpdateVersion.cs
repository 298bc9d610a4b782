/*
 * Describes an available release; Update shows the four numbers as Major.Minor.Build.Revision,
 * shows Changelog, then downloads and runs DownloadUrl.
 */
namespace shortcut._Models
{
    public class UpdateVersion
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Changelog { get; set; }
        public string DownloadUrl { get; set; }
        public bool NeedToUpdate { get; set; }
        public int Major { get; set; }
        public int Minor { get; set; }
        public int Build { get; set; }
        public int Revision { get; set; }
    }
}
