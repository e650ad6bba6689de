using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace SchoolOSPemasang
{
    /// <summary>Installs through inti.exe as the window embeds it (the stand-in in stubs/inti here).</summary>
    public class PasangTests
    {
        private const string Kunci = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{6B1D2E54-9C7A-4F0B-8E3D-5A0C2F7B19D4}_is1";

        [Fact]
        public void PasangBaruMenyimpanPengaturanDanMendaftar()
        {
            string folder = Path.Combine(Uji.Sementara(), "SchoolOS");
            try
            {
                using (JendelaUtama j = Uji.Buka(false, false))
                {
                    Uji.Klik(j, "btnMulai");
                    Uji.Ambil<KotakIsian>(j, "kotakFolder").Isi.Text = folder;
                    Uji.Klik(j, "cekLan");
                    Uji.Klik(Uji.Ambil<PilTombol[]>(j, "zona")[1]);
                    Uji.Ambil<KotakIsian>(j, "kotakPusat").Isi.Text = "https://pusat.sekolah.test";
                    Uji.Pasang(j);
                    Assert.Equal(3, j.Halaman);
                    Uji.Klik(j, "btnBuka");
                    Assert.True(j.IsDisposed);
                }
                string pengaturan = File.ReadAllText(Path.Combine(folder, "pengaturan.ini"));
                Assert.Contains("Lan=1", pengaturan);
                Assert.Contains("Zona=Asia/Makassar", pengaturan);
                Assert.Contains("Pusat=https://pusat.sekolah.test", pengaturan);
                using (RegistryKey u = Registry.LocalMachine.OpenSubKey(Kunci))
                    Assert.Equal(folder, u.GetValue("Inno Setup: App Path"));
            }
            finally { Registry.LocalMachine.DeleteSubKeyTree(Kunci, false); }
        }

        [Fact]
        public void PerbaruiMembiarkanPengaturanKecualiDenganBaru()
        {
            string folder = Uji.Sementara();
            string pengaturan = Path.Combine(folder, "pengaturan.ini");
            File.WriteAllText(pengaturan, "Lan=1\r\nZona=Asia/Jakarta\r\nPusat=\r\n");
            try
            {
                using (RegistryKey u = Registry.LocalMachine.CreateSubKey(Kunci)) u.SetValue("Inno Setup: App Path", folder);
                using (JendelaUtama b = Uji.Buka(false, true))
                {
                    Uji.Klik(b, "btnMulai");
                    Assert.True(Uji.Ambil<Control>(b, "kotakFolder").Visible);
                }
                using (JendelaUtama j = Uji.Buka(false, false))
                {
                    Assert.Equal("Perbarui Eras School", Uji.Ambil<Control>(j, "btnMulai").Text);
                    Uji.Klik(j, "btnMulai");
                    Assert.False(Uji.Ambil<Control>(j, "kotakFolder").Visible);
                    Uji.Pasang(j);
                    Assert.Equal(3, j.Halaman);
                }
                Assert.Equal("Lan=1\r\nZona=Asia/Jakarta\r\nPusat=\r\n", File.ReadAllText(pengaturan));
                Assert.True(File.Exists(Path.Combine(folder, "unins000.exe")));
            }
            finally { Registry.LocalMachine.DeleteSubKeyTree(Kunci, false); }
        }

        [Fact]
        public void FolderTakTerbuatBerakhirGagalDenganKodeDanLog()
        {
            string berkas = Path.Combine(Uji.Sementara(), "berkas");
            File.WriteAllText(berkas, "");
            using (JendelaUtama j = Uji.Buka(false, false))
            {
                Uji.Klik(j, "btnMulai");
                Uji.Ambil<KotakIsian>(j, "kotakFolder").Isi.Text = Path.Combine(berkas, "SchoolOS");
                Uji.Pasang(j);
                Assert.Equal(4, j.Halaman);
                Assert.Contains("kode 4", Uji.Ambil<string>(j, "pesanGalat"));
                Assert.Contains("Fatal exception", File.ReadAllText(Uji.Ambil<string>(j, "jalanLog")));
                Uji.Klik(j, "btnLog");
            }
            Assert.Null(Registry.LocalMachine.OpenSubKey(Kunci));
        }

        [Fact]
        public void BacaLogMenyalinMenurutBerkasLaluMenurutWaktu()
        {
            using (JendelaUtama j = new JendelaUtama(false, false))
            {
                string log = Path.Combine(Uji.Sementara(), "pasang.log");
                typeof(JendelaUtama).GetField("jalanLog", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(j, log);
                MethodInfo baca = typeof(JendelaUtama).GetMethod("BacaLog", BindingFlags.NonPublic | BindingFlags.Instance);
                // 4000 of the 8000 files, then 2000 more read from where the last poll stopped.
                File.WriteAllText(log, new StringBuilder().Insert(0, "Dest filename: x\r\n", 4000).ToString());
                baca.Invoke(j, null);
                Assert.Equal(0.41, j.Progres, 3);
                File.AppendAllText(log, new StringBuilder().Insert(0, "Dest filename: x\r\n", 2000).ToString());
                baca.Invoke(j, null);
                Assert.Equal(0.605, j.Progres, 3);
                File.AppendAllText(log, "-- Run entries --\r\n");
                baca.Invoke(j, null);
                Assert.InRange(j.Progres, 0.80, 0.81);
                Assert.Equal("Menyiapkan database lokal...", Uji.Ambil<string>(j, "tahap"));
            }
        }
    }
}
