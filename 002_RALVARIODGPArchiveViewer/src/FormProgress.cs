/*
 * Copies a list of inner files out to a folder while showing progress. The caller builds the form
 * with the items, the game folder, the tree path to cut from each name and the output folder, then
 * shows it. The Shown handler writes every item in list order, advances the bar after each one and
 * pumps messages so the dialog keeps painting, then stores a count in ResultText and closes
 * itself. Each item's bytes come from its container at its recorded offset or, for a replacement
 * not yet saved, from the whole external file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using RALVARIO.DGP;

namespace RALVARIO.DGPArchiveViewer
{
    /// <summary>
    /// 書き出しの進捗画面。Writes the items once shown, then closes itself.
    /// </summary>
    public partial class FormProgress : Form
    {
        private List<DGPFileInfoDisp> _items;
        private string _dirIn;
        private string _dirRel;
        private string _dirOut;

        public string ResultText { get; private set; }

        /// <param name="dir_in">ゲームフォルダ（格納ファイルの場所）</param>
        /// <param name="dir_rel">Tree path left out of the written paths, such as \\data\img, \ or "".</param>
        /// <param name="dir_out">書き出し先</param>
        public FormProgress(List<DGPFileInfoDisp> items, string dir_in, string dir_rel, string dir_out)
        {
            InitializeComponent();

            _items = items;
            _dirIn = dir_in;
            // Trimming both ends makes \data\img, data\img\ and data\img compare alike, and turns
            // \ or "" into an empty prefix, which switches the cut in WriteFile off.
            _dirRel = dir_rel.Trim('\\');
            _dirOut = dir_out;
            ResultText = "";
        }

        private void FormProgress_Shown(object sender, EventArgs e)
        {
            this.progressBar1.Maximum = _items.Count;
            // Lets the dialog paint before the loop, which blocks the UI thread until the last
            // file is written.
            Application.DoEvents();

            int count = 0;
            foreach (DGPFileInfoDisp item in _items)
            {
                this.WriteFile(item);
                count++;

                this.progressBar1.Value = count;
                Application.DoEvents();
            }

            this.ResultText = string.Format("DGPファイルの書き出し　内部：{0:n0}", count);
            this.Close();
        }

        /// <summary>
        /// 内部ファイルを書き出す
        /// </summary>
        private void WriteFile(DGPFileInfoDisp item)
        {
            // data\img\a.png with dir_rel data becomes img/a.png under the output folder.
            string name = item.FileName.Trim('\\');
            // The separator is part of the test, so a prefix of data does not cut database\x.png.
            if (_dirRel.Length > 0 && name.StartsWith(_dirRel + "\\"))
            {
                name = name.Substring(_dirRel.Length + 1);
            }

            string path_out = _dirOut;
            foreach (string part in name.Split('\\'))
            {
                path_out = Path.Combine(path_out, part);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path_out));

            //未保存の置換ファイルは外部ファイルから
            string path_in = item.IsImport ? item.ExternalFile : Path.Combine(_dirIn, item.ContainerFileName);
            uint offset = item.IsImport ? 0 : item.Offset;

            byte[] buffer = new byte[item.FileSize];
            using (FileStream instream = new FileStream(path_in, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                instream.Seek(offset, SeekOrigin.Begin);
                int read = 0;
                while (read < buffer.Length)
                {
                    // Read may return fewer bytes than asked, so the loop continues until the
                    // buffer is full; a return of zero means the source ended before FileSize
                    // bytes, and the IOException skips both the summary and Close.
                    int len = instream.Read(buffer, read, buffer.Length - read);
                    if (len == 0)
                        throw new IOException();
                    read += len;
                }
            }
            File.WriteAllBytes(path_out, buffer);
        }
    }
}
