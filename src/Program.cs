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

    internal class NewsItem { public string Badge, Title, Date, Url, Thumb; public Image Image; }
    internal class Slide { public Image Image; public string Kicker, Title, Text, Url; }
    internal class Hot { public Rectangle R; public Action Click; public string Id; }
    internal class GameFile { public string path, md5, url; public long size; }
}
