using System;
using System.Configuration;
using System.IO;
using Xunit;

namespace tests
{
    /// <summary>
    /// Points the per-user config folder at a temporary folder and starts the stand-in server at the
    /// "api" address, once for all tests.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public readonly string home = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly api.Server server;

        public ServerFixture()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            server = new api.Server(ConfigurationManager.AppSettings["api"]);
        }

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(home, true);
        }
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
