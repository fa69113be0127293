using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenreVik.Tests
{
    /// <summary>
    /// Drives MainForm as Program creates it, from the test's thread.
    /// </summary>
    static class Launcher
    {
        /// <summary>
        /// Creates and shows the form, so that Load has run.
        /// </summary>
        public static MainForm open()
        {
            // As on Windows under a debugger, a control touched from another thread throws.
            Control.CheckForIllegalCrossThreadCalls = true;
            MainForm form = new MainForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T member<T>(MainForm form, String name)
        {
            return (T)typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        public static void click(MainForm form, String button)
        {
            ((Button)form.Controls[button]).PerformClick();
        }

        /// <summary>
        /// Kills the servers that a failed test left running, so that the next one finds their ports free.
        /// </summary>
        public static void killServers(MainForm form)
        {
            foreach (String name in new String[] { "mysqlProc", "tomcatProc" })
            {
                Process server = member<Process>(form, name);
                try
                {
                    if (server != null && !server.HasExited)
                    {
                        server.Kill();
                        server.WaitForExit();
                    }
                }
                catch (InvalidOperationException)
                {
                    // The launcher made the Process, but it never started.
                }
            }
        }

        /// <summary>
        /// Whether the form's window is mapped on the display. Under Mono a form that was hidden while
        /// minimized and is then shown and restored reads Visible false, although its window is back.
        /// </summary>
        public static Boolean onScreen(Form form)
        {
            Type hwnd = typeof(Form).Assembly.GetType("System.Windows.Forms.Hwnd");
            Object window = hwnd.GetMethod("ObjectFromHandle").Invoke(null, new Object[] { form.Handle });
            return (Boolean)hwnd.GetProperty("Mapped").GetValue(window, null);
        }

        public static String messages(MainForm form)
        {
            return form.Controls["messageBox"].Text;
        }

        /// <summary>
        /// Pumps messages until the condition holds or the seconds run out.
        /// </summary>
        public static Boolean waitFor(Func<Boolean> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return true;
        }

        /// <summary>
        /// Presses the button of the next message box with this title from inside its modal loop.
        /// The returned check tells whether one was shown.
        /// </summary>
        public static Func<Boolean> answerDialog(String title)
        {
            Boolean shown = false;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form dialog in Application.OpenForms)
                {
                    if (dialog.Modal && dialog.Text == title)
                    {
                        shown = true;
                        timer.Stop();
                        foreach (Control control in dialog.Controls)
                        {
                            if (control is Button)
                            {
                                ((Button)control).PerformClick();
                            }
                        }
                        return;
                    }
                }
            };
            timer.Start();
            return () => shown;
        }
    }
}
