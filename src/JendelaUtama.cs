/*
 * Runs a borderless, custom-drawn installer window that moves through five pages held in Halaman:
 * 0 welcome, 1 settings, 2 progress, 3 done, 4 failure. The constructor reads embedded text
 * resources and, unless asked for a fresh install, looks in the registry for an existing install
 * path; when one is found the window switches into update mode and hides most settings. Mulai
 * reads the chosen options and hands them to a background thread that extracts the embedded
 * inti.exe, runs it silently with command-line switches, and polls its log to turn copied-file
 * counts and elapsed time into Progres. A 33 ms UI timer eases ProgresTampil toward Progres and
 * repaints the animated areas. The worker switches to page 3 or 4 through GantiHalaman, and Rekam
 * renders every page to PNG with the same paint code.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SchoolOSPemasang
{
    /// <summary>
    /// The whole surface is painted in OnPaint. The input controls sit on the kartu rectangle, and
    /// Pindah shows or hides them for each page.
    /// </summary>
    internal class JendelaUtama : Form
    {
        /// <summary>
        /// ReleaseCapture and SendMessage are used together in OnMouseDown so the user can drag
        /// this borderless window.
        /// </summary>
        [DllImport("user32.dll")] private static extern bool ReleaseCapture();
        [DllImport("user32.dll")] private static extern IntPtr SendMessage(IntPtr h, int m, int w, int l);

        // ---------------------------------------------------------------- data
        private string versi = "1.0", lisensi = "";
        /// <summary>
        /// folderAwal seeds the folder box and is replaced by the detected install path.
        /// folderTerpasang stays null for a fresh install; when it is non-null, labels, visible
        /// controls and the setup arguments all switch to update mode.
        /// </summary>
        private string folderAwal = @"C:\ErasSchool", folderTerpasang = null;
        /// <summary>
        /// Denominator of the copy-phase progress in BacaLog, read from the jumlah.txt resource.
        /// </summary>
        private int totalBerkas = 8000;

        /// <summary>
        /// Page index read by Pindah, OnPaint, OnMouseDown and OnFormClosing: 0 welcome, 1
        /// settings, 2 installing, 3 success, 4 failure.
        /// </summary>
        public int Halaman = 0;
        /// <summary>
        /// Waktu is the animation clock in seconds. Progres is the 0..1 target written by the
        /// worker thread, and ProgresTampil is the smoothed value that is actually drawn.
        /// </summary>
        public double Waktu = 0, Progres = 0, ProgresTampil = 0;
        /// <summary>
        /// Status line shown under the title on page 2; the worker writes it through Set.
        /// </summary>
        private string tahap = "Menyiapkan...";
        /// <summary>
        /// Text drawn in red on page 4: either an exception message or the exit-code message.
        /// </summary>
        private string pesanGalat = "";
        /// <summary>
        /// Stays empty until the worker sets it, so Lihat Log and BacaLog do nothing before the
        /// setup program has a log path.
        /// </summary>
        private string jalanLog = "";
        /// <summary>
        /// When true, the worker fakes progress, and the window may be closed while page 2 is
        /// shown.
        /// </summary>
        private bool simulasi = false;

        // ------------------------------------------------------------ kontrol
        private TombolHolo btnMulai, btnKembali, btnPasang, btnBuka, btnTutup, btnLog, btnUbah, btnLisensi;
        private KotakIsian kotakFolder, kotakPusat;
        private PilihHolo cekLan, cekSetuju;
        /// <summary>
        /// The right-hand card, spanning x 336..780 and y 46..474. Control positions in Bangun and
        /// Pindah and the text origins in GambarKartu are all offsets from it.
        /// </summary>
        private readonly Rectangle kartu = new Rectangle(336, 46, 444, 428);
        /// <summary>
        /// One entry per rising particle in the left panel: x, y, upward speed in pixels per
        /// repaint, and twinkle frequency.
        /// </summary>
        private float[] px = new float[34], py = new float[34], pv = new float[34], pu = new float[34];
        private System.Windows.Forms.Timer jam = new System.Windows.Forms.Timer();
        /// <summary>
        /// The fixed seed 7 gives the same initial particle layout on every run.
        /// </summary>
        private Random acak = new Random(7);
        /// <summary>
        /// Three time-zone buttons that behave as a radio group through their Click handlers in
        /// Bangun.
        /// </summary>
        private PilTombol[] zona = new PilTombol[3];
        /// <summary>
        /// When the log first shows the run-entries marker, tahapDb becomes true and mulaiDb
        /// records that moment. Progress then switches from file counting to elapsed time.
        /// </summary>
        private DateTime mulaiDb = DateTime.MinValue;
        private bool tahapDb = false;
        private bool selesaiOk = false;
        /// <summary>
        /// Byte offset already consumed from the log, so each poll decodes only newly appended
        /// bytes.
        /// </summary>
        private long dibaca = 0;
        /// <summary>
        /// Running total of "Dest filename:" markers seen across all polls.
        /// </summary>
        private int berkas = 0;

        /// <summary>
        /// uji turns on simulation. baru set to true skips the registry lookup, so the window
        /// behaves as a fresh install even when the program is already installed.
        /// </summary>
        public JendelaUtama(bool uji, bool baru)
        {
            simulasi = uji;
            Text = "Pemasang Eras School";
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(800, 520);
            BackColor = Tema.Gelap1;
            DoubleBuffered = true;
            ShowInTaskbar = true;
            // If icon extraction throws, the form keeps its default icon.
            try { Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath); } catch { }
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Clips the window to a rounded rectangle with radius 24 so the corners are
            // see-through. Without a border, Width and Height equal the 800x520 client size set
            // above.
            Region = new Region(Tema.Bulat(new Rectangle(0, 0, Width, Height), 24));

            versi = Baca("versi.txt", "1.0").Trim();
            lisensi = Baca("lisensi.txt", "");
            // Expected file count for progress, taken from jumlah.txt; "8000" is used when that
            // resource is absent.
            int.TryParse(Baca("jumlah.txt", "8000").Trim(), out totalBerkas);
            // In update mode, the detected folder becomes the default, and Bangun's button labels
            // depend on folderTerpasang being set before it runs.
            if (!baru) folderTerpasang = CariTerpasang();
            if (folderTerpasang != null) folderAwal = folderTerpasang;

            // Scatters particles over the 320x520 left panel, with speeds of 0.15..0.65 px per
            // repaint and twinkle rates of 0.8..3.0.
            for (int i = 0; i < px.Length; i++)
            {
                px[i] = (float)(acak.NextDouble() * 320);
                py[i] = (float)(acak.NextDouble() * 520);
                pv[i] = (float)(0.15 + acak.NextDouble() * 0.5);
                pu[i] = (float)(0.8 + acak.NextDouble() * 2.2);
            }

            // Bangun must run before Pindah, because Pindah sets the visibility of the controls
            // that Bangun creates.
            Bangun();
            Pindah(0);
            // 33 ms gives roughly 30 frames per second.
            jam.Interval = 33;
            jam.Tick += delegate
            {
                // Waktu advances by a fixed step per tick rather than by wall-clock time, so the
                // animations slow down when ticks are delayed.
                Waktu += 0.033;
                PerbaruiProgres();
                // Repaints only the 330 px left panel every tick. The card is repainted too on
                // pages 0, 2 and 3, minus its bottom 70 px where the buttons sit, so pages with
                // input controls are not redrawn 30 times a second.
                Invalidate(new Rectangle(0, 0, 330, 520));
                if (Halaman == 2 || Halaman == 3 || Halaman == 0)
                    Invalidate(new Rectangle(kartu.X, kartu.Y, kartu.Width, kartu.Height - 70));
            };
            jam.Start();
        }

        /// <summary>
        /// Returns the embedded resource with exactly this manifest name as UTF-8 text. cadangan is
        /// returned when the resource is missing or reading throws.
        /// </summary>
        private static string Baca(string nama, string cadangan)
        {
            try
            {
                using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(nama))
                {
                    if (s == null) return cadangan;
                    using (StreamReader r = new StreamReader(s, Encoding.UTF8)) return r.ReadToEnd();
                }
            }
            catch { return cadangan; }
        }

        /// <summary>
        /// Opens the 64-bit view of HKLM, so the lookup is the same whether this process runs as 32
        /// or 64 bit. It returns the stored install path with trailing backslashes removed, but
        /// only if that directory still exists; otherwise, or on any exception, it returns null.
        /// </summary>
        private static string CariTerpasang()
        {
            try
            {
                using (RegistryKey k = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (RegistryKey u = k.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{6B1D2E54-9C7A-4F0B-8E3D-5A0C2F7B19D4}_is1"))
                {
                    if (u != null)
                    {
                        object p = u.GetValue("Inno Setup: App Path");
                        if (p != null && Directory.Exists(p.ToString())) return p.ToString().TrimEnd('\\');
                    }
                }
            }
            catch { }
            return null;
        }

        // ------------------------------------------------------------ kontrol
        private void Bangun()
        {
            // Inner margin of 30 px: x = 366 and w = 384. y = 410 is the shared button row near
            // the card's bottom.
            int x = kartu.X + 30, w = kartu.Width - 60;
            int y = kartu.Bottom - 64;

            btnMulai = new TombolHolo(folderTerpasang != null ? "Perbarui Eras School" : "Mulai Pasang", true);
            btnMulai.Size = new Size(190, 44);
            // Right-aligned in the card: 780 - 30 - 190 = 560. Mulai, Pasang, Buka and Log all
            // share this slot, and Pindah keeps only one of them visible per page.
            btnMulai.Location = new Point(kartu.Right - 30 - 190, y);
            btnMulai.Click += delegate { Pindah(1); };

            btnKembali = new TombolHolo("Kembali", false);
            btnKembali.Size = new Size(110, 44);
            btnKembali.Location = new Point(x, y);
            btnKembali.Click += delegate { Pindah(0); };

            btnPasang = new TombolHolo(folderTerpasang != null ? "Perbarui Sekarang" : "Pasang Sekarang", true);
            btnPasang.Size = new Size(190, 44);
            btnPasang.Location = new Point(kartu.Right - 30 - 190, y);
            btnPasang.Click += delegate { Mulai(); };

            btnBuka = new TombolHolo("Buka Eras School", true);
            btnBuka.Size = new Size(190, 44);
            btnBuka.Location = new Point(kartu.Right - 30 - 190, y);
            // Opens the local web address in the default browser, then closes the installer even
            // if launching failed.
            btnBuka.Click += delegate
            {
                try { Process.Start("http://localhost:5775/"); } catch { }
                Close();
            };

            btnTutup = new TombolHolo("Tutup", false);
            btnTutup.Size = new Size(110, 44);
            btnTutup.Location = new Point(x, y);
            btnTutup.Click += delegate { Close(); };

            btnLog = new TombolHolo("Lihat Log", true);
            btnLog.Size = new Size(190, 44);
            btnLog.Location = new Point(kartu.Right - 30 - 190, y);
            btnLog.Click += delegate
            {
                // The path is quoted so folders with spaces work. Before the worker creates the
                // log, the click does nothing.
                try { if (File.Exists(jalanLog)) Process.Start("notepad.exe", "\"" + jalanLog + "\""); }
                catch { }
            };

            kotakFolder = new KotakIsian(folderAwal);
            kotakFolder.Location = new Point(x, kartu.Y + 90);
            // 384 - 96 = 288, leaving room for the 84 px Ubah button and a 12 px gap.
            kotakFolder.Width = w - 96;

            btnUbah = new TombolHolo("Ubah", false);
            btnUbah.Size = new Size(84, 38);
            btnUbah.Location = new Point(kartu.Right - 30 - 84, kartu.Y + 90);
            btnUbah.Click += delegate
            {
                using (FolderBrowserDialog d = new FolderBrowserDialog())
                {
                    d.Description = "Pilih folder pemasangan Eras School";
                    if (d.ShowDialog() == DialogResult.OK)
                        kotakFolder.Isi.Text = Path.Combine(d.SelectedPath, "SchoolOS");
                }
            };

            cekLan = new PilihHolo("Izinkan akses dari HP/komputer lain di jaringan sekolah");
            cekLan.Location = new Point(x, kartu.Y + 142);
            cekLan.Width = w;

            string[] namaZona = { "WIB", "WITA", "WIT" };
            for (int i = 0; i < 3; i++)
            {
                PilTombol p = new PilTombol(namaZona[i]);
                p.Location = new Point(x + i * 104, kartu.Y + 206);
                // A per-iteration copy is needed because every handler would otherwise capture the
                // same i. That i ends at 3, so no button would match and all three would clear.
                int idx = i;
                p.Click += delegate
                {
                    // Selects the clicked button and deselects the other two, then repaints all
                    // three so their highlight updates.
                    for (int j = 0; j < 3; j++) { zona[j].Terpilih = j == idx; zona[j].Invalidate(); }
                };
                zona[i] = p;
            }
            // WIT is preselected; Mulai maps it to Asia/Jayapura.
            zona[2].Terpilih = true;

            // Prefilled with a scheme prefix only; Mulai treats that untouched prefix as "no
            // central server".
            kotakPusat = new KotakIsian("https://");
            kotakPusat.Location = new Point(x, kartu.Y + 272);
            kotakPusat.Width = w;

            cekSetuju = new PilihHolo("Saya menyetujui Perjanjian Lisensi");
            cekSetuju.Location = new Point(x, kartu.Y + 330);
            cekSetuju.Width = 290;
            // Keeps the install button's enabled state in step with the agreement checkbox.
            cekSetuju.Berubah += delegate { btnPasang.Enabled = cekSetuju.Dicentang; };

            btnLisensi = new TombolHolo("Baca", false);
            btnLisensi.Size = new Size(66, 28);
            btnLisensi.Location = new Point(x + 298, kartu.Y + 330);
            btnLisensi.Click += delegate { TampilLisensi(); };

            // Starts disabled, so the user must tick the agreement before installing.
            btnPasang.Enabled = false;

            // Every control is added once here; after that, only its visibility changes, through
            // Pindah.
            foreach (Control c in new Control[] { btnMulai, btnKembali, btnPasang, btnBuka, btnTutup, btnLog, kotakFolder, btnUbah, cekLan, kotakPusat, cekSetuju, btnLisensi, zona[0], zona[1], zona[2] })
                Controls.Add(c);
        }

        /// <summary>
        /// Shows the embedded license text in a modal, read-only, scrollable box centred on this
        /// window.
        /// </summary>
        private void TampilLisensi()
        {
            Form f = new Form();
            f.Text = "Perjanjian Lisensi Eras School";
            f.StartPosition = FormStartPosition.CenterParent;
            f.Size = new Size(620, 520);
            f.BackColor = Tema.Gelap1;
            f.ShowIcon = false;
            TextBox t = new TextBox();
            t.Multiline = true;
            t.ReadOnly = true;
            t.ScrollBars = ScrollBars.Vertical;
            t.Dock = DockStyle.Fill;
            t.BackColor = Tema.Isian;
            t.ForeColor = Tema.Teks;
            t.BorderStyle = BorderStyle.None;
            t.Font = new Font("Segoe UI", 10F);
            // First turns CRLF into LF, then every LF into CRLF, so text with either line ending
            // shows properly in the multiline box. Skipping the first step would turn CRLF into CR
            // CR LF.
            t.Text = lisensi.Replace("\r\n", "\n").Replace("\n", "\r\n");
            f.Controls.Add(t);
            f.Padding = new Padding(10);
            // Puts the caret at the start with nothing selected, so the text does not open fully
            // highlighted.
            t.Select(0, 0);
            f.ShowDialog(this);
            // A form shown with ShowDialog is only hidden when it closes, so it and its font are
            // released here.
            f.Dispose();
            t.Font.Dispose();
        }

        /// <summary>
        /// Switches the page and shows each control only on its page. It touches controls, so the
        /// worker thread must reach it through GantiHalaman.
        /// </summary>
        public void Pindah(int h)
        {
            Halaman = h;
            bool baru = (folderTerpasang == null);
            btnMulai.Visible = (h == 0);
            btnKembali.Visible = (h == 1);
            btnPasang.Visible = (h == 1);
            btnBuka.Visible = (h == 3);
            // The left button slot is shared: Kembali appears on page 1, and Tutup on pages 3 and
            // 4.
            btnTutup.Visible = (h == 3 || h == 4);
            btnLog.Visible = (h == 4);

            bool pengaturan = (h == 1);
            // In update mode, the folder, network, time-zone and server inputs stay hidden; the
            // painted text says those settings are kept.
            kotakFolder.Visible = pengaturan && baru;
            btnUbah.Visible = pengaturan && baru;
            cekLan.Visible = pengaturan && baru;
            kotakPusat.Visible = pengaturan && baru;
            for (int i = 0; i < 3; i++) zona[i].Visible = pengaturan && baru;
            cekSetuju.Visible = (h == 1);
            btnLisensi.Visible = (h == 1);
            // In update mode, the agreement row moves up to kartu.Y + 190, below the painted
            // install-path text; a fresh install keeps it at kartu.Y + 330.
            if (h == 1 && !baru)
            {
                cekSetuju.Width = 290;
                cekSetuju.Location = new Point(kartu.X + 30, kartu.Y + 190);
                btnLisensi.Location = new Point(kartu.X + 30 + 298, kartu.Y + 190);
            }
            else if (h == 1)
            {
                cekSetuju.Location = new Point(kartu.X + 30, kartu.Y + 330);
                btnLisensi.Location = new Point(kartu.X + 30 + 298, kartu.Y + 330);
            }
            // Full repaint, because the timer invalidates only parts of the window.
            Invalidate();
        }

        /// <summary>
        /// Reads every control value on the UI thread before starting the worker, which then works
        /// only with the copied strings and flag.
        /// </summary>
        private void Mulai()
        {
            Pindah(2);
            Progres = 0;
            ProgresTampil = 0;
            tahap = "Menyiapkan pemasang...";
            string folder = kotakFolder.Isi.Text.Trim();
            // Maps the selected button to a time-zone name, falling through to Asia/Jayapura when
            // neither of the first two is selected.
            string zonaStr = zona[0].Terpilih ? "Asia/Jakarta" : (zona[1].Terpilih ? "Asia/Makassar" : "Asia/Jayapura");
            string pusat = kotakPusat.Isi.Text.Trim();
            // A box left at the bare scheme prefix counts as empty, so /Pusat is passed as "".
            if (pusat == "https://" || pusat == "http://") pusat = "";
            // Forced off in update mode, where the checkbox is hidden.
            bool lan = cekLan.Dicentang && folderTerpasang == null;

            Thread pekerja = new Thread(delegate() { Jalankan(folder, lan, zonaStr, pusat); });
            // A background thread, so it does not keep the process alive on its own.
            pekerja.IsBackground = true;
            pekerja.Start();
        }

        /// <summary>
        /// Runs on the worker thread. Any exception, including one from a missing resource or a
        /// failed process start, ends on page 4 with the exception's message.
        /// </summary>
        private void Jalankan(string folder, bool lan, string zonaStr, string pusat)
        {
            try
            {
                if (simulasi) { SimulasiJalan(); return; }

                // Unique scratch folder named from the first 8 hex digits of a new GUID. The
                // extracted inti.exe and its log both live here.
                string temp = Path.Combine(Path.GetTempPath(), "sosp_" + Guid.NewGuid().ToString("N").Substring(0, 8));
                Directory.CreateDirectory(temp);
                string inti = Path.Combine(temp, "inti.exe");
                // Publishing the log path here lets BacaLog and the Lihat Log button find it.
                jalanLog = Path.Combine(temp, "pasang.log");

                Set("Mengekstrak paket pemasang...", 0.01);
                using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("inti.exe"))
                using (FileStream f = File.Create(inti))
                    s.CopyTo(f);

                // Double quotes are removed so that user text cannot end the quoted /Pusat or /DIR
                // value early and add switches of its own.
                pusat = (pusat ?? "").Replace("\"", "");
                folder = (folder ?? "").Replace("\"", "");
                // Runs setup silently with logging to jalanLog plus the custom /Lan, /Zona and
                // /Pusat switches. For example: /Lan=1 /Zona="Asia/Jayapura" /Pusat="".
                string arg = "/VERYSILENT /SUPPRESSMSGBOXES /NORESTART /SP- /LOG=\"" + jalanLog + "\""
                    + " /Lan=" + (lan ? "1" : "0") + " /Zona=\"" + zonaStr + "\" /Pusat=\"" + pusat + "\"";
                // /DIR is passed only on a fresh install with a non-empty folder; an update keeps
                // the existing location.
                if (folderTerpasang == null && folder != "") arg += " /DIR=\"" + folder + "\"";

                ProcessStartInfo psi = new ProcessStartInfo(inti, arg);
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;
                Process p = Process.Start(psi);

                Set("Menyalin berkas aplikasi...", 0.02);
                // Polls the log four times a second until setup exits.
                while (!p.HasExited)
                {
                    BacaLog();
                    Thread.Sleep(250);
                }
                // One last read picks up lines written just before the exit.
                BacaLog();

                // The exit code is read before Dispose releases the process handle.
                int kode = p.ExitCode;
                p.Dispose();
                if (kode == 0)
                {
                    // Sets the target to 100% and waits 600 ms so the eased bar can climb toward
                    // full before page 3 appears.
                    Set("Instalasi selesai", 1.0);
                    Thread.Sleep(600);
                    GantiHalaman(3);
                    // The scratch folder is deleted only on success; on failure it is kept, so
                    // Lihat Log can still open the log.
                    try { Directory.Delete(temp, true); } catch { }
                }
                else
                {
                    pesanGalat = "Pemasang inti berhenti dengan kode " + kode + ". Buka log untuk detailnya.";
                    GantiHalaman(4);
                }
            }
            catch (Exception e)
            {
                pesanGalat = e.Message;
                GantiHalaman(4);
            }
        }

        /// <summary>
        /// Reads only the bytes appended since the last poll. FileShare.ReadWrite lets the file
        /// open while setup still has it open for writing.
        /// </summary>
        private void BacaLog()
        {
            try
            {
                if (!File.Exists(jalanLog)) return;
                using (FileStream fs = new FileStream(jalanLog, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    fs.Seek(dibaca, SeekOrigin.Begin);
                    StringBuilder sb = new StringBuilder();
                    byte[] b = new byte[65536];
                    int n;
                    while ((n = fs.Read(b, 0, b.Length)) > 0)
                    {
                        sb.Append(Encoding.UTF8.GetString(b, 0, n));
                        dibaca += n;
                    }
                    string t = sb.ToString();
                    int kk = 0;
                    // Counts markers in the new text only; kk += 14 skips past the 14-character
                    // marker to find the next one.
                    while ((kk = t.IndexOf("Dest filename:", kk, StringComparison.Ordinal)) >= 0) { berkas++; kk += 14; }
                    // The first run-entries marker starts the time-based phase, and the start time
                    // is recorded only once.
                    if (!tahapDb && t.IndexOf("-- Run entries --", StringComparison.Ordinal) >= 0)
                    {
                        tahapDb = true;
                        mulaiDb = DateTime.Now;
                    }
                    if (t.IndexOf("Installation process succeeded", StringComparison.Ordinal) >= 0) selesaiOk = true;
                }

                if (!tahapDb)
                {
                    // Copying fills 2%..80% of the bar. For example, with 4000 of 8000 files done:
                    // 0.02 + 0.78 × 0.5 = 0.41. The value is capped at 0.80 even if more files
                    // appear, and the label changes once 7760 files (97%) are reached.
                    double prog = 0.02 + 0.78 * Math.Min(1.0, (double)berkas / totalBerkas);
                    Set(berkas < totalBerkas * 0.97 ? "Menyalin berkas aplikasi..." : "Menyelesaikan penyalinan...", prog);
                }
                else
                {
                    double det = (DateTime.Now - mulaiDb).TotalSeconds;
                    // perkiraan, deterministik: bergerak menuju 99% sepanjang waktu, tanpa loncatan
                    double t = 0.80 + 0.19 * (1.0 - Math.Exp(-det / 40.0));
                    // The label is chosen by elapsed seconds in this phase: under 25, under 55,
                    // and 55 or more.
                    Set(det < 25 ? "Menyiapkan database lokal..." : (det < 55 ? "Mengaktifkan layanan Eras School..." : "Menyelesaikan konfigurasi..."), t);
                }
            }
            catch { }
        }

        /// <summary>
        /// Fakes about 4 s of progress in 101 steps of 40 ms each. i / 26 picks the label: 0..25 →
        /// first, 26..51 → second, 52..77 → third, and 78..100 → fourth.
        /// </summary>
        private void SimulasiJalan()
        {
            string[] t = { "Menyalin berkas aplikasi...", "Menyiapkan database lokal...", "Mengaktifkan layanan Eras School...", "Menyelesaikan konfigurasi..." };
            for (int i = 0; i <= 100; i++)
            {
                Set(t[Math.Min(3, i / 26)], i / 100.0);
                Thread.Sleep(40);
            }
            GantiHalaman(3);
        }

        /// <summary>
        /// Called from the worker thread. The UI timer and OnPaint read these fields without any
        /// locking.
        /// </summary>
        private void Set(string t, double p) { tahap = t; Progres = p; }

        /// <summary>
        /// Hands Pindah to the UI thread with BeginInvoke, which does not wait, when called from
        /// the worker.
        /// </summary>
        private void GantiHalaman(int h)
        {
            if (InvokeRequired) BeginInvoke(new MethodInvoker(delegate { Pindah(h); }));
            else Pindah(h);
        }

        /// <summary>
        /// Each tick closes 12% of the remaining gap. From 0 toward a target of 1, the bar shows
        /// about 1 − 0.88^10 ≈ 0.72 after 10 ticks (0.33 s).
        /// </summary>
        private void PerbaruiProgres() { ProgresTampil += (Progres - ProgresTampil) * 0.12; }

        // ------------------------------------------------------------ gambar
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;

            Rectangle lat = new Rectangle(0, 0, Width, Height);
            using (LinearGradientBrush bg = new LinearGradientBrush(lat, Tema.Gelap1, Tema.Gelap2, 40f)) g.FillRectangle(bg, lat);

            Glow(g, new Point(690, 30), 340, Color.FromArgb(70, Tema.Vi));
            Glow(g, new Point(40, 470), 300, Color.FromArgb(50, Tema.Cy));

            GambarPanggung(g);
            GambarKartu(g);

            // The path is inset by one pixel so the outline stays inside the rounded window
            // region.
            using (GraphicsPath path = Tema.Bulat(new Rectangle(0, 0, Width - 1, Height - 1), 24))
            using (Pen pg = new Pen(Color.FromArgb(70, Tema.Cy), 1.2f))
                g.DrawPath(pg, path);

            // Draws the minimize dash and the close X. Their hit boxes in OnMouseDown use the same
            // coordinates.
            using (Pen pb = new Pen(Color.FromArgb(150, 255, 255, 255), 1.6f))
            {
                g.DrawLine(pb, 722, 26, 732, 26);
                g.DrawLine(pb, 756, 21, 766, 31);
                g.DrawLine(pb, 766, 21, 756, 31);
            }
        }

        /// <summary>
        /// Fills a circle of radius r whose colour fades from warna at the centre to fully
        /// transparent at the edge.
        /// </summary>
        private static void Glow(Graphics g, Point c, int r, Color warna)
        {
            using (GraphicsPath p = new GraphicsPath())
            {
                p.AddEllipse(c.X - r, c.Y - r, r * 2, r * 2);
                using (PathGradientBrush b = new PathGradientBrush(p))
                {
                    b.CenterColor = warna;
                    b.SurroundColors = new Color[] { Color.FromArgb(0, warna) };
                    g.FillPath(b, p);
                }
            }
        }

        /// <summary>
        /// Draws text one character at a time, centred on cx, with spasi extra pixels between
        /// letters. Spaces get a fixed 14 px instead of a measured width. The total includes
        /// spacing after the last letter, which is removed before centring.
        /// </summary>
        private static void Spasi(Graphics g, string teks, Font f, Brush b, float cx, float y, float spasi)
        {
            float total = 0;
            float[] l = new float[teks.Length];
            for (int i = 0; i < teks.Length; i++)
            {
                l[i] = teks[i] == ' ' ? 14 : g.MeasureString(teks[i].ToString(), f, 200, StringFormat.GenericTypographic).Width;
                total += l[i] + spasi;
            }
            float x = cx - (total - spasi) / 2f;
            for (int i = 0; i < teks.Length; i++)
            {
                g.DrawString(teks[i].ToString(), f, b, x, y, StringFormat.GenericTypographic);
                x += l[i] + spasi;
            }
        }

        /// <summary>
        /// Paints the 330 px left panel. naik bobs the emblem and rings up and down by up to 3 px.
        /// </summary>
        private void GambarPanggung(Graphics g)
        {
            float pusatX = 165;
            float naik = (float)(Math.Sin(Waktu * 1.4) * 3);
            float pusatY = 196 + naik;

            // lantai perspektif
            using (Pen garis = new Pen(Color.FromArgb(46, Tema.Cy), 1f))
            {
                for (int i = 0; i < 9; i++)
                {
                    // The offset (Waktu × 0.5) % 1 scrolls the lines down one slot every 2 s.
                    // Squaring h2 widens the gaps toward the bottom for perspective, so y runs
                    // from 322 to 472.
                    float h2 = (float)((i + (Waktu * 0.5) % 1) / 9);
                    float y2 = 322 + 150 * h2 * h2;
                    g.DrawLine(garis, 0, y2, 330, y2);
                }
                // Fifteen lines fan out from 8 px apart at y 322 to 62 px apart at y 480.
                for (int i = -7; i <= 7; i++)
                    g.DrawLine(garis, pusatX + i * 8, 322, pusatX + i * 62, 480);
            }

            // bayangan di bawah medali
            using (GraphicsPath bayang = new GraphicsPath())
            {
                bayang.AddEllipse(pusatX - 110, 300, 220, 46);
                using (PathGradientBrush pb = new PathGradientBrush(bayang))
                {
                    pb.CenterColor = Color.FromArgb(120, Tema.Cy);
                    pb.SurroundColors = new Color[] { Color.FromArgb(0, Tema.Cy) };
                    g.FillPath(pb, bayang);
                }
            }

            // partikel naik perlahan
            for (int i = 0; i < px.Length; i++)
            {
                // Positions advance inside the paint code, so particle speed depends on how often
                // the panel is repainted.
                py[i] -= pv[i];
                // A particle leaving the top reappears at the bottom with a new random x across
                // the panel.
                if (py[i] < -4) { py[i] = 520; px[i] = (float)(acak.NextDouble() * 330); }
                // Alpha twinkles between 60 and 150, and the + i offset keeps the particles out of
                // phase.
                int tr = (int)(60 + 90 * (0.5 + 0.5 * Math.Sin(Waktu * pu[i] + i)));
                using (SolidBrush sb = new SolidBrush(Color.FromArgb(tr, (i % 3 == 0) ? Tema.Vi : Tema.Cy)))
                    g.FillEllipse(sb, px[i], py[i], 2.4f + i % 3, 2.4f + i % 3);
            }

            // cahaya pusat
            Glow(g, new Point((int)pusatX, (int)pusatY), 150, Color.FromArgb(70, Tema.Bl));

            // cincin terputus berputar searah
            float arah = (float)(Waktu * 40);
            // arah turns 40° per second. The dashed cyan ring shows a 280° arc, and the three
            // violet 70° arcs, 120° apart, turn the other way at 1.6× that speed.
            using (Pen pg = new Pen(Color.FromArgb(170, Tema.Cy), 2.2f))
            {
                pg.DashStyle = DashStyle.Dash;
                g.DrawArc(pg, pusatX - 112, pusatY - 112, 224, 224, arah, 280);
            }
            // cincin ungu lawan arah
            using (Pen pg = new Pen(Color.FromArgb(200, Tema.Vi), 3f))
            {
                pg.StartCap = LineCap.Round; pg.EndCap = LineCap.Round;
                g.DrawArc(pg, pusatX - 96, pusatY - 96, 192, 192, -arah * 1.6f, 70);
                g.DrawArc(pg, pusatX - 96, pusatY - 96, 192, 192, -arah * 1.6f + 120, 70);
                g.DrawArc(pg, pusatX - 96, pusatY - 96, 192, 192, -arah * 1.6f + 240, 70);
            }
            using (Pen pg = new Pen(Color.FromArgb(120, Tema.Bl), 1.2f))
                g.DrawEllipse(pg, pusatX - 80, pusatY - 80, 160, 160);
            // 36 tick marks, 10° apart, rotate at half the ring speed; every third one is longer
            // and brighter.
            for (int i = 0; i < 36; i++)
            {
                double ang = (i * 10 + arah * 0.5) * Math.PI / 180.0;
                float r1 = 122, r2 = (i % 3 == 0) ? 132 : 127;
                using (Pen pp = new Pen(Color.FromArgb((i % 3 == 0) ? 190 : 100, Tema.Cy), 1.3f))
                    g.DrawLine(pp, pusatX + (float)Math.Cos(ang) * r1, pusatY + (float)Math.Sin(ang) * r1,
                        pusatX + (float)Math.Cos(ang) * r2, pusatY + (float)Math.Sin(ang) * r2);
            }

            // medali bertema
            float skala = 1.05f;
            // The emblem sits 6 px above the ring centre.
            pusatY -= 6;
            PointF[] kepala = {
                new PointF(pusatX, pusatY - 40 * skala),
                new PointF(pusatX + 56 * skala, pusatY - 12 * skala),
                new PointF(pusatX, pusatY + 16 * skala),
                new PointF(pusatX - 56 * skala, pusatY - 12 * skala),
            };
            PointF[] buku = {
                new PointF(pusatX - 30 * skala, pusatY + 2 * skala),
                new PointF(pusatX, pusatY + 16 * skala),
                new PointF(pusatX + 30 * skala, pusatY + 2 * skala),
                new PointF(pusatX + 30 * skala, pusatY + 28 * skala),
                new PointF(pusatX, pusatY + 42 * skala),
                new PointF(pusatX - 30 * skala, pusatY + 28 * skala),
            };
            // kedip scales the emblem's alpha between 0.76 and 1.0, flickering at 17 rad/s.
            float kedip = (float)(0.88 + 0.12 * Math.Sin(Waktu * 17));
            using (GraphicsPath ikon = new GraphicsPath())
            {
                ikon.AddPolygon(kepala);
                ikon.AddPolygon(buku);
                ikon.AddRectangle(new RectangleF(pusatX + 49 * skala, pusatY - 10 * skala, 4 * skala, 42 * skala));
                ikon.AddEllipse(pusatX + 46 * skala, pusatY + 30 * skala, 10 * skala, 10 * skala);
                RectangleF ga = new RectangleF(pusatX - 60 * skala, pusatY - 44 * skala, 120 * skala, 90 * skala);
                using (LinearGradientBrush lg = new LinearGradientBrush(ga, Color.FromArgb((int)(210 * kedip), Tema.Cy), Color.FromArgb((int)(190 * kedip), Tema.Vi), 70f))
                    g.FillPath(lg, ikon);
                using (Pen pk = new Pen(Color.FromArgb(230, 190, 255, 245), 1.4f)) g.DrawPath(pk, ikon);
                // goresan dalam ikon
                GraphicsState st = g.Save();
                // Clips to the emblem shape so the stripes and the moving band stay inside it.
                // g.Restore below removes the clip for later drawing.
                g.SetClip(ikon, CombineMode.Intersect);
                using (Pen pk = new Pen(Color.FromArgb(48, 255, 255, 255), 1f))
                    for (float yy = pusatY - 44 * skala; yy < pusatY + 46 * skala; yy += 3.2f)
                        g.DrawLine(pk, pusatX - 60 * skala, yy, pusatX + 60 * skala, yy);
                // sapuan cahaya bergerak
                float s = (float)((Waktu * 0.55) % 1) * (92 * skala);
                // A 24 px band whose brightness peaks at its middle sweeps down across about 97 px
                // of the emblem every 1/0.55 ≈ 1.8 s.
                using (LinearGradientBrush lg = new LinearGradientBrush(new RectangleF(pusatX - 60 * skala, pusatY - 44 * skala + s - 12, 120 * skala, 24), Color.FromArgb(0, 255, 255, 255), Color.FromArgb(150, 255, 255, 255), 90f))
                {
                    ColorBlend cb = new ColorBlend(3);
                    cb.Colors = new Color[] { Color.FromArgb(0, 255, 255, 255), Color.FromArgb(190, 255, 255, 255), Color.FromArgb(0, 255, 255, 255) };
                    cb.Positions = new float[] { 0f, 0.5f, 1f };
                    lg.InterpolationColors = cb;
                    g.FillRectangle(lg, pusatX - 60 * skala, pusatY - 44 * skala + s - 12, 120 * skala, 24);
                }
                g.Restore(st);
            }

            // nama produk yang bersinar
            using (Font f1 = new Font("Segoe UI Semibold", 21f, FontStyle.Bold))
            using (LinearGradientBrush lgc = new LinearGradientBrush(new RectangleF(60, 340, 210, 36), Color.White, Tema.Cy, 0f))
                Spasi(g, "ERAS SCHOOL", f1, lgc, 165, 338, 5);
            // Subtitle and version line, centred across the 330 px panel.
            using (Font f2 = new Font("Segoe UI", 9.5f))
            using (SolidBrush sb = new SolidBrush(Color.FromArgb(200, 200, 215, 255)))
            {
                StringFormat t = new StringFormat(); t.Alignment = StringAlignment.Center;
                g.DrawString("Platform Sekolah Cerdas", f2, sb, new RectangleF(0, 376, 330, 20), t);
            }
            using (Font f3 = new Font("Segoe UI", 8.5f))
            using (SolidBrush sb = new SolidBrush(Color.FromArgb(120, 190, 205, 255)))
            {
                StringFormat t = new StringFormat(); t.Alignment = StringAlignment.Center;
                g.DrawString("v" + versi + "  •  siap dipakai tanpa internet", f3, sb, new RectangleF(0, 400, 330, 18), t);
            }
        }

        /// <summary>
        /// Fills and outlines the card, then draws the content for Halaman. Page 4 is the final
        /// else, so any value above 3 draws the failure page.
        /// </summary>
        private void GambarKartu(Graphics g)
        {
            using (GraphicsPath path = Tema.Bulat(kartu, 22))
            {
                using (SolidBrush isi = new SolidBrush(Color.FromArgb(18, 255, 255, 255))) g.FillPath(isi, path);
                using (LinearGradientBrush batas = new LinearGradientBrush(kartu, Color.FromArgb(150, Tema.Cy), Color.FromArgb(150, Tema.Vi), 45f))
                using (Pen pn = new Pen(batas, 1.2f)) g.DrawPath(pn, path);
            }

            // Text origin inside the card: (366, 72).
            int x = kartu.X + 30, y = kartu.Y + 26;
            StringFormat kiri = new StringFormat();
            using (Font judul = new Font("Segoe UI Semibold", 22f, FontStyle.Bold))
            using (Font isi = new Font("Segoe UI", 10f))
            using (SolidBrush terang = new SolidBrush(Tema.Teks))
            using (SolidBrush redup = new SolidBrush(Tema.TeksRedup))
            {
                if (Halaman == 0)
                {
                    // In update mode, the title and description change to the update wording.
                    g.DrawString(folderTerpasang != null ? "Perbarui Eras School" : "Selamat datang", judul, terang, x, y);
                    g.DrawString(folderTerpasang != null
                        ? "Aplikasi sudah terpasang. Pembaruan hanya mengganti aplikasi; data sekolah Anda tetap aman."
                        : "Pasang Eras School untuk mengelola rapor, nilai, dan data sekolah.", isi, redup,
                        new RectangleF(x, y + 44, kartu.Width - 60, 56));

                    string[] fitur = { "Rapor Kurikulum Merdeka dan penilaian", "Data pokok format Dapodik", "Bisa dipakai tanpa internet, sinkron kemudian", "Rapor dan nota berkode QR keaslian" };
                    for (int i = 0; i < fitur.Length; i++)
                    {
                        // Feature rows are 48 px apart starting at y + 122, each with a rounded 34
                        // px badge and a tick mark drawn as three points.
                        int ya = y + 122 + i * 48;
                        Rectangle lp = new Rectangle(x, ya, 34, 34);
                        using (GraphicsPath pb = Tema.Bulat(lp, 10))
                        {
                            using (LinearGradientBrush lg = new LinearGradientBrush(lp, Color.FromArgb(120, Tema.Bl), Color.FromArgb(120, Tema.Vi), 45f)) g.FillPath(lg, pb);
                            using (Pen pl = new Pen(Color.FromArgb(120, Tema.Cy), 1f)) g.DrawPath(pl, pb);
                        }
                        using (Pen centang = new Pen(Tema.Cy, 2.2f))
                        {
                            centang.StartCap = LineCap.Round; centang.EndCap = LineCap.Round;
                            g.DrawLines(centang, new PointF[] { new PointF(x + 9, ya + 18), new PointF(x + 15, ya + 24), new PointF(x + 26, ya + 11) });
                        }
                        g.DrawString(fitur[i], isi, terang, x + 48, ya + 8);
                    }
                }
                else if (Halaman == 1)
                {
                    // The title font comes from Pas.Muat, given the text, the title font's family,
                    // size and style, and a width of kartu.Width − 64. It is disposed right after
                    // drawing.
                    using (Font f = Pas.Muat(g, "Pengaturan pemasangan", judul.FontFamily.Name, judul.Size, judul.Style, kartu.Width - 64))
                        g.DrawString("Pengaturan pemasangan", f, terang, x, y);
                    // Label heights sit 20 px or so above the matching controls placed in Bangun
                    // (folder box at +90, zones at +206, server at +272).
                    if (folderTerpasang == null)
                    {
                        using (Font lb = new Font("Segoe UI Semibold", 8.5f, FontStyle.Bold))
                        {
                            g.DrawString("FOLDER PEMASANGAN", lb, redup, x, kartu.Y + 70);
                            g.DrawString("ZONA WAKTU", lb, redup, x, kartu.Y + 184);
                            g.DrawString("ALAMAT SERVER PUSAT (BOLEH DIKOSONGKAN)", lb, redup, x, kartu.Y + 250);
                        }
                    }
                    else
                    {
                        g.DrawString("Terpasang di:\n" + folderTerpasang, isi, redup, new RectangleF(x, y + 54, kartu.Width - 60, 60));
                        g.DrawString("Pengaturan jaringan, zona waktu, dan server tetap seperti sebelumnya.", isi, redup, new RectangleF(x, y + 112, kartu.Width - 60, 50));
                    }
                }
                else if (Halaman == 2)
                {
                    g.DrawString("Sedang memasang", judul, terang, x, y);
                    g.DrawString(tahap, isi, redup, x, y + 44);

                    // The percentage is the rounded displayed value; for example, 0.416 shows as
                    // 42%.
                    using (Font persen = new Font("Segoe UI Semibold", 40f, FontStyle.Bold))
                    using (LinearGradientBrush lg = new LinearGradientBrush(new RectangleF(x, y + 90, 200, 70), Tema.Cy, Tema.Vi, 0f))
                        g.DrawString(((int)Math.Round(ProgresTampil * 100)).ToString() + "%", persen, lg, x - 2, y + 82);

                    // batang kemajuan
                    Rectangle lat = new Rectangle(x, y + 168, kartu.Width - 60, 14);
                    using (GraphicsPath pbat = Tema.Bulat(lat, 7)) using (SolidBrush sb = new SolidBrush(Color.FromArgb(30, 255, 255, 255))) g.FillPath(sb, pbat);
                    // The fill is clamped to 2%..100% of the 384 px track and is never narrower
                    // than 14 px, so the radius-7 rounded shape stays valid. At 0.5, the fill is
                    // 192 px.
                    int lebar = (int)(lat.Width * Math.Max(0.02, Math.Min(1.0, ProgresTampil)));
                    Rectangle kemajuan = new Rectangle(lat.X, lat.Y, Math.Max(14, lebar), lat.Height);
                    using (GraphicsPath pk = Tema.Bulat(kemajuan, 7))
                    {
                        using (LinearGradientBrush lg = new LinearGradientBrush(kemajuan, Tema.Bl, Tema.Cy, 0f)) g.FillPath(lg, pk);
                        GraphicsState st = g.Save();
                        g.SetClip(pk, CombineMode.Intersect);
                        // The sheen moves from 60 px left of the fill to 60 px past its end once
                        // every 1/0.7 ≈ 1.4 s.
                        float dorong = (float)((Waktu * 0.7) % 1) * (kemajuan.Width + 120) - 60;
                        using (LinearGradientBrush lg = new LinearGradientBrush(new RectangleF(kemajuan.X + dorong, kemajuan.Y, 60, kemajuan.Height), Color.FromArgb(0, 255, 255, 255), Color.FromArgb(160, 255, 255, 255), 0f))
                        {
                            ColorBlend cb = new ColorBlend(3);
                            cb.Colors = new Color[] { Color.FromArgb(0, 255, 255, 255), Color.FromArgb(170, 255, 255, 255), Color.FromArgb(0, 255, 255, 255) };
                            cb.Positions = new float[] { 0f, 0.5f, 1f };
                            lg.InterpolationColors = cb;
                            g.FillRectangle(lg, kemajuan.X + dorong, kemajuan.Y, 60, kemajuan.Height);
                        }
                        g.Restore(st);
                    }

                    // daftar langkah
                    string[] langkah = { "Menyalin berkas aplikasi", "Menyiapkan database lokal", "Mengaktifkan layanan", "Menyelesaikan konfigurasi" };
                    // The thresholds follow BacaLog's phases. A step counts as done once the
                    // displayed value reaches its threshold (0.001 tolerance), and the first step
                    // not yet done is the current one. Because time-based progress stays below
                    // 0.99, the last step completes only after 1.0 is set.
                    double[] ambang = { 0.80, 0.88, 0.95, 0.995 };
                    for (int i = 0; i < langkah.Length; i++)
                    {
                        int ya = y + 208 + i * 30;
                        bool lewat = ProgresTampil >= ambang[i] - 0.001;
                        bool sedang = !lewat && (i == 0 || ProgresTampil >= ambang[i - 1] - 0.001);
                        using (SolidBrush b = new SolidBrush(lewat ? Tema.Cy : (sedang ? Tema.Emas : Color.FromArgb(70, 255, 255, 255)))) g.FillEllipse(b, x, ya + 5, 12, 12);
                        if (sedang)
                        {
                            // The current step's ring pulses between alpha 20 and 220.
                            int nyala = (int)(120 + 100 * Math.Sin(Waktu * 6));
                            using (Pen p = new Pen(Color.FromArgb(nyala, Tema.Emas), 1.5f)) g.DrawEllipse(p, x - 4, ya + 1, 20, 20);
                        }
                        g.DrawString(langkah[i], isi, (lewat || sedang) ? terang : redup, x + 26, ya + 1);
                    }
                }
                else if (Halaman == 3)
                {
                    // The success badge is centred horizontally in the card, 130 px below its top.
                    // Two violet arcs circle it at 90° per second around a white tick.
                    float cx = kartu.X + kartu.Width / 2f, cy = kartu.Y + 130;
                    Glow(g, new Point((int)cx, (int)cy), 110, Color.FromArgb(90, Tema.Cy));
                    using (Pen p = new Pen(Color.FromArgb(220, Tema.Cy), 3f)) g.DrawEllipse(p, cx - 52, cy - 52, 104, 104);
                    using (Pen p = new Pen(Color.FromArgb(200, Tema.Vi), 3f)) { p.StartCap = LineCap.Round; p.EndCap = LineCap.Round; g.DrawArc(p, cx - 62, cy - 62, 124, 124, (float)(Waktu * 90), 90); g.DrawArc(p, cx - 62, cy - 62, 124, 124, (float)(Waktu * 90) + 180, 90); }
                    using (Pen p = new Pen(Color.White, 6f)) { p.StartCap = LineCap.Round; p.EndCap = LineCap.Round; p.LineJoin = LineJoin.Round; g.DrawLines(p, new PointF[] { new PointF(cx - 24, cy + 2), new PointF(cx - 6, cy + 20), new PointF(cx + 26, cy - 18) }); }
                    StringFormat tengah = new StringFormat(); tengah.Alignment = StringAlignment.Center;
                    g.DrawString("Siap digunakan", judul, terang, new RectangleF(kartu.X, kartu.Y + 210, kartu.Width, 50), tengah);
                    g.DrawString("Pintasan sudah dibuat di desktop dan Start Menu.\nBuka aplikasi lalu registrasi dengan kode Anda.", isi, redup, new RectangleF(kartu.X + 24, kartu.Y + 262, kartu.Width - 48, 60), tengah);
                }
                else
                {
                    g.DrawString("Pemasangan gagal", judul, terang, x, y);
                    // The error text gets up to 120 px of height before the hint below it.
                    using (SolidBrush sb = new SolidBrush(Color.FromArgb(255, 150, 150)))
                        g.DrawString(pesanGalat, isi, sb, new RectangleF(x, y + 54, kartu.Width - 60, 120));
                    g.DrawString("Tutup aplikasi lain yang memakai folder Eras School, lalu jalankan pemasang lagi.", isi, redup, new RectangleF(x, y + 150, kartu.Width - 60, 60));
                }
            }
        }

        /// <summary>
        /// The close box spans x 750..774, y 14..38, and is ignored during a real install. The
        /// minimize box spans x 714..740. Any other left press sends WM_NCLBUTTONDOWN with
        /// HTCAPTION, so the system drags the window as if its caption were held.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (e.X > 750 && e.X < 774 && e.Y > 14 && e.Y < 38) { if (Halaman == 2 && !simulasi) return; Close(); return; }
                if (e.X > 714 && e.X < 740 && e.Y > 14 && e.Y < 38) { WindowState = FormWindowState.Minimized; return; }
                ReleaseCapture(); SendMessage(Handle, 0xA1, 0x2, 0);
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Blocks every kind of close, including Alt+F4, while a real install runs on page 2,
        /// because the worker and the setup process are still active.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (Halaman == 2 && !simulasi)
            {
                e.Cancel = true;
                MessageBox.Show(this, "Pemasangan sedang berjalan. Mohon tunggu sampai selesai.", "Eras School", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else base.OnFormClosing(e);
        }

        /// <summary>Merekam setiap halaman menjadi PNG, memakai gambar yang sama dengan layar.</summary>
        public void Rekam(string folder)
        {
            // Fixed clock and progress values make the screenshots the same on every run.
            Directory.CreateDirectory(folder);
            Waktu = 1.7;
            Progres = 0.62;
            ProgresTampil = 0.62;
            tahap = "Menyiapkan database lokal...";
            // The handle must exist and the form must be shown for DrawToBitmap to render the
            // painted surface and the child controls.
            CreateControl();
            Show();
            for (int h = 0; h <= 4; h++)
            {
                // Ticking the agreement triggers Berubah, so page 1 shows the install button
                // enabled.
                if (h == 1) cekSetuju.Dicentang = true;
                Pindah(h);
                // Set on every pass so page 4 has error text to show.
                pesanGalat = "Contoh pesan galat.";
                // Processes pending layout and paint messages before the capture.
                Application.DoEvents();
                using (Bitmap bmp = new Bitmap(Width, Height))
                {
                    DrawToBitmap(bmp, new Rectangle(0, 0, Width, Height));
                    // Saves one file per page, halaman0.png through halaman4.png.
                    bmp.Save(Path.Combine(folder, "halaman" + h + ".png"), System.Drawing.Imaging.ImageFormat.Png);
                }
            }
        }
    }

}
