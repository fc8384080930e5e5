using System.Windows.Forms;

namespace PSTViewer
{
    /// <summary>
    /// Mail folder tree shown by the Mail button; selecting a folder lists its mail in the message
    /// list.
    /// </summary>
    public class MailTree : TreeView
    {
        BinaryComponents.SuperList.ListControl msgListControl;

        public MailTree(BinaryComponents.SuperList.ListControl msgList)
        {
            msgListControl = msgList;
        }

        /// <summary>
        /// Replaces the tree with the archive's folder tree, and empties the message list; null
        /// empties both.
        /// </summary>
        public void SetMailBox(TreeNode root)
        {
            Nodes.Clear();
            msgListControl.Items.Clear();
            if (root != null)
            {
                // Expanded before it is shown: Mono scrolls a shown tree to expand it, and that waits
                // for an X event that the progress dialog's thread may take first.
                root.Expand();
                Nodes.Add(root);
            }
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            msgListControl.Items.Clear();
            PstMessage[] msgArray = e.Node.Tag as PstMessage[];
            if (msgArray != null && msgArray.Length > 0 && msgArray[0].GetMessageType() == PstMessage.MESSAGETYPE.MAIL)
            {
                msgListControl.Items.AddRange((MailMsg[])msgArray);
            }
        }
    }
}
