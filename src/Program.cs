using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading;

namespace XwUpdater {
    internal class Program {
        private static void Main(string[] args) {
            var updating = new Updating();
            updating.Show();
            updating.Update();
            if (args.Length == 3) {
                var programName = args[0];
                var updateFileName = args[1];
                var where = args[2];
                Thread.Sleep(500);
                foreach (var process in Process.GetProcessesByName(programName.Replace(".exe", ""))) process.Kill();
                Thread.Sleep(500);
                if (!File.Exists(updateFileName)) return;
                using (ZipArchive archive = ZipFile.Open(updateFileName, ZipArchiveMode.Read)) {
                    foreach (var entry in archive.Entries) {
                        var path = Path.Combine(where, entry.FullName);
                        if (!IsInsideFolder(where, path)) continue;
                        //Directory:
                        if (entry.Name == "") {
                            Directory.CreateDirectory((Path.GetDirectoryName(path)));
                            continue;
                        }
                        //File:
                        var directory = where;
                        for (var f = 0; f < entry.FullName.Split('/').Length - 1; f++) {
                            var temp = entry.FullName.Split('/')[f];
                            directory = Path.Combine(directory, temp);
                            if (!Directory.Exists(directory)) Directory.CreateDirectory(directory);
                        }
                        entry.ExtractToFile(path, true);
                    }
                }
                using (var process = new Process()) {
                    process.StartInfo.FileName = programName;
                    process.StartInfo.Arguments = "";
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    process.Start();
                }
                File.Delete(updateFileName);
            }
        }

        private static bool IsInsideFolder(string folder, string path) {
            var root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString())) root += Path.DirectorySeparatorChar;
            var full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
