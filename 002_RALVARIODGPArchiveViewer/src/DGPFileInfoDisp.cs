using System;

namespace RALVARIO.DGP
{
    /// <summary>
    /// 表示用の内部ファイル情報。Holds its own copy of the index entry's values, so that a
    /// replacement not yet saved does not change the volume's entry.
    /// </summary>
    public class DGPFileInfoDisp
    {
        public string FileName { get; private set; }
        public uint FileSize { get; set; }
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// Position of the entry's bytes in its container; 0 for a replacement not yet saved.
        /// </summary>
        public uint Offset { get; set; }

        public string IndexFileName { get; private set; }
        public string ContainerFileName { get; private set; }

        /// <summary>
        /// The dropped file that replaces this entry; "" when there is none.
        /// </summary>
        public string ExternalFile { get; set; }

        public bool IsImport
        {
            get { return ExternalFile.Length > 0; }
        }

        /// <param name="number">1-based container number: prefix "data" and 1 give data0001.dgp.</param>
        public DGPFileInfoDisp(DGPFileInfo fileinfo, uint offset, string prefix, int number)
        {
            FileName = fileinfo.FileName;
            FileSize = fileinfo.FileSize;
            CreateDate = fileinfo.CreateDate;
            Offset = offset;
            IndexFileName = prefix + "0000.dgp";
            ContainerFileName = string.Format("{0}{1:d4}.dgp", prefix, number);
            ExternalFile = "";
        }
    }
}
