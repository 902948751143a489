using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    public class ShortcutTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own home folder and no
        /// files are shared.
        /// </summary>
        private readonly string _Home = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public ShortcutTests()
        {
            // Created up front so that the empty-Desktop check of Uninstall has a folder to list.
            Directory.CreateDirectory(Path.Combine(_Home, "Desktop"));
        }

        private string Shortcut
        {
            get { return (Path.Combine(_Home, "Desktop", "Vbuster.lnk")); }
        }

        // Starts the program under mono in a folder of the temporary home, as a user would.
        private string Run(string program, string folder)
        {
            string workDir = Directory.CreateDirectory(Path.Combine(_Home, folder)).FullName;
            ProcessStartInfo start = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program + ".exe"));
            // EnvironmentVariables may only be set when UseShellExecute is false.
            start.UseShellExecute = false;
            start.WorkingDirectory = workDir;
            start.EnvironmentVariables["HOME"] = _Home;
            // Lets Mono map the Windows backslash paths and case-insensitive names onto the Unix
            // file system.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(start))
            {
                process.WaitForExit();
                // A nonzero exit, such as from an unhandled exception, fails the test.
                Assert.Equal(0, process.ExitCode);
            }
            return (workDir);
        }

        private void AssertShortcutNames(string folder)
        {
            // Expected paths use backslashes as on Windows and start at the folder the program ran
            // in.
            Assert.Equal(new[] { $"TargetPath={folder}\\Interface.exe", "Description=Vbuster interface", $"IconLocation={folder}\\vb.ico", $"WorkingDirectory={folder}" }, File.ReadAllLines(Shortcut));
        }

        [Fact]
        public void Desktopicon_WritesShortcutToInterfaceInCurrentFolder()
        {
            AssertShortcutNames(Run("Desktopicon", "F"));
        }

        [Fact]
        public void Desktopicon_ReplacesExistingShortcut()
        {
            Run("Desktopicon", "F");
            // The second run from G must overwrite the file, so every line has to name G.
            AssertShortcutNames(Run("Desktopicon", "G"));
        }

        [Fact]
        public void Uninstall_RemovesShortcut()
        {
            Run("Desktopicon", "F");
            Run("Uninstall", "F");
            Assert.False(File.Exists(Shortcut));
        }

        [Fact]
        public void Uninstall_WithoutShortcutDoesNothing()
        {
            Run("Uninstall", "F");
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(_Home, "Desktop")));
        }
    }
}
