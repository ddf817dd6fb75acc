using System;
using System.Windows.Forms;

namespace form.zaltavex.multiinstaller.testUI
{
    /// <summary>
    /// The system folder picker, owned by a window given by its handle. The Windows Forms folder
    /// dialog does the work.
    /// </summary>
    class FolderBrowserDialogEx : IWin32Window
    {
        public string Description { get; set; }
        public string SelectedPath { get; set; }

        public IntPtr Handle { get; private set; }

        /// <summary>
        /// True, with SelectedPath set, only when a folder was picked.
        /// </summary>
        public bool RunDialog(IntPtr owner)
        {
            this.Handle = owner;
            using (FolderBrowserDialog dialog = new FolderBrowserDialog { Description = this.Description, SelectedPath = this.SelectedPath })
            {
                if (DialogResult.OK != dialog.ShowDialog(this))
                {
                    return false;
                }
                this.SelectedPath = dialog.SelectedPath;
                return true;
            }
        }
    }
}
