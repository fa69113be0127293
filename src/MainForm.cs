/*
 * Runs a desktop control panel that launches a bundled MySQL server and a Tomcat server from
 * folders under the working directory and reports their progress in a message box. On load it
 * refuses to run a second copy, writes database backup and restore scripts and empties the
 * server's work and log folders. Each Start or Stop click runs on a new worker thread, which
 * starts the database before the web server and stops them in the reverse order. That thread
 * reaches the controls only through the Invoke-based helpers. The two Process fields are shared
 * with the exit handlers and the closing check, which keeps the window open while either process
 * is alive.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;
using System.Threading;

namespace RenreVik
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Called with command 0 (SW_HIDE) to hide Tomcat's console window; it returns true only
        /// when the window was visible before the call.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// All runtime setup waits for the Load event.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
        }


        //Mysql进程
        private Process mysqlProc = null;
        //tomcat进程
        private Process tomcatProc = null;
        //当前路径
        private String currentPath;

        /// <summary>
        /// 装载主界面
        /// </summary>
        /// <param name="e"></param>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Every bundled path is built from the working directory, so the program must be
            // started from the folder that holds the system and dorvevik directories.
            currentPath = Environment.CurrentDirectory;

            // 判断之前是否已经启动了本程序
            if (isRunning())
            {
                MessageBox.Show("启动失败：您之前已经启动了本程序，请在任务栏或右下角查找。", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // Closing from Load ends the form, and the return skips the setup below; the
                // closing check lets it through because neither process field has been set yet.
                this.Close();
                return;
            }
            // Shows a local page in the small browser control beside the buttons.
            wbLink.Url = new Uri(currentPath + @"\system\index.htm");
            mysqlBackupCmd();

            delTomcatWork();
            //默认不显示托盘图标
            notifyIcon.Visible = false;

            //默认只允许启动服务
            startBnt.Enabled = true;
            // Stop stays disabled until startService has brought both processes up.
            stopBnt.Enabled = false;
        }

        /// <summary>
        /// Matches other processes by process name alone and excludes this one by id, so a second
        /// launch of the same executable sees the first.
        /// </summary>
        private Boolean isRunning()
        {
            Process[] processes = Process.GetProcesses();
            foreach (Process prc in processes)
            {
                if (prc.Id != Process.GetCurrentProcess().Id && 
                    prc.ProcessName.Equals(Process.GetCurrentProcess().ProcessName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 清除tomcat临时文件，防止因jdk版本不一致启动报错
        /// </summary>
        private void delTomcatWork()
        {
            try
            {
                // Recursive delete removes each folder with its contents, then an empty one is
                // recreated; if any call throws, such as for a missing folder or a locked file,
                // the empty catch skips the remaining pairs.
                System.IO.Directory.Delete(currentPath + @"\system\server\work",true);
                System.IO.Directory.CreateDirectory(currentPath + @"\system\server\work");

                System.IO.Directory.Delete(currentPath + @"\system\server\logs", true);
                System.IO.Directory.CreateDirectory(currentPath + @"\system\server\logs");

                System.IO.Directory.Delete(currentPath + @"\dorvevik\logs", true);
                System.IO.Directory.CreateDirectory(currentPath + @"\dorvevik\logs");
            }
            catch 
            {
            }
        }

        /// <summary>
        /// 生成备份、恢复的数据库脚本
        /// </summary>
        private void mysqlBackupCmd()
        {
            try
            {
                // StreamWriter overwrites an existing file, so both scripts are rewritten on every
                // launch with the current install path.
                StreamWriter writer = new StreamWriter(currentPath + @"\dorvevik\ext\db\backup.bat");
                // The script's arguments are the user, password, database name and dump file;
                // backup redirects the dump into the file, while recovery feeds the file to the
                // client as input.
                writer.WriteLine("\"" + currentPath + @"\system\mysql\bin\mysqldump"" -u%1 -p%2 %3 > %4");
                writer.Close();

                writer = new StreamWriter(currentPath + @"\dorvevik\ext\db\recovery.bat");
                writer.WriteLine("\"" + currentPath + @"\system\mysql\bin\mysql"" -u%1 -p%2 %3 < %4");
                writer.Close();

                // Load runs on the UI thread, so the message box is written directly here rather
                // than through appendMessage.
                messageBox.AppendText("【初始化】成功！" + "\r\n");
            }
            catch (Exception ex)
            {
                messageBox.AppendText("【初始化】失败，无法生成数据库脚本，原因：" + ex.Message + "\r\n");
            }
        }

        /// <summary>
        /// 启动Mysql服务
        /// </summary>
        private Boolean startMysql()
        {
            try
            {
                // Quoting the path lets the install folder contain spaces.
                String mysqlArgs = "--defaults-file=\"" + currentPath + @"\system\mysql\my.ini"
                       + "\" --console";
                String mysqlFileName = currentPath + @"\system\mysql\bin\mysqld.exe";

                // The field is replaced on every start; the exit handler and the closing check
                // read whichever process it holds now.
                mysqlProc = new Process();
                mysqlProc.StartInfo.UseShellExecute = false;
                mysqlProc.StartInfo.CreateNoWindow = true;
                mysqlProc.StartInfo.FileName = mysqlFileName;
                mysqlProc.StartInfo.Arguments = mysqlArgs;
                // Without this, the Exited event below is never raised.
                mysqlProc.EnableRaisingEvents = true;
                // Exited is raised on the form's thread, as its handler writes to the message box.
                mysqlProc.SynchronizingObject = this;
                mysqlProc.Exited += new EventHandler(mySqlProcessExit);

                //启动Mysql进程
                appendMessage("【数据库】启动．．．");
                // Start returns at once; the server keeps running on its own and the loop below
                // only watches it.
                mysqlProc.Start();

                //等待进程启动
                int totalLoops = 5;
                // Up to five one-second checks. An exit inside that window counts as a failed
                // start; otherwise the database is taken as running.
                for (int i = 0; i < totalLoops; i++)
                {
                    // This runs on the worker thread, so sleeping does not freeze the window.
                    // Example: a server that dies after 2.5 s is seen on the third check, the loop
                    // breaks, and the check after the loop reports failure.
                    Thread.Sleep(1000);
                    appendMessage("．");
                    if (mysqlProc.HasExited)
                    {
                        break;
                    }
                }
                appendMessage("\r\n");
                // Needed again because the loop may also end after all five passes with the server
                // still alive.
                if (mysqlProc.HasExited)
                {
                    appendMessage("【数据库】启动失败。" + "\r\n");
                    return false;
                }

                appendMessage("【数据库】启动成功！" + "\r\n");
                return true;
            }
            catch (Exception ex)
            {
                // Covers Start itself throwing, for example when the executable is not found.
                appendMessage("【数据库】启动失败：" + ex.Message + "\r\n");
                return false;
            }
        }

        /// <summary>
        /// Runs on the UI thread through SynchronizingObject, on every exit, whether after a
        /// shutdown request or an early failure during startup.
        /// </summary>
        private void mySqlProcessExit(object sender, EventArgs e)
        {
            messageBox.AppendText("【数据库】已停止（" + mysqlProc.ExitCode + "）。" + "\r\n");
        }

        /// <summary>
        /// 停止MySql服务
        /// </summary>
        private void stopMysql()
        {
            // Asks the server to shut down through mysqladmin rather than killing mysqld; once
            // mysqld ends, mysqlProc raises its Exited message.
            String mysqlArgs = "-uroot -pYOUR_DB_PASSWORD shutdown";
            String mysqlFileName = currentPath + @"\system\mysql\bin\mysqladmin.exe";
            try
            {
                Process tempProc = new Process();
                tempProc.StartInfo.UseShellExecute = false;
                tempProc.StartInfo.CreateNoWindow = true;
                // Output is redirected and read to the end before WaitForExit, so a full output
                // pipe cannot stall the command while this thread waits on it.
                tempProc.StartInfo.RedirectStandardOutput = true;
                tempProc.StartInfo.FileName = mysqlFileName;
                tempProc.StartInfo.Arguments = mysqlArgs;

                appendMessage("【数据库】停止．．．" + "\r\n");
                //阻塞等待命令返回
                tempProc.Start();
                tempProc.StandardOutput.ReadToEnd();
                // Blocks the worker thread until the shutdown command returns; its exit code is
                // not examined.
                tempProc.WaitForExit();

                tempProc.Close();
            }
            catch (Exception ex)
            {
                appendMessage("【数据库】停止失败：" + ex.Message + "\r\n");
            }
        }

        /// <summary>
        /// Same pattern as the database exit handler, reading ExitCode from the current tomcatProc.
        /// </summary>
        private void tomcatProcessExit(object sender, EventArgs e)
        {
            messageBox.AppendText("【服务器】已停止（" + tomcatProc.ExitCode + "）。" + "\r\n");
        }

        /// <summary>
        /// 停止tomcat服务
        /// </summary>
        private void stopTomcat()
        {
            appendMessage("【服务器】停止．．．" + "\r\n");
            try
            {
                // First asks the console window to close; an exception here is ignored so the kill
                // below still runs.
                tomcatProc.CloseMainWindow();
            }
            catch { }
            try
            {
                // HasExited is checked right after the close request without waiting, and any
                // exception, such as the process having already ended, is swallowed.
                if (!tomcatProc.HasExited)
                {
                    tomcatProc.Kill();
                }
            }
            catch { }
        }

        /// <summary>
        /// 启动tomcat
        /// </summary>
        private Boolean startTomcat()
        {
            try
            {
                tomcatProc = new Process();
                String serverPath = currentPath + "\\system\\server";
                String jrePath = serverPath + "\\jre";
                // The catalina script reads these to find the bundled server and Java runtime;
                // they are set only for the child process, which requires UseShellExecute to be
                // false.
                tomcatProc.StartInfo.EnvironmentVariables["CATALINA_HOME"] = serverPath;
                tomcatProc.StartInfo.EnvironmentVariables["JRE_HOME"] = jrePath;

                // With "run", Tomcat stays in the batch's own console, so this process lives as
                // long as the server and its exit means the server stopped.
                tomcatProc.StartInfo.Arguments = "run";
                tomcatProc.StartInfo.FileName = serverPath + "\\bin\\catalina.bat";
                tomcatProc.StartInfo.UseShellExecute = false;
                tomcatProc.StartInfo.CreateNoWindow = false;

                tomcatProc.EnableRaisingEvents = true;
                tomcatProc.SynchronizingObject = this;
                tomcatProc.Exited += new EventHandler(tomcatProcessExit);

                appendMessage("【服务器】启动．．．");
                tomcatProc.Start();

                //等待控制台窗口出现后将其隐藏
                while (!tomcatProc.HasExited && !ShowWindow(tomcatProc.MainWindowHandle, 0))
                {
                    // MainWindowHandle is zero until the console appears, so ShowWindow returns
                    // false and the loop polls every 5 ms, with Refresh re-reading the handle; it
                    // ends once a visible console has been hidden or the process has exited.
                    Thread.Sleep(5);
                    tomcatProc.Refresh();
                }

                //等待进程启动
                int totalLoops = 10;
                // Same watch as the database start, but for up to ten seconds.
                for (int i = 0; i < totalLoops; i++)
                {
                    Thread.Sleep(1000);
                    appendMessage("．");
                    if (tomcatProc.HasExited)
                    {
                        break;
                    }
                }
                appendMessage("\r\n");
                if (tomcatProc.HasExited)
                {
                    appendMessage("【服务器】启动失败。" + "\r\n");
                    return false;
                }

                appendMessage("【服务器】启动成功！" + "\r\n");
                return true;
            }
            catch (Exception ex)
            {
                appendMessage("【服务器】启动失败：" + ex.Message + "\r\n");
                return false;
            }
        }

        private void startBnt_Click(object sender, EventArgs e)
        {
            // A new thread per click keeps the window responsive during the waits of several
            // seconds in the start methods.
            Thread thread = new Thread(startService);
            thread.Start();
        }

        private void startService()
        {
            setEnabled(startBnt, false);
            // The web server starts only after the database passes its check. On either failure
            // only Start is enabled again, and a database that did start is stopped first.
            if (!startMysql())
            {
                setEnabled(startBnt, true);
                return;
            }

            if (!startTomcat())
            {
                // Blocks until mysqladmin returns, so Start is re-enabled only after the shutdown
                // request has been handled.
                stopMysql();
                setEnabled(startBnt, true);
                return;
            }

            setEnabled(stopBnt, true);
        }

        private void stopBnt_Click(object sender, EventArgs e)
        {
            Thread thread = new Thread(stopService);
            thread.Start();
        }

        private void stopService()
        {
            // Stop is disabled first; Start comes back only after both stop calls have returned.
            setEnabled(stopBnt, false);
            // The web server goes down before the database, the reverse of the start order.
            stopTomcat();
            stopMysql();
            setEnabled(startBnt, true);
        }

        /// <summary>
        /// 在界面线程上追加消息
        /// </summary>
        private void appendMessage(String message)
        {
            // The services start and stop on worker threads, and a control may only be changed on
            // the thread that created it.
            messageBox.Invoke(new Action<String>(messageBox.AppendText), message);
        }

        /// <summary>
        /// 在界面线程上设置按钮状态
        /// </summary>
        private void setEnabled(Button button, Boolean enabled)
        {
            // Invoke runs the delegate on the thread that owns the button and waits for it to
            // finish, using the captured button and value.
            button.Invoke(new Action(delegate { button.Enabled = enabled; }));
        }

        /// <summary>
        /// 关闭主窗体
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Before any start both fields are null and the form closes freely; after that, a
            // close is cancelled while either process has not exited.
            if ((mysqlProc != null && !mysqlProc.HasExited ) || 
                (tomcatProc != null && !tomcatProc.HasExited) )
            {
                MessageBox.Show("系统正处于运行状态，请先停止服务后，再关闭本程序。", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                e.Cancel = true;
            }
        }
        
        /// <summary>
        /// 监听窗口改变事件，最小化后隐藏至托盘
        /// </summary>
        private void MainForm_SizeChanged(object sender, EventArgs e)
        {
            // Hiding the form drops its taskbar entry, so the tray icon becomes the only way back.
            if (WindowState == FormWindowState.Minimized)
            {
                //隐藏任务栏区图标 
                this.Hide();
                //图标显示在托盘区 
                notifyIcon.Visible = true;
            }
        }

        private void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            showCurrWindow();
        }

        private void showWindowMenu_Click(object sender, EventArgs e)
        {
            showCurrWindow();
        }

        private void showCurrWindow()
        {
            // Shows the form again, hides the tray icon and restores the Normal state left by
            // minimizing.
            this.Show();
            notifyIcon.Visible = false;
            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// A single click already restores the window, so a double click does so on its first
        /// click.
        /// </summary>
        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            showCurrWindow();
        }

        private void dorvevikLink_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the page with the shell's default handler; any failure, such as no handler
                // being registered, is ignored.
                Process.Start("http://www.vendor.example/wuguan.jsp");
            }
            catch (Exception)
            {
            }	
        }

    }
}
