/*
 * Reads command-line switches, stops with exit code 1 on 32-bit Windows, then builds the main
 * window and either calls Rekam with the value after /rekam and exits, or runs the window as the
 * application form.
 */
using System;
using System.Windows.Forms;

namespace SchoolOSPemasang
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] arg)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            bool mode_uji = false;
            bool pasang_baru = false;
            string rekam = null;

            for (int i = 0; i < arg.Length; i++)
            {
                if (arg[i] == "/uji")  mode_uji = true;
                if (arg[i] == "/baru") pasang_baru = true;
                // The value is the next argument; when /rekam comes last, rekam stays null.
                if (arg[i] == "/rekam" && i + 1 < arg.Length) rekam = arg[i + 1];
            }

            if (!Environment.Is64BitOperatingSystem)
            {
                MessageBox.Show("IxneTia membutuhkan Windows 64-bit.",
                    "IxneTia", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 1;
            }

            // The first flag is true for /uji or when /rekam has a value.
            JendelaUtama jendela = new JendelaUtama(mode_uji || rekam != null, pasang_baru);

            if (rekam != null)
            {
                // Application.Run is never reached on this path.
                jendela.Rekam(rekam);
                return 0;
            }

            Application.Run(jendela);
            return 0;
        }
    }
}
