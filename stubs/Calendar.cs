// Stand-in for the outside library System.Windows.Forms.Calendar (an appointment calendar and a
// month view), which no package registry serves. It is not that library: it holds only the
// members that PSTViewer calls, written from those calls, and draws both controls itself.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace System.Windows.Forms.Calendar
{
    public static class CalendarColorTable
    {
        /// <summary>A colour from "#RRGGBB".</summary>
        public static Color FromHex(string hex)
        {
            return ColorTranslator.FromHtml(hex);
        }
    }

    public class CalendarHighlightRange
    {
        public CalendarHighlightRange(DayOfWeek dayOfWeek, TimeSpan startTime, TimeSpan endTime)
        {
            DayOfWeek = dayOfWeek;
            StartTime = startTime;
            EndTime = endTime;
        }

        public DayOfWeek DayOfWeek { get; }
        public TimeSpan StartTime { get; }
        public TimeSpan EndTime { get; }
    }

    public class CalendarLoadEventArgs : EventArgs
    {
    }

    public class CalendarItem
    {
        public CalendarItem(Calendar calendar, DateTime startDate, DateTime endDate, string text)
        {
            Calendar = calendar;
            StartDate = startDate;
            EndDate = endDate;
            Text = text;
        }

        public Calendar Calendar { get; }
        public DateTime StartDate { get; }
        public DateTime EndDate { get; }
        public string Text { get; }
        public Color BackgroundColor { get; private set; } = Color.FromArgb(194, 218, 252);

        public void ApplyColor(Color color)
        {
            BackgroundColor = color;
        }
    }

    /// <summary>Items of a calendar; adding an item that it already holds changes nothing.</summary>
    public class CalendarItemCollection : Collection<CalendarItem>
    {
        readonly Calendar owner;

        internal CalendarItemCollection(Calendar owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, CalendarItem item)
        {
            if (!Contains(item))
            {
                base.InsertItem(index, item);
                owner.Invalidate();
            }
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            owner.Invalidate();
        }
    }

    /// <summary>
    /// Shows the days of its view range in columns, the hours down the side, and each item as a box
    /// over its time span.
    /// </summary>
    public class Calendar : Control
    {
        public delegate void CalendarLoadEventHandler(object sender, CalendarLoadEventArgs e);

        public event CalendarLoadEventHandler LoadItems;

        const int HeaderHeight = 24, HourWidth = 44;

        public Calendar()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
            BackColor = Color.White;
            Items = new CalendarItemCollection(this);
            ViewStart = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek);
            ViewEnd = ViewStart.AddDays(7).AddTicks(-1);
        }

        public CalendarItemCollection Items { get; }
        public CalendarHighlightRange[] HighlightRanges { get; set; } = new CalendarHighlightRange[0];
        public DateTime ViewStart { get; private set; }
        public DateTime ViewEnd { get; private set; }

        /// <summary>True when the item's span overlaps the view range.</summary>
        public bool ViewIntersects(CalendarItem item)
        {
            return item.StartDate <= ViewEnd && item.EndDate >= ViewStart;
        }

        /// <summary>Shows the days from start to end, clears the items and asks for them again.</summary>
        public void SetViewRange(DateTime start, DateTime end)
        {
            ViewStart = start.Date;
            ViewEnd = end.Date.AddDays(1).AddTicks(-1);
            Items.Clear();
            LoadItems?.Invoke(this, new CalendarLoadEventArgs());
            Invalidate();
        }

        /// <summary>
        /// This stub has no mouse or keyboard handling, so an item cannot be selected, moved,
        /// resized or edited in place, unlike the library's Calendar, which lets the user drag,
        /// resize and edit items. Every view range is drawn here as day columns over a 24-hour
        /// grid.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            int days = (int)(ViewEnd.Date - ViewStart).TotalDays + 1;
            float dayWidth = (float)(Width - HourWidth) / days;
            float hourHeight = (float)(Height - HeaderHeight) / 24;

            for (int d = 0; d < days; d++)
            {
                DateTime day = ViewStart.AddDays(d);
                float x = HourWidth + d * dayWidth;
                foreach (CalendarHighlightRange range in HighlightRanges)
                {
                    if (range.DayOfWeek == day.DayOfWeek)
                    {
                        g.FillRectangle(Brushes.LightYellow, x, HeaderHeight + (float)range.StartTime.TotalHours * hourHeight,
                            dayWidth, (float)(range.EndTime - range.StartTime).TotalHours * hourHeight);
                    }
                }
                g.DrawLine(Pens.Silver, x, 0, x, Height);
                g.DrawString(day.ToString("ddd d MMM", CultureInfo.CurrentCulture), Font, Brushes.Black,
                    new RectangleF(x + 2, 4, dayWidth - 4, HeaderHeight - 4));
            }
            for (int h = 0; h < 24; h++)
            {
                float y = HeaderHeight + h * hourHeight;
                g.DrawLine(Pens.Gainsboro, 0, y, Width, y);
                g.DrawString(h.ToString("00") + ":00", Font, Brushes.Gray, 2, y + 1);
            }

            foreach (CalendarItem item in Items)
            {
                for (int d = 0; d < days; d++)
                {
                    DateTime dayStart = ViewStart.AddDays(d), dayEnd = dayStart.AddDays(1);
                    DateTime from = item.StartDate > dayStart ? item.StartDate : dayStart;
                    DateTime to = item.EndDate < dayEnd ? item.EndDate : dayEnd;
                    if (from >= to)
                    {
                        continue;
                    }
                    // Each box spans the whole day column, so items whose times overlap on one day
                    // are drawn over each other, unlike the library's Calendar, which places
                    // overlapping items side by side.
                    RectangleF box = new RectangleF(HourWidth + d * dayWidth + 2,
                        HeaderHeight + (float)(from - dayStart).TotalHours * hourHeight,
                        dayWidth - 4, Math.Max((float)(to - from).TotalHours * hourHeight, Font.Height));
                    using (Brush brush = new SolidBrush(item.BackgroundColor))
                    {
                        g.FillRectangle(brush, box);
                    }
                    g.DrawRectangle(Pens.SteelBlue, box.X, box.Y, box.Width, box.Height);
                    g.DrawString(item.Text, Font, Brushes.Black, box);
                }
            }
        }
    }

    /// <summary>
    /// A month grid: the title with arrows to the previous and next month, the day names and the
    /// days. A click selects a day, a drag a run of up to MaxSelectionCount days.
    /// </summary>
    public class MonthView : Control
    {
        public event EventHandler SelectionChanged;

        const int TitleHeight = 22, NamesHeight = 18, ArrowWidth = 20;
        DateTime month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        DateTime? dragStart;

        public MonthView()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
            SelectionStart = SelectionEnd = DateTime.Today;
        }

        public Color ArrowsColor { get; set; }
        public Color ArrowsSelectedColor { get; set; }
        public Color DayBackgroundColor { get; set; }
        public Color DayGrayedText { get; set; } = SystemColors.GrayText;
        public int DayNamesLength { get; set; } = 2;
        public Color DaySelectedBackgroundColor { get; set; } = SystemColors.Highlight;
        public Color DaySelectedColor { get; set; }
        public Color DaySelectedTextColor { get; set; } = SystemColors.HighlightText;
        public Padding ItemPadding { get; set; }
        public int MaxSelectionCount { get; set; } = 1;
        public Color MonthTitleColor { get; set; } = SystemColors.ActiveCaption;
        public Color MonthTitleColorInactive { get; set; }
        public Color MonthTitleTextColor { get; set; } = SystemColors.ActiveCaptionText;
        public Color MonthTitleTextColorInactive { get; set; }
        public Color TodayBorderColor { get; set; }
        public DateTime SelectionStart { get; private set; }
        public DateTime SelectionEnd { get; private set; }

        DateTime FirstShownDay => month.AddDays(-(int)month.DayOfWeek);

        SizeF Cell => new SizeF(Width / 7f, Math.Max((Height - TitleHeight - NamesHeight) / 6f, 1));

        RectangleF DayBounds(DateTime day)
        {
            int i = (int)(day - FirstShownDay).TotalDays;
            return new RectangleF(i % 7 * Cell.Width, TitleHeight + NamesHeight + i / 7 * Cell.Height, Cell.Width, Cell.Height);
        }

        DateTime? DayAt(Point p)
        {
            if (p.Y < TitleHeight + NamesHeight || p.X < 0 || p.X >= Width)
            {
                return null;
            }
            int row = (int)((p.Y - TitleHeight - NamesHeight) / Cell.Height), col = (int)(p.X / Cell.Width);
            return row < 6 ? FirstShownDay.AddDays(row * 7 + col) : (DateTime?)null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            StringFormat center = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            RectangleF title = new RectangleF(0, 0, Width, TitleHeight);
            using (Brush b = new SolidBrush(MonthTitleColor))
            {
                g.FillRectangle(b, title);
            }
            using (Brush b = new SolidBrush(MonthTitleTextColor))
            {
                g.DrawString(month.ToString("MMMM yyyy", CultureInfo.CurrentCulture), Font, b, title, center);
            }
            using (Brush b = new SolidBrush(ArrowsColor))
            {
                int m = TitleHeight / 2;
                g.FillPolygon(b, new[] { new Point(6, m), new Point(ArrowWidth - 6, m - 6), new Point(ArrowWidth - 6, m + 6) });
                g.FillPolygon(b, new[] { new Point(Width - 6, m), new Point(Width - ArrowWidth + 6, m - 6), new Point(Width - ArrowWidth + 6, m + 6) });
            }
            string[] names = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;
            for (int d = 0; d < 7; d++)
            {
                string name = names[d].Substring(0, Math.Min(DayNamesLength, names[d].Length));
                g.DrawString(name, Font, Brushes.Black, new RectangleF(d * Cell.Width, TitleHeight, Cell.Width, NamesHeight), center);
            }
            for (int i = 0; i < 42; i++)
            {
                DateTime day = FirstShownDay.AddDays(i);
                RectangleF r = DayBounds(day);
                bool selected = day >= SelectionStart.Date && day <= SelectionEnd.Date;
                Color back = selected ? DaySelectedBackgroundColor : DayBackgroundColor;
                if (!back.IsEmpty)
                {
                    using (Brush b = new SolidBrush(back))
                    {
                        g.FillRectangle(b, r);
                    }
                }
                Color text = selected ? DaySelectedTextColor : day.Month != month.Month ? DayGrayedText : ForeColor;
                using (Brush b = new SolidBrush(text))
                {
                    g.DrawString(day.Day.ToString(), Font, b, r, center);
                }
                if (day == DateTime.Today)
                {
                    using (Pen p = new Pen(TodayBorderColor))
                    {
                        g.DrawRectangle(p, r.X, r.Y, r.Width - 1, r.Height - 1);
                    }
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Y < TitleHeight)
            {
                if (e.X < ArrowWidth || e.X > Width - ArrowWidth)
                {
                    month = month.AddMonths(e.X < ArrowWidth ? -1 : 1);
                    Invalidate();
                }
                return;
            }
            dragStart = DayAt(e.Location);
            if (dragStart != null)
            {
                Select(dragStart.Value, dragStart.Value);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            DateTime? day = DayAt(e.Location);
            if (dragStart != null && day != null && e.Button == MouseButtons.Left)
            {
                DateTime start = day < dragStart ? day.Value : dragStart.Value;
                DateTime end = day < dragStart ? dragStart.Value : day.Value;
                if ((end - start).TotalDays < MaxSelectionCount)
                {
                    Select(start, end);
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (dragStart != null)
            {
                dragStart = null;
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        void Select(DateTime start, DateTime end)
        {
            SelectionStart = start;
            SelectionEnd = end;
            Invalidate();
        }
    }
}
