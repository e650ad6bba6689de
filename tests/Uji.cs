using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SchoolOSPemasang
{
    /// <summary>Opens the window as Program does and works it through its own controls.</summary>
    internal static class Uji
    {
        // HKLM moves to a fresh folder before this process first reads the registry, and the
        // stand-ins in stubs/ come first on PATH.
        static Uji()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Sementara());
            string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));
            Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }

        public static string Sementara()
        {
            string d = Path.Combine(Path.GetTempPath(), "uji_" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(d);
            return d;
        }

        public static JendelaUtama Buka(bool uji, bool baru)
        {
            JendelaUtama j = new JendelaUtama(uji, baru);
            j.Show();
            Application.DoEvents();
            return j;
        }

        public static T Ambil<T>(JendelaUtama j, string nama)
        {
            return (T)typeof(JendelaUtama).GetField(nama, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(j);
        }

        public static void Klik(JendelaUtama j, string nama) { Klik(Ambil<Control>(j, nama)); }

        /// <summary>A button clicks as the user's click would (not while disabled); other controls get their Click.</summary>
        public static void Klik(Control c)
        {
            if (c is Button) ((Button)c).PerformClick();
            else typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>Ticks consent on page 1, presses btnPasang and waits up to a minute for the done or failed page.</summary>
        public static void Pasang(JendelaUtama j)
        {
            Klik(j, "cekSetuju");
            Klik(j, "btnPasang");
            DateTime akhir = DateTime.Now.AddSeconds(60);
            while (j.Halaman < 3 && DateTime.Now < akhir) { Application.DoEvents(); Thread.Sleep(20); }
        }

        /// <summary>Once a modal dialog opens, keeps its title and its controls' text, and closes it.</summary>
        public static StringBuilder SaatDialog()
        {
            StringBuilder teks = new StringBuilder();
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            t.Interval = 100;
            t.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                    if (f.Modal)
                    {
                        teks.Append(f.Text);
                        foreach (Control c in f.Controls) teks.Append("\n" + c.Text);
                        t.Stop();
                        f.Close();
                        return;
                    }
            };
            t.Start();
            return teks;
        }
    }
}
