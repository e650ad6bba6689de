// Stand-in for inti.exe, the core installer (an Inno Setup package) that a Windows release embeds.
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace SchoolOSPemasang
{
    internal static class Inti
    {
        private const string Kunci = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{6B1D2E54-9C7A-4F0B-8E3D-5A0C2F7B19D4}_is1";

        private static int Main(string[] arg)
        {
            string jalanLog = null, folder = null, lan = "0", zona = "", pusat = "";
            // /VERYSILENT /SUPPRESSMSGBOXES /NORESTART /SP- ask for the silent run that this one always is.
            foreach (string a in arg)
            {
                if (a.StartsWith("/LOG=", StringComparison.OrdinalIgnoreCase)) jalanLog = a.Substring(5);
                if (a.StartsWith("/DIR=", StringComparison.OrdinalIgnoreCase)) folder = a.Substring(5);
                if (a.StartsWith("/Lan=", StringComparison.OrdinalIgnoreCase)) lan = a.Substring(5);
                if (a.StartsWith("/Zona=", StringComparison.OrdinalIgnoreCase)) zona = a.Substring(6);
                if (a.StartsWith("/Pusat=", StringComparison.OrdinalIgnoreCase)) pusat = a.Substring(7);
            }

            // The window reads the log while it grows, so it is shared for reading and flushed a line at a time.
            Stream s = jalanLog == null ? Stream.Null : new FileStream(jalanLog, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
            using (StreamWriter log = new StreamWriter(s))
            {
                log.AutoFlush = true;
                try
                {
                    using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                    {
                        // Without /DIR this is an update of the registered install, else a default folder.
                        if (folder == null)
                            using (RegistryKey u = hklm.OpenSubKey(Kunci))
                                if (u != null) folder = (string)u.GetValue("Inno Setup: App Path");
                        if (folder == null) folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "ErasSchool");
                        log.WriteLine("Dest dir: " + folder);
                        Directory.CreateDirectory(folder);

                        // An update keeps the school's settings as they are.
                        string pengaturan = Path.Combine(folder, "pengaturan.ini");
                        log.WriteLine("Dest filename: " + pengaturan);
                        if (File.Exists(pengaturan)) log.WriteLine("Skipping: the file already exists.");
                        else File.WriteAllText(pengaturan, "Lan=" + lan + "\r\nZona=" + zona + "\r\nPusat=" + pusat + "\r\n");

                        string unins = Path.Combine(folder, "unins000.exe");
                        log.WriteLine("Dest filename: " + unins);
                        File.Copy(Assembly.GetExecutingAssembly().Location, unins, true);

                        using (RegistryKey u = hklm.CreateSubKey(Kunci)) u.SetValue("Inno Setup: App Path", folder);
                        log.WriteLine("-- Run entries --");
                        log.WriteLine("Installation process succeeded.");
                        return 0;
                    }
                }
                catch (Exception e)
                {
                    // Inno Setup's exit code for a fatal error during installation.
                    log.WriteLine("Fatal exception during installation process: " + e.Message);
                    return 4;
                }
            }
        }
    }
}
