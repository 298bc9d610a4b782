using shortcut;
using shortcut._Models;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace tests
{
    [Collection("server")]
    public class UpdateTests
    {
        [Fact]
        public async Task An_old_version_is_offered_the_update_which_downloads_and_runs()
        {
            UpdateVersion version = await new APIHandler().GetUpdateAsync("/update?version=0.9.0.0");
            Assert.True(version.NeedToUpdate);

            // DownloadUrl comes back as a full address. DownloadAsync keeps only its file name
            // when saving.
            string programPath = await new APIHandler().DownloadAsync(version.DownloadUrl);
            Assert.Equal("shortcut-setup.exe", Path.GetFileName(programPath));
            Assert.Equal(0, await DriveHandler.RunProcessAsync(programPath, ""));
            File.Delete(programPath);
        }

        [Fact]
        public async Task The_newest_version_needs_no_update()
        {
            UpdateVersion version = await new APIHandler().GetUpdateAsync("/update?version=1.0.0.0");

            Assert.False(version.NeedToUpdate);
        }

        [Fact]
        public async Task RunProcessAsync_completes_when_the_program_has_exited_with_its_code()
        {
            // Runs /bin/sh, so this test needs a Unix shell. The one-second sleep keeps the task
            // pending at the first check, and exit 3 is the code the task then yields.
            Task<int> run = DriveHandler.RunProcessAsync("/bin/sh", "-c \"sleep 1; exit 3\"");

            Assert.False(run.IsCompleted);
            Assert.Equal(3, await run);
        }
    }
}
