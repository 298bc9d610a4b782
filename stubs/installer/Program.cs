// Stand-in for the installers the school's server hands out (the VPN software, the update):
// installs nothing and exits 0, as a successful installer does.
namespace installer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
