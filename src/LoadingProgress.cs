using System;
using System.Threading;
using System.Windows.Forms;

namespace PSTViewer
{
    /// <summary>
    /// Progress dialog shown while PstProcess.Open loads an archive. The loading thread only records
    /// counts and flags here; the dialog's own thread shows them on a timer.
    /// </summary>
    public partial class LoadingProgress : Form
    {
        int numFolder, doneFolder, numMessage, doneMessage;
        volatile bool abort, allDone, timedRunning;

        public LoadingProgress()
        {
            InitializeComponent();
        }

        public void SetNumFolder(int folders)
        {
            numFolder = folders;
        }

        /// <summary>
        /// A folder was reached; its messages are counted from zero.
        /// </summary>
        public void NextFolder(int mailCount)
        {
            Interlocked.Increment(ref doneFolder);
            numMessage = mailCount;
            doneMessage = 0;
        }

        /// <summary>
        /// Starts a message progress, and returns true, only when none is running.
        /// </summary>
        public bool TimedProgressStart(int count)
        {
            lock (this)
            {
                if (timedRunning)
                {
                    return false;
                }
                timedRunning = true;
            }
            numMessage = count;
            doneMessage = 0;
            return true;
        }

        public void TimedProgressComplete()
        {
            timedRunning = false;
        }

        /// <summary>
        /// Counts one message; false once the user cancelled.
        /// </summary>
        public bool NextMessage()
        {
            Interlocked.Increment(ref doneMessage);
            return !abort;
        }

        public bool IsAbort()
        {
            return abort;
        }

        /// <summary>
        /// Closes the dialog on its own thread, also when it is not on screen yet.
        /// </summary>
        public void AllDone()
        {
            allDone = true;
        }

        private void LoadingProgress_Load(object sender, EventArgs e)
        {
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (allDone)
            {
                // The timer keeps running: Mono ignores Close while a modal dialog of another thread
                // disables this form.
                Close();
                return;
            }
            folderProgress.Maximum = Math.Max(numFolder, 1);
            folderProgress.Value = Math.Min(doneFolder, folderProgress.Maximum);
            messageProgress.Maximum = Math.Max(numMessage, 1);
            messageProgress.Value = Math.Min(doneMessage, messageProgress.Maximum);
            folderLabel.Text = "Folder " + doneFolder + " / " + numFolder;
            messageLabel.Text = "Message " + doneMessage + " / " + numMessage;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            abort = true;
            cancelButton.Enabled = false;
        }
    }
}
