/*
 * Read-only log window; SetLog replaces the whole text and puts the caret at the start, so viewing
 * begins at the top.
 */
using System.Windows.Forms;

namespace RALVARIO.DGPArchiveViewer
{
    /// <summary>
    /// 処理結果のログ表示画面
    /// </summary>
    public partial class FormLog : Form
    {
        public FormLog()
        {
            InitializeComponent();
        }

        public void SetLog(string text)
        {
            this.textBoxLog.Text = text;
            this.textBoxLog.Select(0, 0);
        }
    }
}
