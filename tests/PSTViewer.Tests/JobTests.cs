/*
 * Drives the main window through each task a user does with it, one test per task. Each test body
 * runs on the shared UI thread through Viewer.Run and uses its own Viewer, which is disposed at
 * the end. Most tests open the sample archive through the constructor, then act on controls
 * fetched by field name and check titles, rows, reading-pane labels and the pst.log file.
 * Assertions follow directly after setting SelectedNode or Selected without pumping, so they rely
 * on the form's handlers running during that assignment. Button and navigation clicks go through
 * Viewer helpers that pump messages afterwards.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PSTViewer.Tests
{
    /// <summary>One test for each job of shared/JOBS.md.</summary>
    public class JobTests
    {
        /// <summary>
        /// With no archive open, the window starts in mail mode, and the mail button of the
        /// navigation bar hosts the same MailTree object that the PST object holds.
        /// </summary>
        [Fact]
        public void Start_ShowsToolStripNavigationPaneAndMailPane()
        {
            Viewer.Run(() =>
            {
                using (Viewer v = new Viewer())
                {
                    Assert.Equal("Mail", v.Form.Text);
                    // An item whose Text is null is mapped to an empty string, so it can match the
                    // third expected entry.
                    Assert.Equal(new[] { "Open", "Exit", "" },
                        v.Get<ToolStrip>("toolStrip1").Items.Cast<ToolStripItem>().Select(i => i.Text ?? ""));
                    Assert.Equal(4, ((MT.WindowsUI.NavigationPane.NavigateBar)v.Get<Control>("outlookNavigatePane")).NavigateBarButtons.Count);
                    Assert.Contains(v.Form.Controls.Cast<Control>(), c => c is StatusStrip);
                    Assert.True(v.Get<Control>("mailPane").Visible);
                    Assert.False(v.Get<Control>("calendarView").Visible);
                    // Assert.Same checks reference identity, so a copy of the tree in the
                    // navigation bar would fail this check.
                    Assert.Same(v.MailTree, v.Get<MT.WindowsUI.NavigationPane.NavigateBarButton>("nvbMail").RelatedControl);
                }
            });
        }

        [Fact]
        public void Open_BuildsTheFolderTreeAndClosesTheProgressDialog()
        {
            Viewer.Run(() =>
            {
                using (Viewer v = new Viewer(Viewer.Sample))
                {
                    // Single fails when there is more than one root, so opening an archive must
                    // add exactly one root node.
                    TreeNode root = v.MailTree.Nodes.Cast<TreeNode>().Single();
                    Assert.Equal("Sample Archive", root.Text);
                    // Assert.Equal compares sequences, so the order of the child folders matters
                    // as well as their names.
                    Assert.Equal(new[] { "Inbox", "Sent Items", "Contacts", "Calendar", "Tasks", "Empty" },
                        root.Nodes.Cast<TreeNode>().Select(n => n.Text));
                    Assert.Equal("Projects", root.Nodes[0].Nodes[0].Text);
                    // After a successful load, the progress dialog's reference on the PST object
                    // is cleared.
                    Assert.Null(Viewer.Field(v.PST, "progressView"));
                    // pst.log is read relative to the working directory, where the viewer writes
                    // it.
                    Assert.DoesNotContain("Fail", File.ReadAllText("pst.log"));
                }
            });
        }

        [Fact]
        public void OpenNoArchive_LogsAndReportsTheFailureAndKeepsTheViews()
        {
            Viewer.Run(() =>
            {
                using (Viewer v = new Viewer(Viewer.Sample))
                {
                    // This file always sits next to the test assembly and is not an archive, so it
                    // reliably takes the failure path.
                    string notArchive = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xunit.runner.json");
                    // Calls the static open_pst directly to confirm the precondition that this
                    // file yields 0, the result the rest of the test treats as a failed open.
                    Assert.Equal(0u, typeof(MainForm).Assembly.GetType("PSTViewer.PstProcess").GetMethod("open_pst")
                        .Invoke(null, new object[] { new System.Text.StringBuilder(notArchive) }));

                    string shown = null;
                    // A Forms timer ticks on the UI thread, so it still fires while Open shows a
                    // modal message box. Every 200 ms it records the text of any such box and
                    // closes it. Without it, the box would block Open and the test would hang.
                    System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 200 };
                    closer.Tick += (s, e) =>
                    {
                        // ToList copies the matches first, because closing a form changes
                        // Application.OpenForms during the loop.
                        foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                        {
                            shown = (string)Viewer.Field(box, "msgbox_text");
                            box.Close();
                        }
                    };
                    closer.Start();
                    v.Open(notArchive);
                    // The timer is stopped so that it cannot close any box that later steps raise.
                    closer.Stop();

                    Assert.Equal("Fail to Load " + notArchive, shown);
                    Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is LoadingProgress);
                    Assert.Contains("Fail to open " + notArchive, File.ReadAllText("pst.log"));
                    // A failed open keeps the tree of the archive that was already loaded.
                    Assert.Equal("Sample Archive", v.MailTree.Nodes[0].Text);
                    Assert.Null(Viewer.Field(v.PST, "progressView"));
                }
            });
        }

        [Fact]
        public void CancelLoad_LeavesNothingOfThatArchive()
        {
            Viewer.Run(() =>
            {
                // Searches from the base directory and then up to seven parent levels for
                // shared/large.pst. First throws if no level has the file, which fails the test.
                string large = Enumerable.Range(0, 8)
                    .Select(up => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, string.Concat(Enumerable.Repeat("../", up)), "shared", "large.pst"))
                    .First(File.Exists);
                using (Viewer v = new Viewer(Viewer.Sample))
                {
                    // Selecting a mail folder fills the message list, so the later check that it
                    // is empty shows that cancelling cleared it.
                    v.MailTree.SelectedNode = v.MailTree.Nodes[0].Nodes[0];
                    Assert.NotEmpty(v.Rows("msgListControl").Items);
                    // Open blocks the UI thread, so the cancel click must come from another
                    // thread. That thread polls every 10 ms, up to 3000 times, for a progress
                    // dialog with a created handle. It then marshals the click onto the UI thread
                    // with Invoke, which only returns if the UI thread handles messages during the
                    // load.
                    Thread canceller = new Thread(() =>
                    {
                        for (int i = 0; i < 3000; i++, Thread.Sleep(10))
                        {
                            LoadingProgress dialog = Viewer.Field(v.PST, "progressView") as LoadingProgress;
                            if (dialog != null && dialog.IsHandleCreated)
                            {
                                // OnClick is protected on Button, so it is reached through
                                // Viewer.Call. It raises Click just as a user's press would.
                                dialog.Invoke((Action)(() => Viewer.Call(Viewer.Field(dialog, "cancelButton"), "OnClick", EventArgs.Empty)));
                                return;
                            }
                        }
                    });
                    canceller.Start();
                    v.Open(large);
                    // Join waits until the canceller has clicked or has used up its polling loop.
                    canceller.Join();

                    // Every view ends empty after cancelling, including the ones the sample
                    // archive had filled before.
                    Assert.Empty(v.MailTree.Nodes);
                    Assert.Empty(v.Rows("msgListControl").Items);
                    Assert.Empty(((ListView)Viewer.Field(v.PST, "contactListView")).Items);
                    Assert.Empty(((ListView)Viewer.Field(v.PST, "taskListView")).Items);
                    Assert.Empty((System.Collections.ICollection)Viewer.Field(v.PST, "appointments"));
                }
            });
        }

        [Fact]
        public void BrowseMail_ListsTheSelectedFoldersMailGrouped()
        {
            Viewer.Run(() =>
            {
                using (Viewer v = new Viewer(Viewer.Sample))
                {
                    ListView rows = v.Rows("msgListControl");
                    // The column headers are compared in order. Index 3 is therefore the subject
                    // column that the later checks read.
                    Assert.Equal(new[] { "A", "Sender Name", "Sender E-Mail", "Subject", "Date/Time", "Receiver Name" },
                        rows.Columns.Cast<ColumnHeader>().Select(c => c.Text));

                    TreeNode root = v.MailTree.Nodes[0];
                    v.MailTree.SelectedNode = root.Nodes[0];
                    // The Inbox lists three subjects in this order.
                    Assert.Equal(new[] { "Quarterly report draft", "Server maintenance window", "Lunch on Friday?" },
                        rows.Items.Cast<ListViewItem>().Select(r => r.SubItems[3].Text));
                    // The group header comes from MsgListGroupValueFromItem, whose edges are
                    // checked in RuleTests.
                    Assert.Equal("Older", rows.Items[0].Group.Header);

                    v.MailTree.SelectedNode = root.Nodes[0].Nodes[0];
                    Assert.Equal("Carol Test", rows.Items.Cast<ListViewItem>().Single().SubItems[1].Text);

                    // Before each target, the Inbox is selected again so that the list holds rows
                    // and the selection really changes. Then the archive root and each non-mail
                    // folder must leave the list empty.
                    foreach (string emptying in new[] { "Sample Archive", "Contacts", "Calendar", "Empty" })
                    {
                        v.MailTree.SelectedNode = root.Nodes[0];
                        v.MailTree.SelectedNode = emptying == root.Text ? root : root.Nodes.Cast<TreeNode>().First(n => n.Text == emptying);
                        Assert.Empty(rows.Items);
                    }
                }
            });
        }

        [Fact]
        public void ReadMessage_FillsTheReadingPane()
        {
            Viewer.Run(() =>
            {
                using (Viewer v = new Viewer(Viewer.Sample))
                {
                    v.MailTree.SelectedNode = v.MailTree.Nodes[0].Nodes[0];
                    // The first row is the first subject listed by the Inbox test.
                    v.Rows("msgListControl").Items[0].Selected = true;

                    Assert.Equal("Quarterly report draft", v.Get<Label>("mailViewSubject").Text);
                    // The sender's name is followed directly by the address in parentheses, with
                    // no space between them.
                    Assert.Equal("From: Bob Sample(bob@example.org)", v.Get<Label>("mailViewSender").Text);
                    Assert.Equal("To: Alice Example", v.Get<Label>("mailViewSendTo").Text);
                    // The expected date is built by string concatenation, so the label uses
                    // DateTime's default formatting for the current culture.
                    Assert.Equal("Date: " + new DateTime(2026, 1, 15, 9, 30, 0), v.Get<Label>("mailViewSendDate").Text);
                    Assert.Contains("the first draft of the quarterly report is ready for review.", v.Get<RichTextBox>("mailTextView").Text);
                }
            });
        }

        [Fact]
        public void Contacts_ShowTheSelectedFoldersContacts()
        {
            Viewer.Run(() =>
            {
                using (Viewer v = new Viewer(Viewer.Sample))
                {
                    // Clicking the Contacts button changes the window title and swaps the mail
                    // pane for the contact list.
                    v.Navigate("Contacts");
                    Assert.Equal("Contacts", v.Form.Text);
                    Assert.True(v.Get<Control>("contactListControl").Visible);
                    Assert.False(v.Get<Control>("mailPane").Visible);

                    // contactListView on the PST object lists contact folders. Selecting the
                    // folder named Contacts fills the rows of contactListControl.
                    ListView folders = (ListView)Viewer.Field(v.PST, "contactListView");
                    folders.Items.Cast<ListViewItem>().Single(i => i.Text == "Contacts").Selected = true;

                    ListView rows = v.Rows("contactListControl");
                    // The first column of each row holds a last name.
                    Assert.Equal(new[] { "Minimal", "Sample", "Test" }, rows.Items.Cast<ListViewItem>().Select(r => r.Text));
                    // Each contact row has nine cells, and the last one holds the text from
                    // GetHomeAddress.
                    Assert.Equal(new[] { "Sample", "Bob", "Sample Widgets Ltd.", "Bob Sample", "+1 555 0100", "+1 555 0101",
                        "+1 555 0102", "+1 555 0103", "62701\n12 Example Street,Springfield,IL,USA" },
                        rows.Items[1].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                    Assert.Equal("S", rows.Items[1].Group.Header);
                    // Groups are headed by the first letter of the last name, so the row Sample
                    // falls under S. The group order is the reverse of the row order.
                    Assert.Equal(new[] { "T", "S", "M" }, rows.Groups.Cast<ListViewGroup>().Select(g => g.Header));
                }
            });
        }

        [Fact]
        public void Tasks_ListTheSelectedFoldersTasksAndReadOne()
        {
            Viewer.Run(() =>
            {
                using (Viewer v = new Viewer(Viewer.Sample))
                {
                    // Tasks reuse the mail pane and its message list instead of a view of their
                    // own.
                    v.Navigate("Tasks");
                    Assert.Equal("Tasks", v.Form.Text);
                    Assert.True(v.Get<Control>("mailPane").Visible);

                    ((ListView)Viewer.Field(v.PST, "taskListView")).Items.Cast<ListViewItem>().Single(i => i.Text == "Tasks").Selected = true;
                    ListView rows = v.Rows("msgListControl");
                    Assert.Equal(new[] { "Submit expense report", "Renew domain names" }, rows.Items.Cast<ListViewItem>().Select(r => r.SubItems[3].Text));

                    // Selecting a task row fills the same reading-pane labels that a mail message
                    // uses.
                    rows.Items[1].Selected = true;
                    Assert.Equal("Renew domain names", v.Get<Label>("mailViewSubject").Text);
                    Assert.Contains("Renew it for two years.", v.Get<RichTextBox>("mailTextView").Text);
                }
            });
        }

        [Fact]
        public void Calendar_SelectingDaysDrawsTheirAppointments()
        {
            Viewer.Run(() =>
            {
                using (Viewer v = new Viewer(Viewer.Sample))
                {
                    v.Navigate("Calendar");
                    Assert.True(v.Get<Control>("calendarView").Visible);
                    Assert.False(v.Get<Control>("mailPane").Visible);

                    // Drag in the month view from 1 to 31 December 2026.
                    Control monthView = v.Get<Control>("monthView");
                    // Setting the private month field makes the month view show the month to be
                    // dragged across.
                    monthView.GetType().GetField("month", Viewer.Any)
                        .SetValue(monthView, new DateTime(2026, 12, 1));
                    // DayBounds returns a day's cell rectangle. The 3-pixel offset puts the point
                    // just inside that cell, away from its border.
                    Func<int, Point> day = d => Point.Round(((RectangleF)Viewer.Call(monthView, "DayBounds", new DateTime(2026, 12, d))).Location + new SizeF(3, 3));
                    // A press on the first day, a move with the left button held and a release on
                    // the last day select the whole month as a user's drag would.
                    Viewer.Call(monthView, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, day(1).X, day(1).Y, 0));
                    Viewer.Call(monthView, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, day(31).X, day(31).Y, 0));
                    Viewer.Call(monthView, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, day(31).X, day(31).Y, 0));

                    var items = ((System.Windows.Forms.Calendar.Calendar)v.Get<Control>("calendarView")).Items;
                    // Three appointments fall in the selected range. The third one's text joins
                    // subject, body and "[At location]" with no separators.
                    Assert.Equal(3, items.Count);
                    Assert.Equal("Weekly status callShort status round.\nDial-in details follow.[At Phone bridge]", items[2].Text);
                    Assert.Equal(new DateTime(2026, 12, 7, 16, 0, 0), items[2].StartDate);
                    Assert.Equal(new DateTime(2026, 12, 7, 16, 30, 0), items[2].EndDate);
                }
            });
        }

        [Fact]
        public void Exit_ClosesTheWindow()
        {
            Viewer.Run(() =>
            {
                using (Viewer v = new Viewer())
                {
                    // PerformClick only queues the close, so the message loop must be pumped
                    // before the form is disposed.
                    v.Get<ToolStripButton>("exitToolStripButton").PerformClick();
                    Viewer.Pump();
                    Assert.True(v.Form.IsDisposed);
                }
            });
        }

        [Fact]
        public void WebSiteLink_HandsTheAddressToTheBrowser()
        {
            Viewer.Run(() =>
            {
                // Puts a stubs directory five levels up at the front of PATH, so that a stub
                // program found there receives the address instead of a browser. The change to
                // PATH stays for the rest of the process.
                string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs"));
                Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
                // An old log is removed first, so that only this click can make the file exist.
                File.Delete("opened-urls.log");
                using (Viewer v = new Viewer())
                {
                    v.Get<ToolStripLabel>("toolStripLabel1").PerformClick();
                    // Waits for the log file to appear for up to 500 rounds of 10 ms. The extra
                    // 100 ms lets the writer finish before the file is read.
                    for (int i = 0; i < 500 && !File.Exists("opened-urls.log"); i++)
                    {
                        Thread.Sleep(10);
                    }
                    Thread.Sleep(100);
                    Assert.Equal("http://www.freeviewer.example/", File.ReadAllText("opened-urls.log").Trim());
                }
            });
        }
    }
}
