using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using Xunit;

namespace XwUpdater.Tests {
    public class UpdaterTests {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "app")).FullName;
        private readonly string name = "xw" + Guid.NewGuid().ToString("N").Substring(0, 8);

        private Process Start(string fileName, string arguments = "") {
            return Process.Start(new ProcessStartInfo(fileName, arguments) { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardInput = true });
        }

        //Runs the updater on a native program, named like a Windows one, that waits on its stdin.
        private void Update() {
            File.Copy("/bin/cat", Path.Combine(folder, name + ".exe"));
            var program = Start(Path.Combine(folder, name + ".exe"));
            Assert.True(Start("mono", $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XwUpdater.exe")}\" {name}.exe update.zip .").WaitForExit(30000));
            Assert.True(program.WaitForExit(5000));
        }

        [Fact]
        public void UpdateReplacesFilesAndRestartsTheProgram() {
            File.WriteAllText(Path.Combine(folder, "a.txt"), "old");
            using (var archive = ZipFile.Open(Path.Combine(folder, "update.zip"), ZipArchiveMode.Create)) {
                foreach (var entry in new[] { "a.txt", "sub/b.txt", "../outside.txt" }) {
                    using (var writer = new StreamWriter(archive.CreateEntry(entry).Open())) writer.Write("new");
                }
            }
            Update();
            Assert.Equal("new", File.ReadAllText(Path.Combine(folder, "a.txt")));
            Assert.Equal("new", File.ReadAllText(Path.Combine(folder, "sub", "b.txt")));
            Assert.False(File.Exists(Path.Combine(folder, "..", "outside.txt")));
            Assert.False(File.Exists(Path.Combine(folder, "update.zip")));
            Assert.Single(Process.GetProcessesByName(name)).Kill();
        }

        [Fact]
        public void MissingArchiveClosesTheProgramAndChangesNothing() {
            Update();
            Assert.Empty(Process.GetProcessesByName(name));
            Assert.Equal(new[] { Path.Combine(folder, name + ".exe") }, Directory.GetFileSystemEntries(folder));
        }
    }
}
