// The launcher's tests, run by make test.
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace LandaNex
{
    internal static class Tests
    {
        /// <summary>
        /// Counters shared by Check and Main; Main returns failed as the exit code.
        /// </summary>
        static int passed, failed;

        static void Check(string name, bool ok) { if (ok) passed++; else failed++; Console.WriteLine((ok ? "ok " : "FAIL ") + name); }

        // Waits for the file check, then presses Play.
        static LauncherForm Played()
        {
            // Removed first so the later checks show whether Play wrote this file.
            File.Delete("realmlist.wtf");
            LauncherForm f = new LauncherForm(); f.Show();
            // Pumps the message loop at most 300 times at 50 ms, about 15 seconds, stopping early
            // once Ready or once the status no longer shows a percent.
            for (int i = 0; i < 300 && !f.Ready && f.Status.Contains("%"); i++) { Application.DoEvents(); Thread.Sleep(50); }
            f.Play(); return f;
        }

        static int Main()
        {
            Check("resources", Program.Resource("background.png") != null && Program.Bytes("Background.png") == null);
            Directory.CreateDirectory("Data"); File.WriteAllText("Data/patch.dat", "stale");
            LauncherForm f = Played();
            Check("update and play", File.ReadAllText("Data/patch.dat") == File.ReadAllText("../www/Data/patch.dat") && File.ReadAllText("realmlist.wtf") == "set realmlist " + Program.Realm && f.IsDisposed);
            // An unreachable local port makes the download fail, so Play must write nothing and
            // leave the form open.
            Environment.SetEnvironmentVariable("LANDANEX_DOWNLOADS", "http://127.0.0.1:1");
            f = Played();
            Check("server down", !f.Ready && !f.Status.Contains("%") && !File.Exists("realmlist.wtf") && !f.IsDisposed);
            Console.WriteLine(passed + " passed, " + failed + " failed");
            return failed;
        }
    }
}
