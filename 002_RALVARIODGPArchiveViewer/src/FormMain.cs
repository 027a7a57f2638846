/*
 * Reads every top-level index file ending in 0000.dgp under the install folder into DGPVolume
 * objects, and flattens all their containers into one entry list keyed by entry name. It then
 * builds a folder tree whose nodes each hold a SortedList of those same entry objects. The user
 * can export folders or rows, or drop replacement files onto folders, which marks entries in
 * place. Saving rewrites only the affected containers and their index into temp files, backs up
 * and overwrites the installed files, then reloads. Restore copies the backups back. The order is
 * Load, then Shown, then CreateView, and every later action relies on the tree and lists that
 * CreateView builds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using System.Media;

using RALVARIO.DGP;

namespace RALVARIO.DGPArchiveViewer
{
    public partial class FormMain : Form
    {
        #region Variable

        /// <summary>
        /// Install folder taken from DGPHelper.GetInstallLocation in FormMain_Load. Every load,
        /// save and restore path is combined with it.
        /// </summary>
        private string PathGame { get; set; }
        private string PathApp
        {
            // Used only as the starting folder for the export dialog when its remembered path does
            // not exist.
            get { return Path.GetDirectoryName(Application.ExecutablePath); }
        }

        /// <summary>
        /// Signed, 1-based sort key. The magnitude is the list column index plus one and a negative
        /// sign means descending, so 1 is the name column ascending and -5 is the offset column
        /// descending.
        /// </summary>
        private int _sortColumn { get; set; }

        /// <summary>
        /// Keyed by index file name. Each volume's Directories list is ordered by container number.
        /// CreateDGPContainer writes new sizes and dates into these volumes' entries before
        /// SaveDGPFiles saves them.
        /// </summary>
        private SortedList<string, DGPVolume> _dgpIndexes { get; set; }
        /// <summary>
        /// Keyed by entry FileName, holding one entry per name after duplicates are resolved. The
        /// same objects sit in the tree nodes' Tag lists, so a drop that edits a node's entry also
        /// changes what MenuFileSave collects from here.
        /// </summary>
        private SortedList<string, DGPFileInfoDisp> _dgpData { get; set; }

        #endregion

        public FormMain()
        {
            InitializeComponent();
        }

        #region Form Event

        private void SetTitle(string text)
        {
            this.Text = "DGP Tool v1.0 - " + text;
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            this.PathGame = DGPHelper.GetInstallLocation();

            // Created empty here so both lists are non-null before Shown calls CreateView.
            _dgpIndexes = new SortedList<string, DGPVolume>();
            _dgpData = new SortedList<string, DGPFileInfoDisp>();
        }

        /// <summary>
        /// 閉じるメニューからフォームクローズ
        /// </summary>
        private void MenuFileExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 表示後のフォームの初期化
        /// </summary>
        private void FormMain_Shown(object sender, EventArgs e)
        {
            // Lets pending paint messages run, so the window is drawn before the synchronous load
            // that follows.
            Application.DoEvents();

            // If the install folder is missing, the form closes before anything is loaded, so no
            // view is built.
            if (Directory.Exists(this.PathGame) == false)
            {
                //インストールされていません。
                SystemSounds.Beep.Play();
                MessageBox.Show("ゲームがインストールされていません。\n" +
                     "プログラムを終了します。\n" +
                    "フォルダ：" + this.PathGame);

                this.Close();
                return;
            }

            this.SetTitle(this.PathGame);
            this.CreateView(this.PathGame);
        }

        /// <summary>
        /// 再読込
        /// </summary>
        private void MenuFileReload_Click(object sender, EventArgs e)
        {
            // Builds fresh entry objects from disk, so any ExternalFile settings made by drops and
            // not yet saved are lost.
            this.CreateView(this.PathGame);
        }

        #endregion

        #region コンテキストメニュー処理

        private void CMenuDir_Opened(object sender, EventArgs e)
        {
            // Export is enabled only when a node is selected, which lets CMenuDirExport_Click use
            // SelectedNode without a null check.
            this.CMenuDirExport.Enabled = this.treeViewDirs.SelectedNode != null;
        }

        private void CMenuFile_Opened(object sender, EventArgs e)
        {
            // Export is enabled only when at least one row is selected, so the export loop has
            // something to collect.
            this.CMenuFileExport.Enabled = this.listViewFiles.SelectedItems.Count > 0;
        }

        private void CMenuDirExport_Click(object sender, EventArgs e)
        {
            // The dialog keeps the last chosen path. When that path is empty or has been removed,
            // it starts in the executable's folder instead.
            if (Directory.Exists(this.folderBrowserDialogExport.SelectedPath) == false)
            {
                this.folderBrowserDialogExport.SelectedPath = PathApp;
            }

            if (this.folderBrowserDialogExport.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            List<DGPFileInfoDisp> items = new List<DGPFileInfoDisp>();
            // Gathers the entries of the selected folder and of every folder below it.
            this.CollectFileItems(treeViewDirs.SelectedNode, items);

            // The relative base is the parent's tree path, or empty for the root node, so it sits
            // one level above the exported folder.
            string rel = (treeViewDirs.SelectedNode.Parent == null) ?
                "" : treeViewDirs.SelectedNode.Parent.FullPath;

            this.ExportFiles(items, this.PathGame, rel, folderBrowserDialogExport.SelectedPath);
        }

        private void CMenuFileExport_Click(object sender, EventArgs e)
        {
            if (Directory.Exists(this.folderBrowserDialogExport.SelectedPath) == false)
            {
                this.folderBrowserDialogExport.SelectedPath = PathApp;
            }

            if (this.folderBrowserDialogExport.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            List<DGPFileInfoDisp> items = new List<DGPFileInfoDisp>();
            // A folder row expands to every entry below that folder. A file row adds its own
            // entry.
            foreach (ListViewItem item in listViewFiles.SelectedItems)
            {
                if (item.Tag is TreeNode)
                {
                    this.CollectFileItems(item.Tag as TreeNode, items);
                }
                else if (item.Tag is DGPFileInfoDisp)
                {
                    items.Add(item.Tag as DGPFileInfoDisp);
                }
            }

            // Listed rows are children of the selected node, so that node's full path is the
            // relative base.
            this.ExportFiles(items, this.PathGame, treeViewDirs.SelectedNode.FullPath, folderBrowserDialogExport.SelectedPath);
        }

        /// <summary>
        /// ツリーファイル情報の収集
        /// </summary>
        private void CollectFileItems(TreeNode parent, List<DGPFileInfoDisp> items)
        {
            // Only nodes whose Tag is an entry list add entries. The recursion then visits
            // children in tree order, so results come out depth-first.
            if (parent.Tag is SortedList<string, DGPFileInfoDisp>)
            {
                SortedList<string, DGPFileInfoDisp> fileinfos =
                    parent.Tag as SortedList<string, DGPFileInfoDisp>;

                foreach (DGPFileInfoDisp fileinfo in fileinfos.Values)
                {
                    items.Add(fileinfo);
                }
            }

            foreach (TreeNode child in parent.Nodes)
            {
                CollectFileItems(child, items);
            }
        }

        /// <summary>
        /// ファイル書き出し
        /// </summary>
        /// <param name="dir_rel">相対パス</param>
        private void ExportFiles(List<DGPFileInfoDisp> items, string dir_in, string dir_rel, string dir_out)
        {
            // The modal progress form does the copying. Its ResultText is read after it closes and
            // goes to the status bar.
            using (FormProgress fm = new FormProgress(items, dir_in, dir_rel, dir_out))
            {
                fm.Owner = this;
                fm.ShowDialog();

                SystemSounds.Exclamation.Play();
                this.toolStripStatusLabel1.Text = fm.ResultText;
            }
        }

        #endregion

        #region DGPファイル処理

        /// <summary>
        /// DGPファイル読み込み・ビュー作成
        /// </summary>
        private void CreateView(string dir_dgp)
        {
            //全DGPファイルの索引を読み込む。
            this._dgpIndexes = LoadDGPIndexes(dir_dgp);
            //全フォルダの格納ファイル情報を読み込む
            this._dgpData = LoadDGPData(_dgpIndexes);

            // Ends the program when no index file was found, or when the indexes hold no entries
            // at all.
            if (_dgpIndexes.Count == 0 || _dgpData.Count == 0)
            {
                SystemSounds.Beep.Play();
                MessageBox.Show("索引ファイルが見つかりません。\nプログラムを終了します。");

                this.Close();
                return;
            }

            //格納ファイル数
            int count_input = 0;
            // Each directory of a volume is one container, so this sum is the number of containers
            // across all indexes.
            foreach (DGPVolume vol in _dgpIndexes.Values)
            {
                count_input += vol.DirectoryCount;
            }

            //ビュー作成
            this.CreateTreeView(this._dgpData);
            if (treeViewDirs.Nodes.Count > 0)
            {
                // Selecting the root raises AfterSelect, which fills the list. It also guarantees
                // the selected node that UpdateView depends on.
                this.treeViewDirs.SelectedNode = treeViewDirs.Nodes[0];
            }

            //ステータスバー
            toolStripStatusLabel1.Text =
                string.Format("DGPファイルの読込　索引：{0:n0}、格納：{1:n0}、内部：{2:n0}",
                _dgpIndexes.Count, count_input, _dgpData.Count);

            SystemSounds.Exclamation.Play();
        }

        /// <summary>
        /// ツリービュー作成
        /// </summary>
        private void CreateTreeView(SortedList<string, DGPFileInfoDisp> dgpfiles)
        {
            // Redraw is suspended while the whole tree is cleared and rebuilt.
            this.treeViewDirs.BeginUpdate();
            this.treeViewDirs.Nodes.Clear();

            //ディレクトリツリー作成
            TreeNode root = this.treeViewDirs.Nodes.Add(@"\");
            // TreeNodeCollection.Find matches on Name, so every node's Name is set to its
            // displayed text.
            root.Name = @"\";
            root.ImageIndex = 0;

            foreach (DGPFileInfoDisp dgpfile in dgpfiles.Values)
            {
                // Trimming separators keeps a leading one from producing an empty first segment,
                // so "\data\a.png" becomes "data\a.png".
                this.SetChildNode(root, dgpfile.FileName.Trim('\\'), dgpfile);
            }

            this.treeViewDirs.ExpandAll();
            this.treeViewDirs.EndUpdate();
        }

        /// <summary>
        /// すべてのDGPファイルの索引情報を読み込む。
        /// </summary>
        /// <returns>インデックス情報</returns>
        /// <remarks>キーはファイル名</remarks>
        private SortedList<string, DGPVolume> LoadDGPIndexes(string dir)
        {
            SortedList<string, DGPVolume> dgpfiles = new SortedList<string, DGPVolume>();

            // Only top-level names ending in 0000.dgp count as indexes. Their containers, numbered
            // from 0001, are opened later by name.
            foreach (string path in Directory.GetFiles(dir, "*0000.dgp", SearchOption.TopDirectoryOnly))
            {
                DGPVolume vol = new DGPVolume();
                vol.LoadFromFile(path);

                // Keys are bare file names, which are unique within one folder.
                dgpfiles.Add(Path.GetFileName(path), vol);
            }

            return dgpfiles;
        }

        /// <summary>
        /// すべてのDGPファイルの内容情報を読み込む。
        /// </summary>
        /// <param name="indexes">インデックス情報</param>
        /// <returns>表示用情報リスト</returns>
        /// <remarks>キーはファイル名</remarks>
        private SortedList<string, DGPFileInfoDisp> LoadDGPData(
            SortedList<string, DGPVolume> indexes)
        {
            SortedList<string, DGPFileInfoDisp> fileinfos =
                new SortedList<string, DGPFileInfoDisp>();

            foreach (string file in indexes.Keys)
            {
                DGPVolume vol = indexes[file];
                // idx_dir + 1 is the container number given to each entry. It matches
                // SaveDGPFiles, which names directory idx as container idx + 1.
                for (int idx_dir = 0; idx_dir < vol.DirectoryCount; idx_dir++)
                {
                    // Entries sit back to back after DataOffset, so each offset is a running sum.
                    // For example, DataOffset 0x100 with sizes 0x40 and 0x20 gives offsets 0x100
                    // and 0x140.
                    uint offset = vol.Directories[idx_dir].DataOffset;

                    foreach (DGPFileInfo fileinfo in vol.Directories[idx_dir].Files)
                    {
                        DGPFileInfoDisp dispinfo = new DGPFileInfoDisp(fileinfo,
                            offset,
                            DGPHelper.GetDGPFileNamePrefix(file),
                            idx_dir + 1);

                        offset += dispinfo.FileSize;

                        //ファイル名が重複する場合は格納ファイルの大きい方を採用
                        if (fileinfos.ContainsKey(dispinfo.FileName))
                        {
                            // When the same name occurs again, an entry whose ContainerFileName
                            // sorts later replaces the stored one. An equal or earlier name keeps
                            // the first entry seen.
                            if (fileinfos[dispinfo.FileName].ContainerFileName.CompareTo(dispinfo.ContainerFileName) < 0)
                            {
                                fileinfos[dispinfo.FileName] = dispinfo;
                            }
                        }
                        else
                        {
                            fileinfos.Add(dispinfo.FileName, dispinfo);
                        }
                    }
                }
            }

            return fileinfos;
        }

        /// <summary>
        /// ツリーノードのアップデート
        /// </summary>
        /// <param name="parent">現在のノード</param>
        private void UpdateTreeView(TreeNode parent)
        {
            //全ツリー表示初期化（フォルダアイコンに戻す）
            parent.ImageIndex = 0;

            // This node's icon is reset before its children recurse, because descendants mark
            // their ancestors and a later reset would erase those marks.
            foreach (TreeNode child in parent.Nodes)
            {
                this.UpdateTreeView(child);
            }

            // Relies on every node carrying an entry list Tag, which SetChildNode guarantees.
            SortedList<string, DGPFileInfoDisp> fileinfos = parent.Tag as SortedList<string, DGPFileInfoDisp>;
            foreach (DGPFileInfoDisp item in fileinfos.Values)
            {
                if (item.IsImport)
                {
                    TreeNode current;
                    // Walks from this node up to, but not including, the root. An entry in
                    // \data\img marks img and data with icon 1, while the root keeps icon 0.
                    for (current = parent; current.Parent != null; current = current.Parent)
                    {
                        current.ImageIndex = 1;
                    }
                }
            }
        }

        /// <summary>
        /// リストビューのアップデート
        /// </summary>
        private void UpdateListView()
        {
            // Rows are updated in place rather than re-added, and this covers both folder rows and
            // file rows.
            foreach (ListViewItem item in this.listViewFiles.Items)
            {
                SetListItemValue(item);
            }
        }

        /// <summary>
        /// ツリー・リストビューのアップデート
        /// </summary>
        private void UpdateView()
        {
            this.UpdateTreeView(treeViewDirs.Nodes[0]);
            // The designer sets SelectedImageIndex to the linked-folder icon. Copying ImageIndex
            // makes the selected node show its real state. This assumes a node is selected, which
            // CreateView ensures.
            this.treeViewDirs.SelectedNode.SelectedImageIndex = this.treeViewDirs.SelectedNode.ImageIndex;

            this.UpdateListView();
        }


        /// <summary>
        /// 親ノードに子を登録
        /// </summary>
        private void SetChildNode(TreeNode parent, string path, DGPFileInfoDisp item)
        {
            // Creates the list lazily. Each new child is entered by the recursion right away, so
            // every folder node ends up with one.
            if (parent.Tag == null)
            {
                parent.Tag = new SortedList<string, DGPFileInfoDisp>();
            }

            // Example: "data\img\a.png" splits into three parts. The first call finds or creates
            // "data" and recurses with "img\a.png". The last call stores the entry under "a.png".
            string[] list_name = path.Split('\\');
            if (list_name.Length > 1)
            {
                //ディレクトリ
                TreeNode[] child = parent.Nodes.Find(list_name[0], false);

                // A missing folder node is created with Name set to the segment, so a later Find
                // for the same segment matches it.
                if (child.Length == 0)
                {
                    child = new TreeNode[] { parent.Nodes.Add(list_name[0]) };
                    child[0].Name = list_name[0];
                    child[0].ImageIndex = 0;
                }

                // Passes on everything after the first separator.
                this.SetChildNode(child[0], path.Substring(path.IndexOf('\\') + 1), item);
            }
            else
            {
                //ファイル
                SortedList<string, DGPFileInfoDisp> fileinfos = parent.Tag as SortedList<string, DGPFileInfoDisp>;
                // Keyed by bare file name. SortedList.Add throws if the folder already has that
                // key.
                fileinfos.Add(Path.GetFileName(item.FileName), item);
            }
        }

        /// <summary>
        /// すべてのDGPファイルの内容情報を読み込む。
        /// </summary>
        /// <param name="vols">インデックス情報</param>
        /// <returns></returns>
        private SortedList<string, DGPFileInfoDisp> LoadDGPFiles(
            SortedList<string, DGPVolume> vols)
        {
            SortedList<string, DGPFileInfoDisp> fileinfos =
                new SortedList<string, DGPFileInfoDisp>();

            foreach (string file in vols.Keys)
            {
                DGPVolume vol = vols[file];
                for (int idx_dir = 0; idx_dir < vol.DirectoryCount; idx_dir++)
                {
                    uint offset = vol.Directories[idx_dir].DataOffset;

                    foreach (DGPFileInfo fileinfo in vol.Directories[idx_dir].Files)
                    {
                        DGPFileInfoDisp disp_fileinfo = new DGPFileInfoDisp(fileinfo,
                            offset,
                            DGPHelper.GetDGPFileNamePrefix(file),
                            idx_dir + 1);

                        offset += disp_fileinfo.FileSize;

                        //ファイル名を一意にする（格納ファイルの大きい方を）
                        if (fileinfos.ContainsKey(disp_fileinfo.FileName))
                        {
                            if (fileinfos[disp_fileinfo.FileName].ContainerFileName.
                                CompareTo(disp_fileinfo.ContainerFileName) < 0)
                            {
                                fileinfos[disp_fileinfo.FileName] = disp_fileinfo;
                            }
                        }
                        else
                        {
                            fileinfos.Add(disp_fileinfo.FileName, disp_fileinfo);
                        }
                    }
                }
            }

            return fileinfos;
        }

        /// <summary>
        /// リストビューアイテムに値をセット
        /// </summary>
        private void SetListItemValue(ListViewItem listitem)
        {
            // Sub-item indexes follow the designer's column order: 0 name, 1 type, 2 date, 3
            // index, 4 container, 5 offset, 6 size, 7 external file.
            if (listitem.Tag is DGPFileInfoDisp)
            {
                DGPFileInfoDisp item = listitem.Tag as DGPFileInfoDisp;

                //リストビューアイテムの表示情報を設定（ファイル）
                listitem.ImageIndex = (item.IsImport) ? 3 : 2;
                // Name holds the display name that SetListItems assigned.
                listitem.SubItems[0].Text = listitem.Name;
                listitem.SubItems[1].Text = Path.GetExtension(item.FileName);
                listitem.SubItems[2].Text = item.CreateDate.ToString("yyyy/MM/dd HH:mm:ss");
                listitem.SubItems[3].Text = item.IndexFileName;
                listitem.SubItems[4].Text = item.ContainerFileName;
                // Hex offset, so 6720 is shown as "0x1A40". The size below is shown with group
                // separators, as in "12,345".
                listitem.SubItems[5].Text = string.Format("0x{0:X}", item.Offset);
                listitem.SubItems[6].Text = string.Format("{0:n0}", item.FileSize);

                listitem.SubItems[7].Text = item.ExternalFile;

                return;
            }

            // Folder rows have only three sub-items, so only the first two are written.
            if (listitem.Tag is TreeNode)
            {
                TreeNode item = listitem.Tag as TreeNode;

                listitem.SubItems[0].Text = item.Text;
                listitem.ImageIndex = item.ImageIndex;
                listitem.SubItems[1].Text = "フォルダ";

                return;
            }
        }

        /// <summary>
        /// リストビューアイテムの登録
        /// </summary>
        private void SetListItems(TreeNode parent)
        {
            foreach (TreeNode child in parent.Nodes)
            {
                // Folder row with three sub-items. ListViewItemComparer compares folders only on
                // columns 0 and 1, so the row never needs the later columns.
                ListViewItem listitem = listViewFiles.Items.Add("");
                listitem.Tag = child;
                listitem.Name = child.Text;
                for (int i = 0; i < 2; i++) listitem.SubItems.Add("");

                SetListItemValue(listitem);
                //親の表示整合性維持
                listitem.ImageIndex = child.ImageIndex;
            }


            // File rows are added after folder rows, taken from this folder's own entry list.
            SortedList<string, DGPFileInfoDisp> fileinfos = parent.Tag as SortedList<string, DGPFileInfoDisp>;
            foreach (DGPFileInfoDisp item in fileinfos.Values)
            {
                ListViewItem listitem = listViewFiles.Items.Add("");
                // One text plus seven added makes eight sub-items, one per column.
                for (int i = 0; i < 7; i++) listitem.SubItems.Add("");

                listitem.Tag = item;
                listitem.Name = Path.GetFileName(item.FileName);

                SetListItemValue(listitem);

                // Marks only the direct parent. UpdateTreeView marks every ancestor later.
                if (item.IsImport)
                {
                    //親の表示整合性維持
                    parent.ImageIndex = 1;
                    listitem.ImageIndex = 3;
                }
                else
                {
                    listitem.ImageIndex = 2;
                }
            }

        }

        private void treeViewDir_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The sorter is removed before the list is refilled. SelectDirItem assigns a new one
            // afterwards, and assigning a sorter sorts the list once.
            listViewFiles.ListViewItemSorter = null;
            this.SelectDirItem(e.Node);
        }

        private void SelectDirItem(TreeNode node)
        {
            node.SelectedImageIndex = node.ImageIndex;

            //リストビューを操作
            this.listViewFiles.Items.Clear();
            this.SetListItems(node);

            //ソートレイアウト
            this._sortColumn = 1;
            // Each folder change resets sorting to the name column ascending.
            this.listViewFiles.ListViewItemSorter = new ListViewItemComparer(_sortColumn);

            //ステータスストリップ
            toolStripStatusLabel1.Text =
                string.Format("表示項目：{0:n0}", listViewFiles.Items.Count);
        }

        private void listViewFiles_DoubleClick(object sender, EventArgs e)
        {
            // DoubleClick carries no coordinates, so the cursor position is hit-tested.
            Point pos = listViewFiles.PointToClient(Cursor.Position);

            ListViewItem item = listViewFiles.GetItemAt(pos.X, pos.Y);
            if (item == null) return;

            // Setting SelectedNode raises AfterSelect, which refills the list with that folder.
            // Double-clicking a file row does nothing.
            if (item.Tag is TreeNode)
            {
                //ツリーのアイテムを更新
                this.treeViewDirs.SelectedNode = item.Tag as TreeNode;
            }
        }

        /// <summary>
        /// リストビューアイテムの昇降ソート
        /// </summary>
        private void listViewFiles_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking the sorted column again flips the direction: 1 becomes -1. Clicking column
            // 4 sets 5, ascending.
            if (Math.Abs(_sortColumn) == (e.Column + 1))
            {
                _sortColumn = -_sortColumn;
            }
            else
            {
                _sortColumn = (e.Column + 1);
            }

            listViewFiles.ListViewItemSorter = new ListViewItemComparer(_sortColumn);
        }

        /// <summary>
        /// リストコントロールソートクラス
        /// </summary>
        class ListViewItemComparer : IComparer
        {
            /// <summary>
            /// Uses the same signed, 1-based encoding as _sortColumn.
            /// </summary>
            int col = 1;

            public ListViewItemComparer(int column)
            {
                col = column;
            }
            public int Compare(object x, object y)
            {
                int ret = 0;

                int index_cols = (Math.Abs(col));
                ListViewItem lx = x as ListViewItem;
                ListViewItem ly = y as ListViewItem;
                // Compares from the chosen column onward, using later columns as tie-breakers. For
                // example, container ties fall to offset, then size, then external file, while
                // indexes 8 and 9 hit the default case and stay 0.
                for (int i = (index_cols - 1); i < 10;  i++)
                {
                    //先ずはディレクトリ、同一ディレクトリならファイル
                    if (lx == null)
                    {
                        // A null item sorts after a non-null one, and two nulls are equal.
                        if (ly == null)
                            ret = 0;
                        else
                            ret = 1;
                    }
                    else if (ly == null)
                    {
                        ret = -1;
                    }
                    else if (lx.Tag is TreeNode)
                    {
                        if (ly.Tag is TreeNode)
                        {
                            //順序２以降の場合のディレクトリは比較しない
                            if (i > 1)
                            {
                                // Beyond column 1, two folders count as equal, since folder rows
                                // have only three sub-items. The break ends the tie-break chain.
                                ret = 0;
                                break;
                            }

                            ret = lx.SubItems[i].Text.CompareTo(ly.SubItems[i].Text);
                        }
                        else
                        {
                            // A folder sorts before a file and stops the chain at once.
                            ret = -1;
                            break;
                        }
                    }
                    else if (ly.Tag is TreeNode)
                    {
                        ret = 1;
                        break;
                    }

                    //ファイルの比較
                    //リストビューの順にソート
                    else if (i < 2)
                    {
                        // Columns 0 and 1 compare text. Columns 2 and up compare typed values from
                        // the entry, so dates and numbers sort by value, not by their formatted
                        // text.
                        ret = lx.SubItems[i].Text.CompareTo(ly.SubItems[i].Text);
                    }
                    else
                    {
                        DGPFileInfoDisp x_info = lx.Tag as DGPFileInfoDisp;
                        DGPFileInfoDisp y_info = ly.Tag as DGPFileInfoDisp;

                        //No Columns 0～7
                        switch (i)
                        {
                            case 2:
                                //ファイル更新
                                ret = DateTime.Compare(x_info.CreateDate, y_info.CreateDate);
                                break;
                            case 3:
                                //DGP索引
                                ret = String.Compare(x_info.IndexFileName, y_info.IndexFileName);
                                break;
                            case 4:
                                //DGP格納
                                ret = String.Compare(x_info.ContainerFileName, y_info.ContainerFileName);
                                break;
                            case 5:
                                //開始位置
                                ret = x_info.Offset.CompareTo(y_info.Offset);
                                break;
                            case 6:
                                //ファイルサイズ
                                ret = x_info.FileSize.CompareTo(y_info.FileSize);
                                break;
                            case 7:
                                //外部ファイル
                                ret = String.Compare(x_info.ExternalFile, y_info.ExternalFile);
                                break;
                            default:
                                break;
                        }
                    }

                    if (ret != 0) break;
                    //可能な列を順に比較
                }
                // Negating also reverses the folder-before-file rule, so a descending sort lists
                // folders last.
                if (col < 0) ret = -ret;

                return ret;
            }
        }
        #endregion

        #region 保存・復元処理

        /// <summary>
        /// ファイル保存
        /// </summary>
        private void MenuFileSave_Click(object sender, EventArgs e)
        {
            //ファイル登録情報収集
            SortedList<string, SortedList<string, DGPFileInfoDisp>> volumes = CollectImportFile(_dgpData);

            // Nothing to save when no entry has IsImport set.
            if (volumes.Keys.Count == 0)
            {
                SystemSounds.Asterisk.Play();
                MessageBox.Show("ファイルは更新されていません。", "警告");

                return;
            }

            //DGP登録
            StringBuilder log = new StringBuilder();
            // The order is fixed: build temp files, replace the installed files, then rebuild the
            // view from the saved files so new sizes, offsets and icons show.
            SortedList<string, string> newfiles = SaveDGPFiles(_dgpIndexes, volumes, this.PathGame, log);

            //ファイルの置換
            UpdateDGPFiles(newfiles, log);

            this.CreateView(this.PathGame);

            //格納ファイル数
            int count_file = volumes.Keys.Count;
            // Total replaced entries across all affected containers, used for the summary line.
            int count_update = 0;

            foreach (string item in volumes.Keys)
            {
                count_update += volumes[item].Keys.Count;
            }

            // newfiles holds every rebuilt container and its index, so the rest are indexes.
            toolStripStatusLabel1.Text =
                string.Format("DGPファイルの保存　索引：{0:n0}、格納：{1:n0}、内部：{2:n0}",
                newfiles.Keys.Count - count_file, count_file, count_update);


            SystemSounds.Asterisk.Play();

            // Shows the full log built by SaveDGPFiles and UpdateDGPFiles.
            this.ShowLogForm(log.ToString());
        }

        /// <summary>
        /// 更新格納ファイルで正規のDGPファイルを置換する
        /// </summary>
        private void UpdateDGPFiles(SortedList<string, string> newfiles, StringBuilder log)
        {
            // Appends to the same log that SaveDGPFiles has already written to.
            log.AppendLine("-- DGPファイル更新 --");

            foreach (string file in newfiles.Keys)
            {
                log.AppendLine(file);

                //現行パス
                string current = Path.Combine(this.PathGame, file);

                //バックアップ
                if (File.Exists(current))
                {
                    // name.dgp becomes name.backup. A backup is made only when none exists, so it
                    // keeps the first installed version through later saves.
                    string backup = Path.ChangeExtension(current, "backup");
                    if (File.Exists(backup) == false)
                    {
                        //初回のみ作成。
                        File.Copy(current, backup);
                    }

                    // Overwrites the installed file with the rebuilt temp file.
                    File.Copy(newfiles[file], current, true);
                }

                // The temp file is always deleted. If no installed file existed, nothing is
                // installed for that name.
                File.Delete(newfiles[file]);
            }

            log.AppendLine(string.Format("DGPファイル更新数：{0:n0}", newfiles.Keys.Count));
        }

        /// <summary>
        /// ログ（結果表示）画面を表示する
        /// </summary>
        /// <param name="text">出力ログ</param>
        private void ShowLogForm(string text)
        {
            // Modal, so the caller resumes only after the log is closed.
            using (FormLog fm = new FormLog())
            {
                fm.Owner = this;
                fm.SetLog(text);

                fm.ShowDialog();
            }
        }

        /// <summary>
        /// 現在情報でDGPファイルを更新作成
        /// </summary>
        private SortedList<string, string> SaveDGPFiles(SortedList<string, DGPVolume> indexes, SortedList<string,SortedList<string,DGPFileInfoDisp>> updates,
            string dir_in, StringBuilder log)
        {
            log.AppendLine("--- 内部ファイル更新 ---");

            //更新したDGPファイルの一時ファイルを作成
            SortedList<string, string> files = new SortedList<string, string>();

            // Counts replaced entries across every rewritten container.
            int count_update = 0;

            // Walks every index, but only indexes with at least one changed container produce
            // output.
            foreach (string file in indexes.Keys)
            {
                bool isVolUpdate = false;

                DGPVolume vol = indexes[file];
                for (int idx = 0; idx < vol.DirectoryCount; idx++)
                {
                    DGPDirectoryInfo directory = vol.Directories[idx];

                    // Directory index 2 gives a name ending in 0003.dgp, with the same prefix as
                    // the index file.
                    string container_name = string.Format("{0}{1:d4}.dgp",
                        DGPHelper.GetDGPFileNamePrefix(file), idx + 1);

                    //インストールされているDGPファイル
                    string path_current = Path.Combine(dir_in, container_name);

                    //更新対象
                    if (updates.ContainsKey(container_name))
                    {
                        log.AppendLine(string.Format("索引ファイル：{0}、格納ファイル：{1}",
                            Path.GetFileName(file), Path.GetFileName(container_name)));

                        string tempfile = Path.GetTempFileName();
                        // Maps a name relative to the install folder to its temp path.
                        // UpdateDGPFiles later combines that name with PathGame.
                        files.Add(container_name, tempfile);

                        // The installed container is read while the rebuilt one is written to the
                        // temp file.
                        using (FileStream instream = new FileStream(path_current, FileMode.Open,
                            FileAccess.Read, FileShare.Read))
                        {
                            using (FileStream outstream = new FileStream(tempfile, FileMode.Create,
                                FileAccess.ReadWrite, FileShare.ReadWrite))
                            {
                                //更新DGP格納ファイル
                                count_update += CreateDGPContainer(directory, updates[container_name],
                                    instream, outstream,log);
                            }
                        }

                        isVolUpdate = true;
                    }
                }

                // The index is saved after all of its containers, because CreateDGPContainer has
                // just written new sizes and dates into this volume's entries.
                if(isVolUpdate)
                {
                    // The index temp file is keyed by the index file name, next to its containers'
                    // keys.
                    files.Add(file, Path.GetTempFileName());
                    vol.SaveToFile(files[file]);
                }
            }
            // The entry count goes into the log, followed by a blank line before the
            // file-replacement section.
            log.AppendLine(string.Format("内部ファイル更新数：{0:d}", count_update));
            log.AppendLine();

            return files;
        }

        /// <summary>
        /// DGP形式の格納ファイルを再作成する。
        /// </summary>
        /// <param name="dgp_dir">現在のDGP格納ディレクトリ情報</param>
        /// <param name="updates">置換ファイル名</param>
        /// <param name="instream">現行DGP格納ファイルの入力ストリーム</param>
        /// <param name="outstream">作成するDGP格納ファイルの出力ストリーム</param>
        /// <returns>更新したファイルの件数</returns>
        /// <remarks>更新が無いファイルもコピーする。</remarks>
        private int CreateDGPContainer(DGPDirectoryInfo dgp_dir, SortedList<string,DGPFileInfoDisp> updates,
            Stream instream, Stream outstream, StringBuilder log)
        {
            int update_cnt = 0;

            //オフセット調整のためのパッディング
            if (dgp_dir.DataOffset > 0)
            {
                // Bytes before the first entry are copied unchanged, so entry offsets keep the
                // same base.
                byte[] padding = new byte[dgp_dir.DataOffset];
                instream.Read(padding, 0, padding.Length);
                outstream.Write(padding, 0, padding.Length);
            }

            // Entries are written in the directory's order, so the saved index order still
            // describes the layout.
            foreach (DGPFileInfo fileinfo in dgp_dir.Files)
            {
                //更新ファイルの置換
                if (updates.ContainsKey(fileinfo.FileName))
                {
                    // Logs each replaced entry by name and counts it.
                    log.AppendLine("更新：" + fileinfo.FileName);
                    update_cnt++;

                    //置き換えスキップ
                    instream.Seek(fileinfo.FileSize, SeekOrigin.Current);

                    //ファイルと情報を更新
                    DGPFileInfoDisp dispinfo = updates[fileinfo.FileName];
                    // The offset counts from the start of the output, leading bytes included. With
                    // DataOffset 0x100, the first entry starts at 0x100, and a 0x30-byte
                    // replacement puts the next entry at 0x130.
                    dispinfo.Offset = (uint)outstream.Position;
                    using (FileStream replace = new FileStream(updates[fileinfo.FileName].ExternalFile,
                        FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        // Copies the whole external file in place of the old entry bytes.
                        this.CopyStream(replace, outstream, (int)replace.Length);
                    }

                    // The new size is the number of bytes just written.
                    dispinfo.FileSize = (uint)outstream.Position - dispinfo.Offset;
                    dispinfo.CreateDate = (new FileInfo(dispinfo.ExternalFile)).LastWriteTime;
                    // Clearing ExternalFile detaches the entry from the dropped file once it has
                    // been written.
                    dispinfo.ExternalFile = "";

                    // Copies the new size and date into the volume's own entry, so the index saved
                    // afterwards matches the new container.
                    fileinfo.FileSize = dispinfo.FileSize;
                    fileinfo.CreateDate = dispinfo.CreateDate;
                }
                //非更新ファイルのコピー
                else
                {
                    // An unchanged entry is copied byte for byte from the input.
                    this.CopyStream(instream, outstream, (int)fileinfo.FileSize);
                }
            }

            //DGP pack作成時のハッシュを取得
            outstream.Flush();
            // Flushed and rewound so the hash helper reads the output from its start.
            outstream.Seek(0, SeekOrigin.Begin);

            //ハッシュを追加
            byte[] hash = DGPHelper.ComputeDgpHash(outstream);

            // The hash is appended after the last entry. Input bytes past the last entry are not
            // copied.
            outstream.Seek(0, SeekOrigin.End);
            outstream.Write(hash, 0, hash.Length);

            // Returns the count of replaced entries, which SaveDGPFiles adds to its total.
            return update_cnt;
        }

        /// <summary>
        /// ファイルストリームのコピー
        /// </summary>
        private void CopyStream(Stream input, Stream output, int len)
        {
            // Copies in blocks of up to 4096 bytes.
            byte[] buffer = new byte[0x1000];

            int blocklen = 0;
            while (len > 0)
            {
                // The buffer shrinks to the remaining length so no bytes past the entry are read.
                // For 10000 bytes the reads are 4096, 4096, then 1808.
                if (buffer.Length > len) buffer = new byte[len];

                blocklen = input.Read(buffer, 0, buffer.Length);
                // A zero-byte read means the input ended early, so an IOException stops the save.
                if (blocklen == 0)
                    throw new IOException();

                output.Write(buffer, 0, blocklen);

                len -= blocklen;
            }
        }

        /// <summary>
        /// インポートファイルの集計
        /// </summary>
        private SortedList<string, SortedList<string, DGPFileInfoDisp>> CollectImportFile(
            SortedList<string, DGPFileInfoDisp> fileinfos)
        {
            // The outer key is the container name and the inner key is the entry FileName,
            // matching what SaveDGPFiles and CreateDGPContainer look up.
            SortedList<string, SortedList<string, DGPFileInfoDisp>> container_vols =
                new SortedList<string, SortedList<string, DGPFileInfoDisp>>();

            foreach (DGPFileInfoDisp fileinfo in fileinfos.Values)
            {
                //インポートファイルを抽出
                if (fileinfo.IsImport)
                {
                    // A container's list is created the first time one of its entries is found.
                    if (container_vols.ContainsKey(fileinfo.ContainerFileName) == false)
                    {
                        container_vols.Add(fileinfo.ContainerFileName, new SortedList<string, DGPFileInfoDisp>());
                    }

                    SortedList<string, DGPFileInfoDisp> vol = container_vols[fileinfo.ContainerFileName];
                    vol.Add(fileinfo.FileName, fileinfo);
                }
            }

            return container_vols;
        }


        /// <summary>
        /// バックアップから復元する
        /// </summary>
        private void MenuToolRestore_Click(object sender, EventArgs e)
        {
            StringBuilder log = new StringBuilder();
            // MD5 serves only to confirm each copy matches its backup.
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            int cnt = 0;

            List<string> files = new List<string>();
            // Only backups directly in the install folder are restored.
            files.AddRange(Directory.GetFiles(this.PathGame, "*.backup", SearchOption.TopDirectoryOnly));

            if (files.Count > 0)
            {
                foreach (string backup in files)
                {
                    // name.backup is copied over name.dgp, replacing it.
                    string dgpfile = Path.ChangeExtension(backup, "dgp");
                    File.Copy(backup, dgpfile, true);

                    //コピーの成功を確認

                    byte[] hash1;
                    using (FileStream stream = new FileStream(backup, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        hash1 = md5.ComputeHash(stream);
                    }

                    byte[] hash2;
                    using (FileStream stream = new FileStream(dgpfile, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        hash2 = md5.ComputeHash(stream);
                    }

                    // Both digests must be 16 bytes and equal before the backup counts as
                    // restored.
                    if (hash1.Length == 16 && hash2.Length == 16 && CompareBytes(hash1, hash2))
                    {
                        // The substring drops PathGame and the following separator, leaving the
                        // bare file name.
                        log.AppendLine(string.Format("{0}を復元",
                            backup.Substring(PathGame.Length + 1)));
                        cnt++;

                        //バックアップファイルの削除
                        File.Delete(backup);
                    }
                    else
                    {
                        // On a mismatch the backup is kept, so it is still there for another
                        // restore.
                        log.AppendLine(string.Format("***{0}の復元に失敗",
                            backup.Substring(PathGame.Length + 1)));
                    }

                }

                log.AppendLine("----------");
                log.AppendLine(string.Format("{0:d}個のファイルを復元しました。", cnt));

                //ログ画面
                this.ShowLogForm(log.ToString());

                SystemSounds.Asterisk.Play();
                MessageBox.Show("DGPファイルを再度読み込みます。");
                // Reloads so the view reflects the restored files.
                this.CreateView(PathGame);
            }
            else
            {
                SystemSounds.Asterisk.Play();
                MessageBox.Show("バックアップファイルが見つかりません。");
            }

            // Released after all backups have been processed.
            md5.Dispose();
        }

        /// <summary>
        /// バイト比較（同値の場合に真を返す）
        /// </summary>
        private bool CompareBytes(byte[] src, byte[] dest)
        {
            // Empty arrays or arrays of different length count as unequal.
            if (src.Length == 0 || src.Length != dest.Length) return false;

            for(int i = 0; i < src.Length; i++)
            {
                if (src[i] != dest[i])
                    return false;
            }

            return true;
        }

        #endregion

        #region D&Dファイルアップデート

        private void listViewFiles_DragEnter(object sender, DragEventArgs e)
        {
            // Copy is allowed only when files are dragged and a folder is selected to receive
            // them.
            if (e.Data.GetDataPresent(DataFormats.FileDrop)
                && this.treeViewDirs.SelectedNode != null)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void listViewFiles_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop)
                && this.treeViewDirs.SelectedNode != null)
            {
                TreeNode current = this.treeViewDirs.SelectedNode;

                // Drag coordinates are in screen space, and the helper converts them to list
                // coordinates.
                ListViewItem target = GetListItemAtDragPosition(e.X, e.Y);
                // Hovering over a folder row targets that folder. Otherwise the selected tree
                // folder is the target.
                if (target != null && target.Tag is TreeNode)
                {
                    current = target.Tag as TreeNode;
                }

                this.SetStatusTextDropPath(current);

                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void listViewFiles_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop)
                && this.treeViewDirs.SelectedNode != null)
            {
                //親のルートパスを取得
                string[] dropfiles = (string[])e.Data.GetData(DataFormats.FileDrop);
                // Log paths for dropped items are printed relative to this root.
                string path_root = this.GetDropFileRoot(dropfiles);

                //ドロップ先
                ListViewItem target = GetListItemAtDragPosition(e.X, e.Y);
                TreeNode current = this.treeViewDirs.SelectedNode;
                if (target != null && target.Tag is TreeNode)
                {
                    current = target.Tag as TreeNode;
                }

                // Marks matching entries, refreshes icons and rows, then shows the log.
                this.UpdateDropFiles(current, dropfiles, path_root);
            }
        }

        private void treeViewDirs_DragDrop(object sender, DragEventArgs e)
        {
            // The drop target is the node under the cursor, not the selected node.
            TreeNode target = GetTreeItemAtDragPosition(e.X, e.Y);

            if (e.Data.GetDataPresent(DataFormats.FileDrop)
                && target != null)
            {
                string[] dropfiles = (string[])e.Data.GetData(DataFormats.FileDrop);

                //親のルートパスを取得
                string path_root = this.GetDropFileRoot(dropfiles);

                this.UpdateDropFiles(target, dropfiles, path_root);
            }
        }

        private void treeViewDirs_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop)
                && GetTreeItemAtDragPosition(e.X, e.Y) != null)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void treeViewDirs_DragOver(object sender, DragEventArgs e)
        {
            if (this.treeViewDirs.Focused == false)
            {
                this.treeViewDirs.Focus();
            }

            TreeNode current = GetTreeItemAtDragPosition(e.X, e.Y);
            if (e.Data.GetDataPresent(DataFormats.FileDrop)
                && current != null)
            {
                this.SetStatusTextDropPath(current);

                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                // Clears the status text whenever the position is not a valid drop target.
                toolStripStatusLabel1.Text = "";
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// ドロップファイルフォルダ更新
        /// </summary>
        /// <param name="current">現在のツリーノード</param>
        /// <param name="dropfiles">ドロップデータ</param>
        /// <param name="drop_dir">ドロップファイルのルート</param>
        private void UpdateDropFiles(TreeNode current, string[] dropfiles, string drop_dir)
        {
            StringBuilder log = new StringBuilder();

            //再帰実行
            int count = this.SetDropFiles(current, dropfiles, drop_dir, log);
            // A separator line, then the count of entries marked for replacement.
            log.AppendLine("----------");
            log.AppendLine(string.Format("ドロップファイル数：{0:d}", count));

            // Recomputes icons for the whole tree, then refreshes the listed rows.
            this.UpdateView();
            this.ShowLogForm(log.ToString());
        }

        /// <summary>
        /// ドロップファイルフォルダの再帰更新
        /// </summary>
        private int SetDropFiles(TreeNode current, string[] dropfiles, string drop_dir, StringBuilder log)
        {
            int count = 0;

            foreach (string file in dropfiles)
            {
                FileInfo info = new FileInfo(file);

                // Folders and files are told apart by the Directory attribute.
                if ((info.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    //フォルダ
                    TreeNode[] matches = current.Nodes.Find(info.Name, false);
                    // Needs exactly one child node with the same name. Otherwise the folder is
                    // logged and skipped along with everything inside it.
                    if (matches.Length == 1)
                    {
                        // Recurses into subfolders first, then files. drop_dir is extended by the
                        // folder name, so C:\in\sub\a.png is still logged as sub\a.png.
                        count += this.SetDropFiles(matches[0],
                            Directory.GetDirectories(info.FullName, "*.*", SearchOption.TopDirectoryOnly),
                            Path.Combine(drop_dir, info.Name), log);

                        count += this.SetDropFiles(matches[0],
                            Directory.GetFiles(info.FullName, "*.*", SearchOption.TopDirectoryOnly),
                            Path.Combine(drop_dir, info.Name), log);
                    }
                    else
                    {
                        log.AppendLine(string.Format("** 未更新 ：{0}  （ 同名のフォルダが見つかりません。）",
                            info.FullName.Substring(drop_dir.Length+1)));
                    }
                }
                else
                {
                    //ファイル
                    SortedList<string, DGPFileInfoDisp> fileinfos = current.Tag as SortedList<string, DGPFileInfoDisp>;
                    // Looks up the bare file name in this folder's entry list. A file with no
                    // match is logged and skipped.
                    if (fileinfos.ContainsKey(info.Name))
                    {
                        //更新をセットする
                        fileinfos[info.Name].ExternalFile = info.FullName;
                        // Records the dropped file's size. Offset is set to 0 here, and
                        // CreateDGPContainer assigns the real one at save.
                        fileinfos[info.Name].FileSize = (uint)info.Length;
                        fileinfos[info.Name].Offset = 0;

                        log.AppendLine("更新：" + fileinfos[info.Name].FileName);

                        count++;
                    }
                    else
                    {
                        // The logged path is relative to the drop root.
                        log.AppendLine(string.Format("** 未更新：{0}  （ 同名のファイルが見つかりません。）",
                            info.FullName.Substring(drop_dir.Length+1)));
                    }
                }
            }

            return count;
        }


        /// <summary>
        /// リストビュー上のDrag領域に内包するアイテムを取得
        /// </summary>
        private ListViewItem GetListItemAtDragPosition(int x, int y)
        {
            // Converts screen coordinates to list coordinates before hit-testing.
            Point pos = listViewFiles.PointToClient(new Point(x, y));
            return listViewFiles.GetItemAt(pos.X, pos.Y);
        }

        /// <summary>
        /// ドロップファイル（体）のルートフォルダを取得
        /// </summary>
        private string GetDropFileRoot(string[] dropfiles)
        {
            // Returns the shortest parent path among the dropped items. Dropping C:\in\a.png gives
            // C:\in, so its log line reads a.png.
            string dir_root = Path.GetDirectoryName(dropfiles[0]);

            foreach (string file in dropfiles)
            {
                if (dir_root.Length > Path.GetDirectoryName(file).Length)
                {
                    dir_root = Path.GetDirectoryName(file);
                }
            }

            return dir_root;
        }

        /// <summary>
        /// ツリー上のDrag領域に内包するアイテムを取得
        /// </summary>
        private TreeNode GetTreeItemAtDragPosition(int x, int y)
        {
            Point pos = treeViewDirs.PointToClient(new Point(x, y));
            // Converts screen coordinates to tree coordinates and returns the node there, or null.
            return treeViewDirs.GetNodeAt(pos);
        }

        /// <summary>
        /// ドロップ先フォルダをステータスに表示
        /// </summary>
        private void SetStatusTextDropPath(TreeNode node)
        {
            // The root node has no parent and gets its own message.
            if (node.Parent == null)
            {
                this.toolStripStatusLabel1.Text = " ルートフォルダへドロップ";
            }
            else
            {
                // FullPath begins with the root's one-character text, which Substring(1) removes.
                this.toolStripStatusLabel1.Text = string.Format(" {0}フォルダへドロップ", node.FullPath.Substring(1));
            }
        }

        #endregion

    }
}
