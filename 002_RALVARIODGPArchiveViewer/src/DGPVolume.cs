using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RALVARIO.DGP
{
    /// <summary>
    /// 索引ファイル（PREFIX0000.dgp）。Directories[i] describes the container PREFIX{i+1:d4}.dgp.
    /// </summary>
    /// <remarks>
    /// Little-endian: u16 container count, an optional u16 edition mark (a value above 9999), then
    /// per container a u16 entry count, a string tag, a u8 flag and a u32 DataOffset, followed by
    /// its entries (string name, u32 size, u64 FILETIME). The hash of all that comes last. A string
    /// is a u32 count of UTF-16 code units, then the units.
    /// </remarks>
    public class DGPVolume
    {
        private const ushort EditionMarkMin = 10000;

        /// <summary>
        /// 0 when the index has no edition mark.
        /// </summary>
        private ushort _editionMark;

        public List<DGPDirectoryInfo> Directories { get; private set; }

        public int DirectoryCount
        {
            get { return Directories.Count; }
        }

        public DGPVolume()
        {
            Directories = new List<DGPDirectoryInfo>();
        }

        public void LoadFromFile(string path)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path), Encoding.Unicode))
            {
                int count = reader.ReadUInt16();

                _editionMark = reader.ReadUInt16();
                if (_editionMark < EditionMarkMin)
                {
                    //版の印なし：最初の記録は2バイト目から
                    _editionMark = 0;
                    reader.BaseStream.Seek(2, SeekOrigin.Begin);
                }

                Directories.Clear();
                for (int i = 0; i < count; i++)
                {
                    DGPDirectoryInfo directory = new DGPDirectoryInfo();
                    int files = reader.ReadUInt16();
                    directory.Tag = ReadString(reader);
                    directory.Flag = reader.ReadByte();
                    directory.DataOffset = reader.ReadUInt32();

                    for (int j = 0; j < files; j++)
                    {
                        DGPFileInfo fileinfo = new DGPFileInfo();
                        fileinfo.FileName = ReadString(reader);
                        fileinfo.FileSize = reader.ReadUInt32();
                        fileinfo.CreateDate = DateTime.FromFileTime(reader.ReadInt64());
                        directory.Files.Add(fileinfo);
                    }

                    Directories.Add(directory);
                }
            }
        }

        public void SaveToFile(string path)
        {
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite))
            {
                BinaryWriter writer = new BinaryWriter(stream, Encoding.Unicode);
                writer.Write((ushort)Directories.Count);
                if (_editionMark != 0)
                {
                    writer.Write(_editionMark);
                }

                foreach (DGPDirectoryInfo directory in Directories)
                {
                    writer.Write((ushort)directory.Files.Count);
                    WriteString(writer, directory.Tag);
                    writer.Write(directory.Flag);
                    writer.Write(directory.DataOffset);

                    foreach (DGPFileInfo fileinfo in directory.Files)
                    {
                        WriteString(writer, fileinfo.FileName);
                        writer.Write(fileinfo.FileSize);
                        writer.Write(fileinfo.CreateDate.ToFileTime());
                    }
                }
                writer.Flush();

                //ハッシュを追加
                byte[] hash = DGPHelper.ComputeDgpHash(stream);
                stream.Seek(0, SeekOrigin.End);
                stream.Write(hash, 0, hash.Length);
            }
        }

        private static string ReadString(BinaryReader reader)
        {
            int length = (int)reader.ReadUInt32();
            return Encoding.Unicode.GetString(reader.ReadBytes(length * 2));
        }

        private static void WriteString(BinaryWriter writer, string value)
        {
            writer.Write((uint)value.Length);
            writer.Write(Encoding.Unicode.GetBytes(value));
        }
    }
}
