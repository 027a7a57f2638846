using System;

namespace RALVARIO.DGP
{
    /// <summary>
    /// 索引ファイルの内部ファイル情報（1エントリ）
    /// </summary>
    public class DGPFileInfo
    {
        /// <summary>
        /// Inner path with backslashes, such as ui\fonts\main.gfx.
        /// </summary>
        public string FileName { get; set; }
        public uint FileSize { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
