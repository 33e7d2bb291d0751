/*
 * Starts the launcher and reads resources embedded in the program. Main forces TLS 1.2, raises the
 * per-host connection limit, sets Windows Forms rendering defaults, then runs LauncherForm's
 * message loop until that window closes. Bytes copies a named embedded stream into an array, and
 * Resource decodes that array into an image. The small classes at the end only hold fields.
 */
using System;
using System.IO;
using System.Net;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using System.Web.Script.Serialization;

namespace LandaNex
{
    internal static class Program
    {
        public const string Realm     = "logon.game.example";
        public const string Site      = "https://www.game.example";
        public const string Downloads = "https://downloads.game.example";
        public const string Discord   = "https://discord.gg/example";
        public const string Title     = "Melretra Online";
        public const string GameExe   = "Melretra-Game.exe";
        public const string Version   = "3.0";

        [STAThread]
        static void Main()
        {
            // If setting TLS 1.2 throws, the empty catch keeps the default protocols and startup
            // continues.
            try { ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12; } catch {}
            ServicePointManager.DefaultConnectionLimit = 8;
            Application.EnableVisualStyles();
            // This must run before any window is created, or it throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new LauncherForm());
        }

        public static Image Resource(string name)
        {
            byte[] b = Bytes(name);
            // The stream stays open because an image loaded from a stream needs it for as long as
            // the image exists.
            if (b != null) return Image.FromStream(new MemoryStream(b));
            return null;
        }

        public static byte[] Bytes(string name)
        {
            using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
            {
                // Resource names are matched exactly, including case, so a mismatch returns null
                // rather than throwing.
                if (s == null) return null;
                MemoryStream ms = new MemoryStream(); s.CopyTo(ms); return ms.ToArray();
            }
        }
    }

    // The launcher window. Its file check starts when shown, as BeginInvoke needs the handle.
    internal class LauncherForm : Form
    {
        internal bool Ready;
        internal string Status = "0%";
        Hot[] hots;

        public LauncherForm()
        {
            Text = Program.Title + " " + Program.Version;
            ClientSize = new Size(800, 450);
            BackgroundImage = Program.Resource("background.png");
            hots = new[] { H(20, "Website", () => Process.Start(Program.Site)), H(150, "Discord", () => Process.Start(Program.Discord)), H(660, "Play", Play) };
            MouseClick += (s, e) => { foreach (Hot h in hots) if (h.Bounds.Contains(e.Location)) h.Click(); };
            Shown += (s, e) => new Thread(Check) { IsBackground = true }.Start();
        }

        static Hot H(int x, string id, Action click) { return new Hot { Bounds = new Rectangle(x, 400, 120, 30), Id = id, Click = click }; }

        protected override void OnPaint(PaintEventArgs e)
        {
            foreach (Hot h in hots)
            {
                e.Graphics.FillRectangle(h.Id == "Play" && !Ready ? Brushes.Gray : Brushes.SteelBlue, h.Bounds);
                e.Graphics.DrawString(h.Id, Font, Brushes.White, h.Bounds.Location);
            }
            e.Graphics.DrawString(Status, Font, Brushes.White, 20, 370);
        }

        void Say(string status) { BeginInvoke((Action)(() => { Status = status; Invalidate(); })); }

        void Check()
        {
            try
            {
                Uri list = new Uri((Environment.GetEnvironmentVariable("LANDANEX_DOWNLOADS") ?? Program.Downloads) + "/files.json");
                WebClient web = new WebClient();
                List<GameFile> files = new JavaScriptSerializer().Deserialize<List<GameFile>>(web.DownloadString(list));
                long total = files.Sum(f => f.size), done = 0;
                foreach (GameFile f in files)
                {
                    Say(done * 100 / Math.Max(total, 1) + "% " + f.path);
                    if (!File.Exists(f.path) || Hash(f.path) != f.md5.ToUpper())
                    {
                        new FileInfo(f.path).Directory.Create();
                        web.DownloadFile(new Uri(list, f.url), f.path);
                    }
                    done += f.size;
                }
                Ready = true; Say("Ready to play");
            }
            catch (Exception e) { Say(e.Message); }
        }

        static string Hash(string path) { using (Stream s = File.OpenRead(path)) return BitConverter.ToString(MD5.Create().ComputeHash(s)).Replace("-", ""); }

        internal void Play()
        {
            if (!Ready) return;
            File.WriteAllText("realmlist.wtf", "set realmlist " + Program.Realm);
            Process.Start(Program.GameExe);
            Close();
        }
    }

    internal class NewsItem { public string Badge, Title, Date, Url, Thumb; public Image Image; }
    internal class Slide { public Image Image; public string Kicker, Title, Text, Url; }
    internal class Hot { public Rectangle Bounds; public Action Click; public string Id; }
    internal class GameFile { public string path, md5, url; public long size; }
}
