using System;
using System.IO;

namespace RenreVik.Tests
{
    /// <summary>
    /// A temporary install folder laid out as the build lays out bin\: the stand-ins of stubs\system
    /// and the empty folders that the launcher writes to. It is the current directory while it lives,
    /// as the launcher takes its install root from there.
    /// </summary>
    class InstallFolder : IDisposable
    {
        public static readonly String ProjectPath =
            Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));

        private String previousPath;

        public String Root { get; private set; }

        public InstallFolder()
        {
            Root = Path.Combine(Path.GetTempPath(), "renrevik-" + Guid.NewGuid().ToString("N"));
            copyFolder(Path.Combine(ProjectPath, "stubs", "system"), Path.Combine(Root, "system"));
            Directory.CreateDirectory(Path.Combine(Root, "system", "server", "work"));
            Directory.CreateDirectory(Path.Combine(Root, "system", "server", "logs"));
            Directory.CreateDirectory(Path.Combine(Root, "dorvevik", "ext", "db"));
            Directory.CreateDirectory(Path.Combine(Root, "dorvevik", "logs"));
            previousPath = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Root;
        }

        public String this[String relativePath]
        {
            get { return Path.Combine(Root, relativePath); }
        }

        private static void copyFolder(String from, String to)
        {
            Directory.CreateDirectory(to);
            foreach (String file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            foreach (String folder in Directory.GetDirectories(from))
            {
                copyFolder(folder, Path.Combine(to, Path.GetFileName(folder)));
            }
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previousPath;
            Directory.Delete(Root, true);
        }
    }
}
