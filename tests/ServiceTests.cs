/*
 * Drives the start and stop buttons against the servers laid out in the install folder, judging
 * the outcome by the form's message box, its buttons and, where needed, the two server Process
 * fields read by reflection. startServices and stopServices click a button, then pump messages
 * until the buttons flip, failing with the message box text as the assertion message. Tests that
 * start a server call Launcher.killServers in finally, so a failure leaves no server holding its
 * port for the next test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using Xunit;

namespace RenreVik.Tests
{
    /// <summary>
    /// The start and stop buttons on the install folder's stand-ins, which run Debian's MariaDB and Tomcat.
    /// </summary>
    public class ServiceTests
    {
        /// <summary>
        /// Waits up to 60 seconds for the stop button to become enabled, which marks a finished
        /// start.
        /// </summary>
        private static void startServices(MainForm form)
        {
            Launcher.click(form, "startBnt");
            Assert.True(Launcher.waitFor(() => form.Controls["stopBnt"].Enabled, 60), Launcher.messages(form));
        }

        private static void stopServices(MainForm form)
        {
            Launcher.click(form, "stopBnt");
            // The servers' exits are awaited through their messages: HasExited read here would
            // raise Exited on this thread.
            Assert.True(Launcher.waitFor(() => form.Controls["startBnt"].Enabled
                && Launcher.messages(form).Contains("【数据库】已停止（")
                && Launcher.messages(form).Contains("【服务器】已停止（"), 60), Launcher.messages(form));
        }

        [Fact]
        public void StartRunsBothServersAndStopEndsThem()
        {
            using (new InstallFolder())
            using (MainForm form = Launcher.open())
            {
                try
                {
                    // The launcher sets its own server and Java folders over any the user has.
                    Environment.SetEnvironmentVariable("CATALINA_HOME", "/usr/share/tomcat10");
                    Environment.SetEnvironmentVariable("JRE_HOME", "/usr/lib/jvm/default-java");
                    startServices(form);
                    Assert.False(form.Controls["startBnt"].Enabled);
                    Assert.Contains("【数据库】启动成功！", Launcher.messages(form));
                    Assert.Contains("【服务器】启动成功！", Launcher.messages(form));
                    // A connection accepted on 3306 shows the database is listening.
                    using (TcpClient database = new TcpClient("127.0.0.1", 3306))
                    {
                        Assert.True(database.Connected);
                    }
                    // A raw HTTP/1.0 request; a reply whose first line starts with HTTP/1.1 shows
                    // the web server answers on 8080.
                    using (TcpClient web = new TcpClient("127.0.0.1", 8080))
                    {
                        StreamWriter request = new StreamWriter(web.GetStream());
                        request.Write("GET / HTTP/1.0\r\n\r\n");
                        request.Flush();
                        Assert.StartsWith("HTTP/1.1 ", new StreamReader(web.GetStream()).ReadLine());
                    }

                    // Runs after the launcher's own Exited handler, and only if that one did not throw.
                    Boolean exitHandled = false;
                    Launcher.member<Process>(form, "mysqlProc").Exited += delegate { exitHandled = true; };
                    stopServices(form);
                    Assert.False(form.Controls["stopBnt"].Enabled);
                    Assert.True(Launcher.waitFor(() => exitHandled, 10));
                    // The database's stop message must carry 0 in its brackets, waited for up to
                    // 10 seconds.
                    Assert.True(Launcher.waitFor(() => Launcher.messages(form).Contains("【数据库】已停止（0）"), 10));
                    String messages = Launcher.messages(form);
                    Assert.Contains("【服务器】停止．．．", messages);
                    Assert.Contains("【服务器】已停止（", messages);
                    // The web server's stop message comes before the database's, so the web server
                    // is stopped first.
                    Assert.True(messages.IndexOf("【服务器】停止．．．") < messages.IndexOf("【数据库】停止．．．"));
                }
                finally
                {
                    // Clearing the variables keeps them from reaching later tests in this process.
                    Environment.SetEnvironmentVariable("CATALINA_HOME", null);
                    Environment.SetEnvironmentVariable("JRE_HOME", null);
                    Launcher.killServers(form);
                }
            }
        }

        [Fact]
        public void FailedWebServerStartStopsTheDatabase()
        {
            using (InstallFolder folder = new InstallFolder())
            using (MainForm form = Launcher.open())
            {
                try
                {
                    // Without server.xml the web server's start fails after the database has been
                    // started.
                    File.Delete(folder["system/server/conf/server.xml"]);
                    Launcher.click(form, "startBnt");
                    // Success needs all three: the failure message, the start button enabled again
                    // and the database process ended.
                    Assert.True(Launcher.waitFor(() => Launcher.messages(form).Contains("【服务器】启动失败")
                        && form.Controls["startBnt"].Enabled
                        && Launcher.member<Process>(form, "mysqlProc").HasExited, 60), Launcher.messages(form));
                    Assert.False(form.Controls["stopBnt"].Enabled);
                    // Closing goes through here, unlike while servers run, since none is left
                    // running.
                    form.Close();
                    Assert.True(form.IsDisposed);
                }
                finally
                {
                    Launcher.killServers(form);
                }
            }
        }

        [Fact]
        public void FailedDatabaseStartLeavesTheWebServerAlone()
        {
            using (InstallFolder folder = new InstallFolder())
            using (MainForm form = Launcher.open())
            {
                // Without mysqld.exe the database start fails before anything else is launched.
                File.Delete(folder["system/mysql/bin/mysqld.exe"]);
                Launcher.click(form, "startBnt");
                Assert.True(Launcher.waitFor(() => Launcher.messages(form).Contains("【数据库】启动失败")
                    && form.Controls["startBnt"].Enabled, 30));
                // tomcatProc still null shows that no web server process was ever created.
                Assert.Null(Launcher.member<Process>(form, "tomcatProc"));
                Assert.False(form.Controls["stopBnt"].Enabled);
            }
        }

        [Fact]
        public void ClosingIsRefusedWhileTheServersRun()
        {
            using (new InstallFolder())
            using (MainForm form = Launcher.open())
            {
                try
                {
                    startServices(form);
                    // Armed before Close, since the refusal box is modal and blocks inside Close.
                    Func<Boolean> refused = Launcher.answerDialog("错误提示");
                    form.Close();
                    Assert.True(refused());
                    Assert.True(form.Visible);

                    stopServices(form);
                    // With both servers stopped, closing is allowed and disposes the form.
                    form.Close();
                    Assert.True(form.IsDisposed);
                }
                finally
                {
                    Launcher.killServers(form);
                }
            }
        }
    }
}
