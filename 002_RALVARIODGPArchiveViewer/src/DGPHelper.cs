using System.IO;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace RALVARIO.DGP
{
    public static class DGPHelper
    {
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\Steam App 18500";

        /// <summary>
        /// ゲームのインストール先。"" when the game is not installed.
        /// </summary>
        public static string GetInstallLocation()
        {
            using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            using (RegistryKey key = hklm.OpenSubKey(UninstallKey))
            {
                return (key == null) ? "" : (key.GetValue("InstallLocation", "") as string ?? "");
            }
        }

        /// <summary>
        /// 索引ファイル名の接頭辞：data0000.dgp gives data.
        /// </summary>
        public static string GetDGPFileNamePrefix(string name)
        {
            string bare = Path.GetFileNameWithoutExtension(name);
            return bare.Substring(0, bare.Length - "0000".Length);
        }

        /// <summary>
        /// The hash that ends a container or an index: the MD5 of the stream from its start to its
        /// end.
        /// </summary>
        public static byte[] ComputeDgpHash(Stream stream)
        {
            stream.Seek(0, SeekOrigin.Begin);
            using (MD5 md5 = MD5.Create())
            {
                return md5.ComputeHash(stream);
            }
        }
    }
}
