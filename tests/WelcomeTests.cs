using shortcut;
using shortcut._Handlers;
using shortcut._Models;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace tests
{
    [Collection("server")]
    public class WelcomeTests
    {
        [Fact]
        public async Task Page2_next_stores_the_school_and_its_logo()
        {
            var api = new APIHandler();
            var cHandler = new ConfigHandler();
            List<School> schools = await api.GetSchoolsAsync("/schools");
            School school = schools.Find(x => x.name == "Nordby Technical College");
            Assert.Equal(new[] { "Harbour Street 1", "School Road 12" }, school.addresses);

            string address = school.addresses[1];
            string printserver = await api.GetPrintServerAsync($"/printserver?school={school.shortName}&address={address}");
            // The relative name is resolved against the "api" address, and the file is saved under
            // its own name in the config folder.
            Task<string> logo = api.DownloadAsync($"{school.shortName}.png");
            // Five writes run at once alongside the download. ConfigHandler's single-slot
            // semaphore makes each read-modify-write finish before the next starts, so every key
            // survives for the asserts below.
            await Task.WhenAll(
                cHandler.SetConfigSettingAsync("school", school.name),
                cHandler.SetConfigSettingAsync("location", address),
                cHandler.SetConfigSettingAsync("domain", school.shortName),
                cHandler.SetConfigSettingAsync("externaldomain", school.externaldomain),
                cHandler.SetConfigSettingAsync("printserver", printserver),
                logo);

            Assert.Equal("print-school.ntc.local", printserver);
            Assert.Equal(school.name, await cHandler.GetConfigSettingAsync("school"));
            Assert.Equal(address, await cHandler.GetConfigSettingAsync("location"));
            Assert.Equal("ntc", await cHandler.GetConfigSettingAsync("domain"));
            Assert.Equal("nordby-tc", await cHandler.GetConfigSettingAsync("externaldomain"));
            Assert.Equal(printserver, await cHandler.GetConfigSettingAsync("printserver"));
            // Login.LoadImage looks for the logo as <domain>.png in the config folder.
            Assert.Equal(Path.Combine(ConfigHandler.ConfigPath(), "ntc.png"), await logo);
            Assert.True(File.Exists(Path.Combine(ConfigHandler.ConfigPath(), "ntc.png")));
        }

        [Fact]
        public async Task Page3_downloads_and_runs_the_vpn_installer()
        {
            string programPath = await new APIHandler().DownloadAsync("anyconnect.exe");

            // The arguments are passed to the downloaded installer, which must exit with 0 for the
            // test to pass.
            Assert.Equal(0, await DriveHandler.RunProcessAsync(programPath, "/passive /norestart"));
            File.Delete(programPath);
        }

        [Fact]
        public async Task A_missing_key_or_file_gives_null()
        {
            Assert.Null(await new ConfigHandler().GetConfigSettingAsync("no such key"));
            // A 404 from the server gives null here rather than an exception.
            Assert.Null(await new APIHandler().DownloadAsync("nosuchschool.png"));
        }

        [Fact]
        public async Task An_unknown_address_has_no_print_server()
        {
            // GetStringAsync throws HttpRequestException on the server's 404, and
            // GetPrintServerAsync rethrows it.
            await Assert.ThrowsAsync<System.Net.Http.HttpRequestException>(
                () => new APIHandler().GetPrintServerAsync("/printserver?school=sg&address=Harbour Street 1"));
        }
    }
}
