using System.Collections.Generic;

namespace RALVARIO.DGP
{
    /// <summary>
    /// 索引ファイルの格納ファイル情報（1格納ファイル分）
    /// </summary>
    public class DGPDirectoryInfo
    {
        /// <summary>
        /// Tag and flag are not interpreted; they are kept so that the index is written back as it
        /// was read.
        /// </summary>
        public string Tag { get; set; }
        public byte Flag { get; set; }

        /// <summary>
        /// Where the first entry starts in the container; the entries follow back to back in index
        /// order.
        /// </summary>
        public uint DataOffset { get; set; }

        public List<DGPFileInfo> Files { get; private set; }

        public DGPDirectoryInfo()
        {
            Files = new List<DGPFileInfo>();
        }
    }
}
