/*
 * Checks what the launcher's form does when it opens in a fresh install folder: the state of its
 * controls and first message, the database scripts it writes under dorvevik/ext/db, the work and
 * log folders it empties, and its refusal to run beside another instance. Each test builds an
 * InstallFolder first, which makes the temporary folder the current directory, and only then opens
 * the form. The nested using blocks dispose the form before the folder, so the directory is
 * restored and deleted only after the form has closed. Tests run one at a time, which this shared
 * current directory needs.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace RenreVik.Tests
{
    public class OpeningTests
    {
        [Fact]
        public void WindowOpensReadyToStart()
        {
            using (new InstallFolder())
            using (MainForm form = Launcher.open())
            {
                // Launcher.open has shown the form and pumped its messages once, so Load has run
                // and these reads see what it set.
                Assert.True(form.Visible);
                Assert.NotNull(form.BackgroundImage);
                Assert.NotNull(form.Icon);
                Assert.Equal("启动服务", form.Controls["startBnt"].Text);
                Assert.True(form.Controls["startBnt"].Enabled);
                Assert.Equal("停止服务", form.Controls["stopBnt"].Text);
                // The stop button stays disabled until the services have started.
                Assert.False(form.Controls["stopBnt"].Enabled);
                Assert.Equal("咨询建议", form.Controls["dorvevikLink"].Text);
                // The whole message box must be this one message once surrounding whitespace is
                // trimmed, so opening may add no other line.
                Assert.Equal("【初始化】成功！", Launcher.messages(form).Trim());
            }
        }

        [Fact]
        public void OpeningRewritesTheDatabaseScripts()
        {
            using (InstallFolder folder = new InstallFolder())
            {
                // Old content is seeded so that the check below proves the file is overwritten,
                // not only created when absent.
                File.WriteAllText(folder["dorvevik/ext/db/backup.bat"], "old script\r\nold line\r\n");
                // The empty block just opens and disposes the form; the scripts are expected to be
                // written on opening.
                using (Launcher.open())
                {
                }
                // The quoted absolute path is built with literal backslashes after the root, then
                // %1 to %4 are left for the script's caller, and the file ends in one
                // Environment.NewLine; with root R the first line reads
                // "R\system\mysql\bin\mysqldump" -u%1 -p%2 %3 > %4.
                Assert.Equal("\"" + folder.Root + @"\system\mysql\bin\mysqldump"" -u%1 -p%2 %3 > %4" + Environment.NewLine,
                    File.ReadAllText(folder["dorvevik/ext/db/backup.bat"]));
                Assert.Equal("\"" + folder.Root + @"\system\mysql\bin\mysql"" -u%1 -p%2 %3 < %4" + Environment.NewLine,
                    File.ReadAllText(folder["dorvevik/ext/db/recovery.bat"]));
            }
        }

        [Fact]
        public void OpeningWithoutTheScriptsFolderSaysWhy()
        {
            using (InstallFolder folder = new InstallFolder())
            {
                // Deleting ext also removes ext/db, so the scripts cannot be written.
                Directory.Delete(folder["dorvevik/ext"], true);
                using (MainForm form = Launcher.open())
                {
                    Assert.StartsWith("【初始化】失败，无法生成数据库脚本，原因：", Launcher.messages(form));
                    // Text must follow the prefix, so a reason is given; Trim keeps trailing
                    // whitespace from counting as one.
                    Assert.True(Launcher.messages(form).Trim().Length > "【初始化】失败，无法生成数据库脚本，原因：".Length);
                }
            }
        }

        [Fact]
        public void OpeningEmptiesTheWorkAndLogFolders()
        {
            using (InstallFolder folder = new InstallFolder())
            {
                String[] folders = { "system/server/work", "system/server/logs", "dorvevik/logs" };
                foreach (String name in folders)
                {
                    // A nested folder and a file in each, so only a recursive emptying passes.
                    Directory.CreateDirectory(folder[name + "/Catalina/localhost"]);
                    File.WriteAllText(folder[name + "/old.log"], "old");
                }
                using (Launcher.open())
                {
                }
                foreach (String name in folders)
                {
                    // The folders themselves must remain with only their contents gone; name
                    // labels which one failed.
                    Assert.True(Directory.Exists(folder[name]), name);
                    Assert.Empty(Directory.GetFileSystemEntries(folder[name]));
                }
            }
        }

        [Fact]
        public void SecondStartIsRefusedAndTheFirstGoesOn()
        {
            using (InstallFolder firstFolder = new InstallFolder())
            {
                // The first instance runs under a copy of the runtime named as this process reads
                // itself, as the start's copy named RenreVik does for the launcher.
                String runtime = firstFolder[Process.GetCurrentProcess().ProcessName];
                File.Copy(Path.Combine(InstallFolder.ProjectPath, "bin", "RenreVik"), runtime);
                // The launcher runs as a separate process whose working directory is the first
                // folder.
                Process first = Process.Start(new ProcessStartInfo(runtime,
                    "\"" + Path.Combine(InstallFolder.ProjectPath, "bin", "RenreVik.exe") + "\"")
                {
                    UseShellExecute = false,
                    WorkingDirectory = firstFolder.Root
                });
                try
                {
                    // backup.bat appearing shows that the first instance has got through its
                    // opening; this waits up to 30 seconds.
                    Assert.True(Launcher.waitFor(() => File.Exists(firstFolder["dorvevik/ext/db/backup.bat"]), 30));
                    using (InstallFolder folder = new InstallFolder())
                    {
                        // The answerer is armed before open, since its timer must already be
                        // ticking when the modal box appears during open.
                        Func<Boolean> refused = Launcher.answerDialog("错误提示");
                        MainForm form = Launcher.open();
                        Assert.True(refused());
                        Assert.True(form.IsDisposed);
                        // No script in the second folder shows the refused instance stopped before
                        // writing its scripts.
                        Assert.False(File.Exists(folder["dorvevik/ext/db/backup.bat"]));
                        Assert.False(first.HasExited);
                    }
                }
                finally
                {
                    // The first instance is killed even when an assertion failed, and before its
                    // folder is deleted.
                    first.Kill();
                    first.WaitForExit();
                }
            }
        }
    }
}
