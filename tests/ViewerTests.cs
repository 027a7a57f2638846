/*
 * Exercises FormMain by calling its private handlers and reading its private fields through
 * reflection. Each test gets a fresh game folder and a fresh form from the field initializers,
 * which xUnit runs per test. The constructor points the form at the folder and forces the tree and
 * list windows to exist. ClosingDialogs runs an action while a timer dismisses each modal dialog
 * it opens and records the dialog's text, so tests can assert on logs and messages with no user
 * present.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using RALVARIO.DGP;
using RALVARIO.DGPArchiveViewer;
using Xunit;

// The viewer's tests share the registry and run forms on the test thread, one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives FormMain through its own methods on a game folder written by GameFolder. Modal dialogs
/// (FormLog, FormProgress, message boxes) are closed by a timer, which keeps their texts.
/// </summary>
public class ViewerTests : IDisposable
{
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

    readonly string game = GameFolder.Write();
    readonly FormMain form = new FormMain();

    public ViewerTests()
    {
        // Setting PathGame directly lets the handlers find the folder without the registry lookup
        // that startup uses.
        typeof(FormMain).GetProperty("PathGame", Private).SetValue(form, game);
        // The tree raises AfterSelect and the list sorts only once their windows exist.
        Assert.NotEqual(IntPtr.Zero, Tree.Handle);
        Assert.NotEqual(IntPtr.Zero, Member<ListView>("listViewFiles").Handle);
    }

    public void Dispose()
    {
        form.Dispose();
    }

    object Call(string name, params object[] args)
    {
        // Exceptions thrown by the method arrive wrapped in TargetInvocationException.
        return typeof(FormMain).GetMethod(name, Private).Invoke(form, args);
    }

    T Member<T>(string name)
    {
        FieldInfo field = typeof(FormMain).GetField(name, Private);
        return (T)(field != null ? field.GetValue(form) : typeof(FormMain).GetProperty(name, Private).GetValue(form));
    }

    TreeView Tree { get { return Member<TreeView>("treeViewDirs"); } }

    string Status { get { return Member<ToolStripStatusLabel>("toolStripStatusLabel1").Text; } }

    SortedList<string, DGPFileInfoDisp> Data { get { return Member<SortedList<string, DGPFileInfoDisp>>("_dgpData"); } }

    string[] ListNames()
    {
        return Member<ListView>("listViewFiles").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
    }

    /// <summary>Runs action while a timer closes every dialog it opens; returns their texts.</summary>
    List<string> ClosingDialogs(Action action)
    {
        List<string> texts = new List<string>();
        // A Windows Forms timer ticks through the message loop that a modal dialog runs on this
        // thread, so it can close the dialog while action is still blocked showing it.
        using (Timer timer = new Timer { Interval = 100 })
        {
            timer.Tick += (s, e) =>
            {
                // ToArray takes a snapshot, because closing a form changes Application.OpenForms
                // during the loop; the main form is left alone.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Modal).ToArray())
                {
                    // FormLog's only control is its log box, so Controls[0] gives the log text;
                    // other dialogs give their title.
                    texts.Add(dialog is FormLog ? dialog.Controls[0].Text : dialog.Text);
                    dialog.Close();
                }
            };
            timer.Start();
            // The timer is disposed once action returns, so only dialogs opened during the call
            // get closed.
            action();
        }
        return texts;
    }

    static string DropFile(string dir, string path, string text)
    {
        string file = Path.Combine(dir, path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, text);
        return file;
    }

    [Fact]
    public void StartLoadsTheInstalledGameAndExitCloses()
    {
        // The install location must be set before Show, because the load that the status line
        // reports happens while the form is shown.
        GameFolder.SetInstallLocation(game);
        try
        {
            form.Show();
            Application.DoEvents();

            Assert.Equal("DGP Tool v1.0 - " + game, form.Text);
            // Six inner files: 3 + 2 entries in the data containers and 2 in the patch container
            // make 7, and ui\menu\title.txt counts once.
            Assert.Equal("DGPファイルの読込　索引：2、格納：3、内部：6", Status);
            Call("MenuFileExit_Click", null, EventArgs.Empty);
            Assert.True(form.IsDisposed);
        }
        finally
        {
            GameFolder.SetInstallLocation(null);
        }
    }

    [Fact]
    public void StartWithoutTheGameShowsAMessageAndCloses()
    {
        List<string> dialogs = ClosingDialogs(() => { form.Show(); Application.DoEvents(); });

        // With no install location, the form shows one message and closes itself.
        Assert.Single(dialogs);
        Assert.True(form.IsDisposed);
    }

    [Fact]
    public void ReloadShowsFoldersFilesAndCounts()
    {
        Call("MenuFileReload_Click", null, EventArgs.Empty);

        Assert.Equal(new[] { "scripts", "sound", "ui" }, Tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
        // Folders are listed before files.
        Assert.Equal(new[] { "scripts", "sound", "ui", "readme.txt" }, ListNames());
        ListViewItem readme = Member<ListView>("listViewFiles").Items[3];
        Assert.Equal(new[] { "readme.txt", ".txt", "2012/03/01 13:05:00", "data0000.dgp", "data0001.dgp", "0x4", "23", "" },
            readme.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
        Assert.Equal("DGPファイルの読込　索引：2、格納：3、内部：6", Status);
        // A name in two containers is taken from the one whose name sorts later.
        Assert.Equal("patch0001.dgp", Data[@"ui\menu\title.txt"].ContainerFileName);
    }

    [Fact]
    public void SelectedFolderIsListedAndColumnsSortBothWays()
    {
        Call("CreateView", game);

        // Setting SelectedNode raises AfterSelect, which refills the list with that folder's
        // files.
        Tree.SelectedNode = Tree.Nodes[0].Nodes["ui"].Nodes["menu"];
        Assert.Equal(new[] { "help.txt", "title.txt" }, ListNames());
        // Column 5 is the offset: 0x23 in patch0001.dgp, 0x2F in data0002.dgp.
        Call("listViewFiles_ColumnClick", null, new ColumnClickEventArgs(5));
        // The first click sorts ascending, and the second reverses it.
        Assert.Equal(new[] { "title.txt", "help.txt" }, ListNames());
        Call("listViewFiles_ColumnClick", null, new ColumnClickEventArgs(5));
        Assert.Equal(new[] { "help.txt", "title.txt" }, ListNames());
    }

    [Fact]
    public void ExportWritesAFolderAndAFileUnderTheirRelativePaths()
    {
        Call("CreateView", game);
        TreeNode ui = Tree.Nodes[0].Nodes["ui"];

        // As CMenuDirExport_Click: the folder and all below it, relative to its parent.
        List<DGPFileInfoDisp> items = new List<DGPFileInfoDisp>();
        // Gathers ui and everything below it: fonts\main.gfx and menu's two files, hence three
        // files written.
        Call("CollectFileItems", ui, items);
        string dirOut = GameFolder.NewDir();
        // Passing the parent's path as the part to cut keeps ui at the top of the written paths.
        ClosingDialogs(() => Call("ExportFiles", items, game, ui.Parent.FullPath, dirOut));
        Assert.Equal(GameFolder.Content(@"ui\fonts\main.gfx", "data0001.dgp"), File.ReadAllBytes(Path.Combine(dirOut, "ui", "fonts", "main.gfx")));
        // title.txt comes from patch0001.dgp, the container that won the duplicate name.
        Assert.Equal(GameFolder.Content(@"ui\menu\title.txt", "patch0001.dgp"), File.ReadAllBytes(Path.Combine(dirOut, "ui", "menu", "title.txt")));
        Assert.Equal(3, Directory.GetFiles(dirOut, "*", SearchOption.AllDirectories).Length);

        // As CMenuFileExport_Click: a file of the selected folder, relative to that folder.
        Tree.SelectedNode = ui.Nodes["menu"];
        string fileOut = GameFolder.NewDir();
        ClosingDialogs(() => Call("ExportFiles", new List<DGPFileInfoDisp> { Data[@"ui\menu\help.txt"] }, game, Tree.SelectedNode.FullPath, fileOut));
        Assert.Equal(GameFolder.Content(@"ui\menu\help.txt", "data0002.dgp"), File.ReadAllBytes(Path.Combine(fileOut, "help.txt")));
        // The status line shows the count the progress form left in ResultText.
        Assert.Equal("DGPファイルの書き出し　内部：1", Status);
    }

    [Fact]
    public void DroppedFolderMarksMatchesAndLogsMisses()
    {
        Call("CreateView", game);
        string drop = GameFolder.NewDir();
        string help = DropFile(drop, Path.Combine("ui", "menu", "help.txt"), "new help");
        DropFile(drop, Path.Combine("ui", "menu", "other.txt"), "x");

        // Only help.txt has an inner match; other.txt has none and is logged as not updated.
        List<string> logs = ClosingDialogs(() => Call("UpdateDropFiles", Tree.Nodes[0], new[] { Path.Combine(drop, "ui") }, drop));

        Assert.Equal(help, Data[@"ui\menu\help.txt"].ExternalFile);
        // The size becomes that of the dropped file: "new help" is 8 bytes.
        Assert.Equal(8u, Data[@"ui\menu\help.txt"].FileSize);
        // The folder holding the replaced file shows image 1.
        Assert.Equal(1, Tree.Nodes[0].Nodes["ui"].Nodes["menu"].ImageIndex);
        Assert.Contains(@"更新：ui\menu\help.txt", logs.Single());
        Assert.Contains("** 未更新：other.txt", logs.Single());
    }

    [Fact]
    public void SaveRebuildsContainerAndIndexAndKeepsBackups()
    {
        Call("CreateView", game);
        byte[] container = File.ReadAllBytes(Path.Combine(game, "data0001.dgp"));
        string drop = GameFolder.NewDir();
        DropFile(drop, "readme.txt", "a longer readme");
        // SetDropFiles is given the dropped file itself rather than a folder.
        Call("SetDropFiles", Tree.Nodes[0], new[] { Path.Combine(drop, "readme.txt") }, drop, new StringBuilder());

        List<string> logs = ClosingDialogs(() => Call("MenuFileSave_Click", null, EventArgs.Empty));

        DGPVolume vol = new DGPVolume();
        vol.LoadFromFile(Path.Combine(game, "data0000.dgp"));
        // The reloaded index gives readme.txt the 15 bytes of "a longer readme".
        Assert.Equal(15u, vol.Directories[0].Files[0].FileSize);
        byte[] saved = File.ReadAllBytes(Path.Combine(game, "data0001.dgp"));
        Assert.Equal("a longer readme", Encoding.ASCII.GetString(saved, 4, 15));
        byte[] next = GameFolder.Content(@"ui\fonts\main.gfx", "data0001.dgp");
        // main.gfx follows directly, at 4 + 15 = 19, with its bytes unchanged.
        Assert.Equal(next, saved.Skip(4 + 15).Take(next.Length));
        // The container ends with a fresh MD5 of its new bytes.
        Assert.Equal(GameFolder.Hashed(saved.Take(saved.Length - 16).ToArray()), saved);
        Assert.Equal(container, File.ReadAllBytes(Path.Combine(game, "data0001.backup")));
        Assert.True(File.Exists(Path.Combine(game, "data0000.backup")));
        Assert.Contains("更新：readme.txt", logs.Single());
        // After the save, the entry points back into its container, so its external file is empty.
        Assert.Equal("", Data["readme.txt"].ExternalFile);
        // One index, one container and one inner file changed, hence 1, 1 and 1.
        Assert.Equal("DGPファイルの保存　索引：1、格納：1、内部：1", Status);

        // The entry behind the resized one has moved, and is exported from where it now lies.
        Assert.Equal(4u + 15, Data[@"ui\fonts\main.gfx"].Offset);
        string dirOut = GameFolder.NewDir();
        ClosingDialogs(() => Call("ExportFiles", new List<DGPFileInfoDisp> { Data[@"ui\fonts\main.gfx"] }, game, Tree.Nodes[0].FullPath, dirOut));
        Assert.Equal(next, File.ReadAllBytes(Path.Combine(dirOut, "ui", "fonts", "main.gfx")));
    }

    [Fact]
    public void RestoreCopiesBackupsBackAndRemovesThem()
    {
        Call("CreateView", game);
        string dgp = Path.Combine(game, "data0001.dgp");
        byte[] original = File.ReadAllBytes(dgp);
        File.Copy(dgp, Path.Combine(game, "data0001.backup"));
        // The backup is made by hand and the container overwritten, so restoring has a visible
        // effect.
        File.WriteAllText(dgp, "changed");

        List<string> dialogs = ClosingDialogs(() => Call("MenuToolRestore_Click", null, EventArgs.Empty));

        // Restore copies the backup over the container, then deletes the backup.
        Assert.Equal(original, File.ReadAllBytes(dgp));
        Assert.False(File.Exists(Path.Combine(game, "data0001.backup")));
        Assert.Contains("1個のファイルを復元しました。", dialogs[0]);
    }
}
