/*
 * Checks DGPVolume against the folder GameFolder writes: it reads an index with and without its
 * mark and writes one back byte for byte. It also checks that DGPHelper takes the install location
 * from the registry.
 */
using System;
using System.IO;
using System.Linq;
using RALVARIO.DGP;
using Xunit;

public class DGPTests
{
    [Fact]
    public void SavedIndexIsTheLoadedOneFollowedByItsHash()
    {
        string dir = GameFolder.Write();
        byte[] original = File.ReadAllBytes(Path.Combine(dir, "data0000.dgp"));
        DGPVolume vol = new DGPVolume();
        vol.LoadFromFile(Path.Combine(dir, "data0000.dgp"));

        Assert.Equal(2, vol.DirectoryCount);
        // Each DataOffset is its container's header length: 4 zero bytes for the first, and 4 + (4
        // + 8) = 16 for the second, a uint followed by the length-prefixed UTF-16 "pack".
        Assert.Equal(4u, vol.Directories[0].DataOffset);
        Assert.Equal(16u, vol.Directories[1].DataOffset);
        DGPFileInfo help = vol.Directories[1].Files[1];
        Assert.Equal(@"ui\menu\help.txt", help.FileName);
        Assert.Equal((uint)GameFolder.Content(help.FileName, "data0002.dgp").Length, help.FileSize);
        Assert.Equal(GameFolder.Date.AddDays(1), help.CreateDate);

        // Counts, tags, flags, offsets, entries and the edition mark are all written back.
        string saved = Path.Combine(dir, "saved.dgp");
        vol.SaveToFile(saved);
        byte[] bytes = File.ReadAllBytes(saved);
        Assert.Equal(original, bytes);
        // The last 16 bytes are the MD5 of everything before them.
        Assert.Equal(GameFolder.Hashed(bytes.Take(bytes.Length - 16).ToArray()), bytes);
    }

    [Fact]
    public void IndexWithoutEditionMarkIsReadFromByteTwo()
    {
        string dir = GameFolder.Write();
        DGPVolume vol = new DGPVolume();
        vol.LoadFromFile(Path.Combine(dir, "patch0000.dgp"));

        Assert.Equal(1, vol.DirectoryCount);
        Assert.Equal(new[] { @"scripts\start.lua", @"ui\menu\title.txt" }, vol.Directories[0].Files.Select(f => f.FileName));
    }

    [Fact]
    public void InstallLocationComesFromTheRegistry()
    {
        // Expects no key at the start; this holds because every test that sets one removes it in
        // finally, and tests run one at a time.
        Assert.Equal("", DGPHelper.GetInstallLocation());
        GameFolder.SetInstallLocation("/games/ralvario");
        try
        {
            Assert.Equal("/games/ralvario", DGPHelper.GetInstallLocation());
        }
        finally
        {
            GameFolder.SetInstallLocation(null);
        }
    }
}
