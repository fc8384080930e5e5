namespace PSTViewer
{
    partial class LoadingProgress
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.folderLabel = new System.Windows.Forms.Label();
            this.folderProgress = new System.Windows.Forms.ProgressBar();
            this.messageLabel = new System.Windows.Forms.Label();
            this.messageProgress = new System.Windows.Forms.ProgressBar();
            this.cancelButton = new System.Windows.Forms.Button();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            //
            // folderLabel
            //
            this.folderLabel.Location = new System.Drawing.Point(12, 9);
            this.folderLabel.Name = "folderLabel";
            this.folderLabel.Size = new System.Drawing.Size(360, 18);
            this.folderLabel.Text = "Folder";
            //
            // folderProgress
            //
            this.folderProgress.Location = new System.Drawing.Point(12, 30);
            this.folderProgress.Name = "folderProgress";
            this.folderProgress.Size = new System.Drawing.Size(360, 20);
            //
            // messageLabel
            //
            this.messageLabel.Location = new System.Drawing.Point(12, 58);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(360, 18);
            this.messageLabel.Text = "Message";
            //
            // messageProgress
            //
            this.messageProgress.Location = new System.Drawing.Point(12, 79);
            this.messageProgress.Name = "messageProgress";
            this.messageProgress.Size = new System.Drawing.Size(360, 20);
            //
            // cancelButton
            //
            this.cancelButton.Location = new System.Drawing.Point(297, 110);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 25);
            this.cancelButton.TabIndex = 0;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            //
            // timer
            //
            this.timer.Interval = 100;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            //
            // LoadingProgress
            //
            this.ClientSize = new System.Drawing.Size(384, 145);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.messageProgress);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.folderProgress);
            this.Controls.Add(this.folderLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoadingProgress";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Loading";
            this.Load += new System.EventHandler(this.LoadingProgress_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label folderLabel;
        private System.Windows.Forms.ProgressBar folderProgress;
        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.ProgressBar messageProgress;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Timer timer;
    }
}
