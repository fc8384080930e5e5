/*
 * Checks the rules that the user-facing tests depend on: the date edges of the message-list
 * groups, how appointments, entry IDs, home addresses and mail rows are built from archive data,
 * and the progress dialog's timer and cancel behaviour. Tests that need forms run on the UI thread
 * through Viewer.Run. Tests that only build ContactMsg or MailMsg values run directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms.Calendar;
using System.Xml.Linq;
using Xunit;

namespace PSTViewer.Tests
{
    /// <summary>The rules that the jobs rest on.</summary>
    public class RuleTests
    {
        [Fact]
        public void MsgListGroups_LabelBothSidesOfTheDayWeekAndMonthEdges()
        {
            Viewer.Run(() =>
            {
                using (Viewer v = new Viewer())
                {
                    // label builds a message with only a date set and passes it to the form's
                    // private grouping method.
                    Func<DateTime, string> label = d => (string)Viewer.Call(v.Form, "MsgListGroupValueFromItem", new MailMsg("1", "", "", "", "", "0", d));
                    DateTime today = DateTime.Today;
                    // Treats Sunday as the first day of the week. For example, on a Wednesday,
                    // sunday is three days back.
                    DateTime sunday = today.AddDays(-(int)today.DayOfWeek);
                    DateTime firstOfMonth = today.AddDays(1 - today.Day);

                    Assert.Equal("Today", label(today));
                    // One minute before today's midnight already counts as yesterday.
                    Assert.Equal("Yesterday", label(today.AddMinutes(-1)));
                    Assert.Equal("Yesterday", label(today.AddDays(-1)));
                    Assert.Equal("Yesterday", label(today.AddDays(-1).AddHours(12)));
                    // One minute before yesterday's midnight falls out of Yesterday.
                    Assert.NotEqual("Yesterday", label(today.AddDays(-1).AddMinutes(-1)));
                    // On Sunday or Monday, sunday is today or yesterday, which take the Today or
                    // Yesterday label first, so the check is skipped then.
                    if (today.DayOfWeek >= DayOfWeek.Tuesday)
                    {
                        Assert.Equal("This Week", label(sunday));
                    }
                    Assert.Equal("Last Week", label(sunday.AddDays(-7)));
                    // Just before last week began is in this month or last month, depending on
                    // where the month starts.
                    Assert.Contains(label(sunday.AddDays(-7).AddMinutes(-1)), new[] { "This Month", "Last Month" });
                    // Only when the month began before last week's Sunday does firstOfMonth fall
                    // in This Month. Fourteen hours earlier is on the previous day, so it falls in
                    // Last Month.
                    if (firstOfMonth < sunday.AddDays(-7))
                    {
                        Assert.Equal("This Month", label(firstOfMonth));
                        Assert.Equal("Last Month", label(firstOfMonth.AddHours(-14)));
                    }
                    Assert.Equal("Last Month", label(firstOfMonth.AddMonths(-1)));
                    // Older begins one minute before the first day of the previous month.
                    Assert.Equal("Older", label(firstOfMonth.AddMonths(-1).AddMinutes(-1)));
                }
            });
        }

        [Fact]
        public void Appointments_AllDaySpansItsDayAndTextJoinsSubjectBodyAndLocation()
        {
            Viewer.Run(() =>
            {
                using (Viewer v = new Viewer(Viewer.Sample))
                {
                    List<CalendarItem> items = (List<CalendarItem>)Viewer.Field(v.PST, "appointments");
                    CalendarItem holiday = items.Single(i => i.Text.StartsWith("Company holiday"));
                    Assert.Equal(new DateTime(2026, 12, 24, 0, 0, 0), holiday.StartDate);
                    // An all-day appointment ends one second before the next midnight.
                    Assert.Equal(new DateTime(2026, 12, 24, 23, 59, 59), holiday.EndDate);
                    // The text is built from subject, body and "[At location]" with nothing
                    // between them.
                    Assert.Equal("Company holidayThe office is closed.[At Office closed]", holiday.Text);

                    CalendarItem meeting = items.Single(i => i.Text.StartsWith("Team planning meeting"));
                    Assert.Equal(new DateTime(2026, 12, 2, 14, 0, 0), meeting.StartDate);
                    Assert.Equal(new DateTime(2026, 12, 2, 15, 0, 0), meeting.EndDate);
                    Assert.NotEqual(Color.Red, meeting.BackgroundColor);
                }
            });
        }

        [Fact]
        public void EntryId_IsTheTwoBytesAfterTheHeaderLowByteFirst()
        {
            Viewer.Run(() =>
            {
                using (Viewer v = new Viewer())
                {
                    // The header bytes are written as 0x tokens, in the same form as the document
                    // text that GetEntryID parses.
                    string header = string.Join(" ", ((byte[])Viewer.Field(v.PST, "entry_header")).Select(b => "0x" + b.ToString("X2")));
                    // Replacing the private document lets the test supply a chosen entry.
                    // GetEntryID reads the two bytes after the header with the low byte first, so
                    // 0x22 then 0x80 gives 0x8022, and the trailing zeros are ignored.
                    v.PST.GetType().GetField("doc", Viewer.Any).SetValue(v.PST,
                        XDocument.Parse("<PST><ENTRY><CONTACT>" + header + " 0x22 0x80 0x00 0x00</CONTACT></ENTRY></PST>"));
                    Assert.Equal(0x8022u, (uint)Viewer.Call(v.PST, "GetEntryID", "CONTACT"));
                }
            });
        }

        [Fact]
        public void HomeAddress_JoinsItsPartsAndAnEmptyOneStaysBlank()
        {
            // The postal code comes first, then a newline, then street, city, state and country
            // joined by commas. An empty address still yields the newline and three commas.
            ContactAddress full = new ContactAddress { street = "12 Example Street", city = "Springfield", state = "IL", country = "USA", postalCode = "62701" };
            Assert.Equal("62701\n12 Example Street,Springfield,IL,USA",
                new ContactMsg("Sample", "Bob", "", "", "", "", "", "", full).GetHomeAddress());
            Assert.Equal("\n,,,", new ContactMsg("Minimal", "Dave", "", "", "", "", "", "", new ContactAddress()).GetHomeAddress());
        }

        [Fact]
        public void MailMsg_NoAttachmentShowsAsOneSpaceAndABadIdAsZero()
        {
            // An attachment value of "0" is shown as a single space, and any other value is kept
            // as it is.
            Assert.Equal(" ", new MailMsg("7", "", "", "", "", "0").attachment);
            Assert.Equal("2", new MailMsg("7", "", "", "", "", "2").attachment);
            Assert.Equal(7UL, new MailMsg("7", "", "", "", "", "0").nid);
            // An ID that does not parse as a number gives nid 0 instead of throwing.
            Assert.Equal(0UL, new MailMsg("x", "", "", "", "", "0").nid);
        }

        [Fact]
        public void LoadingProgress_OneTimedProgressAtATimeAndCancelStopsTheLoad()
        {
            Viewer.Run(() =>
            {
                using (LoadingProgress progress = new LoadingProgress())
                {
                    // A second start is refused while one timed progress is running. Completing it
                    // allows a new start.
                    Assert.True(progress.TimedProgressStart(3));
                    Assert.False(progress.TimedProgressStart(5));
                    progress.TimedProgressComplete();
                    Assert.True(progress.TimedProgressStart(1));

                    Assert.True(progress.NextMessage());
                    Assert.False(progress.IsAbort());
                    // The cancel handler is called directly. After that, NextMessage reports false
                    // and IsAbort reports true.
                    Viewer.Call(progress, "cancelButton_Click", progress, EventArgs.Empty);
                    Assert.False(progress.NextMessage());
                    Assert.True(progress.IsAbort());
                }
            });
        }
    }
}
