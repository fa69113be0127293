/*
 * Checks the tray round trip: minimizing hides the form and shows the tray icon, and the tray
 * menu's showWindowMenu item hides the icon and restores the window.
 */
using System.Windows.Forms;
using Xunit;

namespace RenreVik.Tests
{
    public class TrayTests
    {
        [Fact]
        public void MinimizedWindowComesBackFromTheTrayMenu()
        {
            using (new InstallFolder())
            using (MainForm form = Launcher.open())
            {
                NotifyIcon tray = Launcher.member<NotifyIcon>(form, "notifyIcon");
                form.WindowState = FormWindowState.Minimized;
                Assert.True(Launcher.waitFor(() => !form.Visible, 10));
                Assert.True(tray.Visible);

                tray.ContextMenuStrip.Items["showWindowMenu"].PerformClick();
                Assert.False(tray.Visible);
                Assert.True(Launcher.waitFor(() => form.WindowState == FormWindowState.Normal, 10));
                // Visible can read false here although the window is back, so the window's mapping
                // is checked.
                Assert.True(Launcher.onScreen(form));
            }
        }
    }
}
