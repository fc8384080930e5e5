// Stand-in for the outside library MT.WindowsUI.NavigationPane (an Outlook-style navigation bar)
// and its MTSplitter, which no package registry serves. It is not that library: it holds only the
// members that PSTViewer calls, written from those calls. The bar shows a header with the selected
// button's caption, the selected button's related control under it, and one button per added
// button at the bottom. It offers no way to hide or reorder buttons.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MT.WindowsUI.NavigationPane
{
    public class NavigateBarButtonEventArgs : EventArgs
    {
    }

    public class NavigateBarButtonCancelEventArgs : CancelEventArgs
    {
        public NavigateBarButtonCancelEventArgs(NavigateBarButton selected)
        {
            Selected = selected;
        }

        public NavigateBarButton Selected { get; }
    }

    public class NavigateBarColorTable
    {
        public Color ButtonNormalBegin { get; set; } = Color.FromArgb(227, 239, 255);
        public Color ButtonNormalEnd { get; set; } = Color.FromArgb(135, 173, 228);
    }

    public class NavigateBarButton
    {
        public delegate void OnNavigateBarButtonSelectedEventHandler(NavigateBarButtonEventArgs e);

        public event OnNavigateBarButtonSelectedEventHandler OnNavigateBarButtonSelected;

        public NavigateBarButton()
        {
        }

        public NavigateBarButton(Control relatedControl)
        {
            RelatedControl = relatedControl;
        }

        public NavigateBarButton(string caption, Image image)
        {
            Caption = caption;
            Image = image;
        }

        public Control RelatedControl { get; set; }
        public string Caption { get; set; }
        public string CaptionDescription { get; set; }
        public Image Image { get; set; }
        public bool Enabled { get; set; } = true;
        public string Key { get; set; }
        public bool IsShowCaption { get; set; } = true;
        public bool IsShowCaptionDescription { get; set; } = true;
        public bool IsShowCaptionImage { get; set; } = true;
        public bool IsShowCollapseScreenCaption { get; set; } = true;
        public bool IsAlwaysDisplayed { get; set; }
        public int CollapsedScreenWidth { get; set; }
        public Color ForeColor { get; set; } = SystemColors.ControlText;
        public Image MouseOverImage { get; set; }
        public Image SelectedImage { get; set; }
        public string ToolTipText { get; set; }

        internal void RaiseSelected()
        {
            OnNavigateBarButtonSelected?.Invoke(new NavigateBarButtonEventArgs());
        }
    }

    public class NavigateBar : Control
    {
        public delegate void OnNavigateBarButtonSelectingEventHandler(NavigateBarButtonCancelEventArgs e);
        public delegate void OnNavigateBarButtonEventHandler(NavigateBarButton button);
        public delegate void OnNavigateBarDisplayedButtonCountChangedEventHandler();

        public event OnNavigateBarButtonSelectingEventHandler OnNavigateBarButtonSelecting;
        public event OnNavigateBarButtonEventHandler OnNavigateBarButtonSelected;
        // The stand-in's displayed button count never changes, so this is never raised.
#pragma warning disable 67
        public event OnNavigateBarDisplayedButtonCountChangedEventHandler OnNavigateBarDisplayedButtonCountChanged;
#pragma warning restore 67
        public event EventHandler OnNavigateBarColorChanged;

        readonly Label header = new Label();
        readonly Panel content = new Panel();
        readonly FlowLayoutPanel buttons = new FlowLayoutPanel();
        readonly ToolTip toolTip = new ToolTip();

        public NavigateBar(string settingsFile)
        {
            SettingsFile = settingsFile;
            header.Dock = DockStyle.Top;
            header.Height = 28;
            header.Font = new Font(Font.FontFamily, 12, FontStyle.Bold);
            header.TextAlign = ContentAlignment.MiddleLeft;
            content.Dock = DockStyle.Fill;
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.TopDown;
            buttons.WrapContents = false;
            Controls.AddRange(new Control[] { content, buttons, header });
        }

        /// <summary>Kept only: the stand-in has nothing to keep in it.</summary>
        public string SettingsFile { get; }
        public List<NavigateBarButton> NavigateBarButtons { get; } = new List<NavigateBarButton>();
        public NavigateBarButton SelectedButton { get; private set; }
        public NavigateBarColorTable NavigateBarColorTable { get; private set; }
        public int DisplayedButtonCount => NavigateBarButtons.Count;
        /// <summary>
        /// This stub only stores this setting and the two widths below it. The bar never collapses,
        /// unlike the library's NavigateBar, which can shrink to a narrow strip.
        /// </summary>
        public bool IsShowCollapsibleScreen { get; set; }
        public int CollapsedScreenWidth { get; set; }
        public int CollapsibleWidth { get; set; }

        /// <summary>
        /// When first shown, makes one button per added button, sets the colour table and selects
        /// the first button.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            foreach (NavigateBarButton navigateBarButton in NavigateBarButtons)
            {
                Button button = new Button();
                button.Text = navigateBarButton.Caption;
                button.Image = navigateBarButton.Image;
                button.ImageAlign = ContentAlignment.MiddleLeft;
                button.TextImageRelation = TextImageRelation.ImageBeforeText;
                button.TextAlign = ContentAlignment.MiddleLeft;
                button.ForeColor = navigateBarButton.ForeColor;
                button.Enabled = navigateBarButton.Enabled;
                button.Size = new Size(Width - 6, 32);
                button.Tag = navigateBarButton;
                button.Click += (sender, e) => Select((NavigateBarButton)((Control)sender).Tag);
                toolTip.SetToolTip(button, navigateBarButton.ToolTipText);
                buttons.Controls.Add(button);
            }
            buttons.Height = NavigateBarButtons.Count * 38 + 6;

            NavigateBarColorTable = new NavigateBarColorTable();
            header.BackColor = NavigateBarColorTable.ButtonNormalEnd;
            buttons.BackColor = NavigateBarColorTable.ButtonNormalBegin;
            OnNavigateBarColorChanged?.Invoke(this, EventArgs.Empty);

            if (NavigateBarButtons.Count > 0)
            {
                Select(NavigateBarButtons[0]);
            }
        }

        void Select(NavigateBarButton button)
        {
            NavigateBarButtonCancelEventArgs e = new NavigateBarButtonCancelEventArgs(button);
            OnNavigateBarButtonSelecting?.Invoke(e);
            if (e.Cancel)
            {
                return;
            }
            SelectedButton = button;
            header.Text = button.Caption;
            content.Controls.Clear();
            if (button.RelatedControl != null)
            {
                button.RelatedControl.Dock = DockStyle.Fill;
                content.Controls.Add(button.RelatedControl);
            }
            button.RaiseSelected();
            OnNavigateBarButtonSelected?.Invoke(button);
        }
    }

    /// <summary>Declared by MainForm and never created; the type and its field are all it needs.</summary>
    public class NavigateBarRemoteControl : UserControl
    {
        public NumericUpDown nudButtonCount = new NumericUpDown();
    }
}

namespace MT.WindowsUI
{
    /// <summary>A Splitter that paints itself in a gradient of its colours with a row of grip points.</summary>
    public class MTSplitter : Splitter
    {
        public int SplitterPointCount { get; set; }
        public float SplitterPaintAngle { get; set; }
        public Color SplitterLightColor { get; set; } = SystemColors.ControlLight;
        public Color SplitterDarkColor { get; set; } = SystemColors.ControlDark;
        public Color SplitterBorderColor { get; set; } = Color.Transparent;

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle r = ClientRectangle;
            if (r.Width <= 0 || r.Height <= 0)
            {
                return;
            }
            using (LinearGradientBrush brush = new LinearGradientBrush(r, SplitterLightColor, SplitterDarkColor, SplitterPaintAngle))
            {
                e.Graphics.FillRectangle(brush, r);
            }
            using (Pen pen = new Pen(SplitterBorderColor))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, r.Width - 1, r.Height - 1);
            }
            bool vertical = Dock == DockStyle.Left || Dock == DockStyle.Right;
            int x = vertical ? r.Width / 2 - 1 : r.Width / 2 - SplitterPointCount * 2;
            int y = vertical ? r.Height / 2 - SplitterPointCount * 2 : r.Height / 2 - 1;
            using (Brush dark = new SolidBrush(SplitterDarkColor))
            {
                for (int i = 0; i < SplitterPointCount; i++)
                {
                    e.Graphics.FillRectangle(dark, vertical ? x : x + i * 4, vertical ? y + i * 4 : y, 2, 2);
                }
            }
            base.OnPaint(e);
        }
    }
}
