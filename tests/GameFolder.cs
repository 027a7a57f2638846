/*
 * Builds throwaway game folders in the byte layout DGPVolume reads, plus the registry value
 * DGPHelper reads. An index file is a ushort container count and an optional ushort mark. Then,
 * for each container, it holds a ushort file count, a length-prefixed name, a byte and the uint
 * header length, followed by each file's name, uint size and file time. Each container file gets
 * its header and then the file contents back to back. Every file written ends with the MD5 of its
 * bytes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

/// <summary>
/// Writes a small game folder in the .dgp layout: data0000.dgp (with an edition mark) indexes
/// data0001.dgp and data0002.dgp; patch0000.dgp (without) indexes patch0001.dgp. ui\menu\title.txt
/// stands in both indexes. Each inner file holds "name@container".
/// </summary>
static class GameFolder
{
    /// <summary>
    /// Fixed so expected times are stable; file j of a container is stamped Date plus j days.
    /// </summary>
    public static readonly DateTime Date = new DateTime(2012, 3, 1, 13, 5, 0);

    public static string NewDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static string Write()
    {
        string dir = NewDir();
        // data0001.dgp starts with 4 zero bytes and data0002.dgp with a 16-byte header, so their
        // first files lie at offsets 4 and 16.
        WriteIndex(dir, "data", 20000, new[] { new byte[4], Concat(BitConverter.GetBytes(1u), Str("pack")) },
            new[] { "readme.txt", @"ui\fonts\main.gfx", @"ui\menu\title.txt" },
            new[] { @"sound\se\click.wav", @"ui\menu\help.txt" });
        WriteIndex(dir, "patch", 0, new[] { new byte[4] },
            new[] { @"scripts\start.lua", @"ui\menu\title.txt" });
        return dir;
    }

    /// <summary>
    /// Writes the game's InstallLocation where DGPHelper reads it (under Mono, into the folder
    /// that MONO_REGISTRY_PATH names); null removes the key.
    /// </summary>
    public static void SetInstallLocation(string dir)
    {
        const string name = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\Steam App 18500";
        using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
        {
            if (dir == null)
            {
                // Passing false makes a missing key no error, so clearing twice does not throw.
                hklm.DeleteSubKey(name, false);
                return;
            }
            using (RegistryKey key = hklm.CreateSubKey(name))
            {
                key.SetValue("InstallLocation", dir);
            }
        }
    }

    public static byte[] Content(string name, string container)
    {
        return Encoding.ASCII.GetBytes(name + "@" + container);
    }

    /// <summary>The bytes and the MD5 of the bytes, as every .dgp file ends.</summary>
    public static byte[] Hashed(byte[] data)
    {
        using (MD5 md5 = MD5.Create())
        {
            return Concat(data, md5.ComputeHash(data));
        }
    }

    static void WriteIndex(string dir, string prefix, ushort mark, byte[][] headers, params string[][] containers)
    {
        MemoryStream index = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(index);
        writer.Write((ushort)containers.Length);
        // A mark of 0 is not written, so the patch index has its first container record right
        // after the count.
        if (mark != 0) writer.Write(mark);
        for (int i = 0; i < containers.Length; i++)
        {
            string container = string.Format("{0}{1:d4}.dgp", prefix, i + 1);
            MemoryStream data = new MemoryStream();
            data.Write(headers[i], 0, headers[i].Length);
            writer.Write((ushort)containers[i].Length);
            // The index records prefix plus i (data0, data1), while the file on disk is prefix
            // plus i + 1 in four digits (data0001.dgp, data0002.dgp).
            writer.Write(Str(prefix + i));
            writer.Write((byte)(i + 1));
            // This header length is what the index stores as the container's data offset.
            writer.Write((uint)headers[i].Length);
            for (int j = 0; j < containers[i].Length; j++)
            {
                byte[] content = Content(containers[i][j], container);
                data.Write(content, 0, content.Length);
                writer.Write(Str(containers[i][j]));
                writer.Write((uint)content.Length);
                // ToFileTime converts the local time to an 8-byte Windows file time.
                writer.Write(Date.AddDays(j).ToFileTime());
            }
            File.WriteAllBytes(Path.Combine(dir, container), Hashed(data.ToArray()));
        }
        File.WriteAllBytes(Path.Combine(dir, prefix + "0000.dgp"), Hashed(index.ToArray()));
    }

    static byte[] Str(string s)
    {
        // The prefix counts characters, not bytes: "pack" becomes 4 + 8 = 12 bytes.
        return Concat(BitConverter.GetBytes((uint)s.Length), Encoding.Unicode.GetBytes(s));
    }

    static byte[] Concat(byte[] a, byte[] b)
    {
        byte[] all = new byte[a.Length + b.Length];
        a.CopyTo(all, 0);
        b.CopyTo(all, a.Length);
        return all;
    }
}
