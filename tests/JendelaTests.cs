using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace SchoolOSPemasang
{
    public class JendelaTests
    {
        [Fact]
        public void MulaiDanKembaliBerpindahHalaman()
        {
            using (JendelaUtama j = Uji.Buka(false, false))
            {
                Assert.Equal(0, j.Halaman);
                Assert.Equal(new Size(800, 520), j.ClientSize);
                Uji.Klik(j, "btnMulai");
                Assert.Equal(1, j.Halaman);
                Assert.True(Uji.Ambil<Control>(j, "kotakFolder").Visible);
                Uji.Klik(j, "btnKembali");
                Assert.Equal(0, j.Halaman);
                Assert.False(Uji.Ambil<Control>(j, "kotakFolder").Visible);
            }
        }

        [Fact]
        public void PasangAktifHanyaSelamaSetujuDicentang()
        {
            using (JendelaUtama j = Uji.Buka(false, false))
            {
                Uji.Klik(j, "btnMulai");
                Control pasang = Uji.Ambil<Control>(j, "btnPasang");
                Assert.False(pasang.Enabled);
                Uji.Klik(pasang);
                Assert.Equal(1, j.Halaman);
                Uji.Klik(j, "cekSetuju");
                Assert.True(pasang.Enabled);
                Uji.Klik(j, "cekSetuju");
                Assert.False(pasang.Enabled);
            }
        }

        [Fact]
        public void ZonaHanyaSatuTerpilih()
        {
            using (JendelaUtama j = Uji.Buka(false, false))
            {
                Uji.Klik(j, "btnMulai");
                PilTombol[] zona = Uji.Ambil<PilTombol[]>(j, "zona");
                Assert.True(zona[2].Terpilih);
                Uji.Klik(zona[0]);
                Assert.True(zona[0].Terpilih);
                Assert.False(zona[1].Terpilih);
                Assert.False(zona[2].Terpilih);
            }
        }

        [Fact]
        public void BacaMenampilkanLisensi()
        {
            using (JendelaUtama j = Uji.Buka(false, false))
            {
                Uji.Klik(j, "btnMulai");
                StringBuilder dialog = Uji.SaatDialog();
                Uji.Klik(j, "btnLisensi");
                Assert.Contains("PERJANJIAN LISENSI", dialog.ToString());
            }
        }

        [Fact]
        public void UjiBerjalanSampaiSelesaiDanBolehDitutup()
        {
            using (JendelaUtama j = Uji.Buka(true, false))
            {
                Uji.Klik(j, "btnMulai");
                Uji.Pasang(j);
                Assert.Equal(3, j.Halaman);
            }
            JendelaUtama k = Uji.Buka(true, false);
            Uji.Klik(k, "btnMulai");
            Uji.Klik(k, "cekSetuju");
            Uji.Klik(k, "btnPasang");
            k.Close();
            Assert.True(k.IsDisposed);
        }

        [Fact]
        public void RekamMenulisLimaHalaman()
        {
            string d = Uji.Sementara();
            MethodInfo main = typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.Equal(0, main.Invoke(null, new object[] { new string[] { "/rekam", d } }));
            for (int h = 0; h <= 4; h++) Assert.True(File.Exists(Path.Combine(d, "halaman" + h + ".png")));
        }

        [Fact]
        public void TepiJendelaMenggeserDanMenutup()
        {
            JendelaUtama j = Uji.Buka(false, false);
            MethodInfo tekan = typeof(JendelaUtama).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
            // A drag on the ground goes through user32's stand-in and leaves the window open.
            tekan.Invoke(j, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 100, 300, 0) });
            Assert.False(j.IsDisposed);
            // During a real install the cross is ignored, and any other close is refused with a message.
            j.Halaman = 2;
            tekan.Invoke(j, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 762, 26, 0) });
            Assert.False(j.IsDisposed);
            StringBuilder pesan = Uji.SaatDialog();
            j.Close();
            Assert.False(j.IsDisposed);
            Assert.Contains("Eras School", pesan.ToString());
            j.Halaman = 3;
            tekan.Invoke(j, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 762, 26, 0) });
            Assert.True(j.IsDisposed);
        }
    }
}
