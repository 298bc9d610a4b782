using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace shortcut
{
    class DriveHandler
    {
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// The display name of the first installed program whose name holds the given name, looked
        /// up in the Uninstall keys of the machine and the user, 64- and 32-bit; null when absent.
        /// </summary>
        public static string IsSoftwareInstalled(string name)
        {
            foreach (RegistryHive hive in new[] { RegistryHive.LocalMachine, RegistryHive.CurrentUser })
            {
                foreach (RegistryView view in new[] { RegistryView.Registry64, RegistryView.Registry32 })
                {
                    using (RegistryKey uninstall = RegistryKey.OpenBaseKey(hive, view).OpenSubKey(UninstallKey))
                    {
                        if (uninstall == null)
                            continue;

                        foreach (string subKey in uninstall.GetSubKeyNames())
                        {
                            using (RegistryKey program = uninstall.OpenSubKey(subKey))
                            {
                                string displayName = program?.GetValue("DisplayName") as string;
                                if (displayName != null && displayName.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)
                                    return displayName;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Runs the program and completes with its exit code once it has exited.
        /// </summary>
        public static Task<int> RunProcessAsync(string file, string args)
        {
            var result = new TaskCompletionSource<int>();
            var process = new Process
            {
                StartInfo = new ProcessStartInfo(file, args),
                EnableRaisingEvents = true
            };
            process.Exited += (sender, e) =>
            {
                result.SetResult(process.ExitCode);
                process.Dispose();
            };
            process.Start();
            return result.Task;
        }
    }
}
