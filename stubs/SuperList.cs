// Stand-in for the outside library BinaryComponents.SuperList, which no package registry serves.
// It is not that library: it holds only the members that PSTViewer calls, written from those
// calls, and shows the list with Windows Forms' own ListView in Details view, grouped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;

namespace BinaryComponents.SuperList
{
    /// <summary>Gives a row item's value for a column or its group.</summary>
    public delegate object ColumnItemValueAccessor(object rowItem);

    public class Column
    {
        public enum MoveToGroupBehaviour { Move }

        public Column(string name, string caption, int width, ColumnItemValueAccessor columnItemValueAccessor)
        {
            Name = name;
            Caption = caption;
            Width = width;
            ColumnItemValueAccessor = columnItemValueAccessor;
        }

        public string Name { get; }
        public string Caption { get; }
        public int Width { get; }
        public ColumnItemValueAccessor ColumnItemValueAccessor { get; }
        public ColumnItemValueAccessor GroupItemAccessor { get; set; }
        public MoveToGroupBehaviour MoveBehaviour { get; set; }
        public SortOrder SortOrder { get; set; }
        public SortOrder GroupSortOrder { get; set; }

        internal string Text(object rowItem)
        {
            return Convert.ToString(ColumnItemValueAccessor(rowItem));
        }
    }

    public class ColumnList : Collection<Column>
    {
        readonly ListControl owner;

        internal ColumnList(ListControl owner)
        {
            this.owner = owner;
        }

        /// <summary>The columns the rows are grouped by; the first one makes the groups.</summary>
        public List<Column> GroupedItems { get; } = new List<Column>();

        protected override void InsertItem(int index, Column column)
        {
            base.InsertItem(index, column);
            owner.view.Columns.Insert(index, column.Caption, column.Width);
        }
    }

    public class ItemList
    {
        readonly ListControl owner;
        readonly List<object> items = new List<object>();

        internal ItemList(ListControl owner)
        {
            this.owner = owner;
        }

        internal IEnumerable<object> All => items;

        public void Clear()
        {
            items.Clear();
            owner.ShowItems();
        }

        public void AddRange(IEnumerable rowItems)
        {
            items.AddRange(rowItems.Cast<object>());
            owner.ShowItems();
        }
    }

    /// <summary>A row: Items[0] is its item; ColumnGroup is the column of a group row.</summary>
    public class RowIdentifier
    {
        public RowIdentifier(object item, Column columnGroup)
        {
            Items = new object[] { item };
            ColumnGroup = columnGroup;
        }

        public object[] Items { get; }
        public Column ColumnGroup { get; }
    }

    public class SelectedItemsChangedEventArgs : EventArgs
    {
        public SelectedItemsChangedEventArgs(object[] items)
        {
            Items = items;
        }

        public object[] Items { get; }
    }

    public delegate void SelectedItemsChangedEventHandler(object sender, SelectedItemsChangedEventArgs e);

    public class SelectedItemsCollection
    {
        public event SelectedItemsChangedEventHandler DataChanged;

        internal void OnDataChanged(object sender, object[] rows)
        {
            DataChanged?.Invoke(sender, new SelectedItemsChangedEventArgs(rows));
        }
    }

    public class ListControl : Control
    {
        public delegate void RowFocusChangedEventArgsHandler(object sender, RowFocusChangedEventArgs e);

        public class RowFocusChangedEventArgs : EventArgs
        {
            public RowFocusChangedEventArgs(RowIdentifier newFocus)
            {
                NewFocus = newFocus;
            }

            public RowIdentifier NewFocus { get; }
        }

        internal readonly ListView view = new ListView();

        public ListControl()
        {
            Columns = new ColumnList(this);
            Items = new ItemList(this);
            view.Dock = DockStyle.Fill;
            view.View = View.Details;
            view.FullRowSelect = true;
            view.HideSelection = false;
            view.ItemSelectionChanged += view_ItemSelectionChanged;
            Controls.Add(view);
        }

        public event RowFocusChangedEventArgsHandler RowFocusChanged;

        public ColumnList Columns { get; }
        public ItemList Items { get; }
        public SelectedItemsCollection SelectedItems { get; } = new SelectedItemsCollection();
        public RowIdentifier FocusedItem { get; set; }
        public Sections.SectionFactory SectionFactory { get; set; }
        public bool ShowCustomizeSection { get; set; }

        public bool MultiSelect
        {
            get { return view.MultiSelect; }
            set { view.MultiSelect = value; }
        }

        public bool ShowHeaderSection
        {
            get { return view.HeaderStyle != ColumnHeaderStyle.None; }
            set { view.HeaderStyle = value ? ColumnHeaderStyle.Clickable : ColumnHeaderStyle.None; }
        }

        /// <summary>
        /// Shows every item as a row, in groups by the first grouped column, the groups in its
        /// GroupSortOrder and the rows in the order of the column whose SortOrder is set.
        /// </summary>
        internal void ShowItems()
        {
            Column group = Columns.GroupedItems.FirstOrDefault();
            Column sort = Columns.FirstOrDefault(c => c.SortOrder != SortOrder.None);
            IEnumerable<object> rows = Items.All;
            if (sort != null)
            {
                rows = sort.SortOrder == SortOrder.Ascending
                    ? rows.OrderBy(sort.Text, StringComparer.CurrentCulture)
                    : rows.OrderByDescending(sort.Text, StringComparer.CurrentCulture);
            }
            List<object> sorted = rows.ToList();
            string[] groupNames = group == null ? null : sorted.Select(r => Convert.ToString(group.GroupItemAccessor(r))).ToArray();

            view.Items.Clear();
            view.Groups.Clear();
            FocusedItem = null;
            if (group != null)
            {
                IEnumerable<string> names = groupNames.Distinct();
                if (group.GroupSortOrder == SortOrder.Ascending)
                {
                    names = names.OrderBy(n => n, StringComparer.CurrentCulture);
                }
                else if (group.GroupSortOrder == SortOrder.Descending)
                {
                    names = names.OrderByDescending(n => n, StringComparer.CurrentCulture);
                }
                foreach (string name in names.ToList())
                {
                    view.Groups.Add(name, name);
                }
            }
            view.Items.AddRange(sorted.Select((row, i) =>
            {
                ListViewItem item = new ListViewItem(Columns.Select(c => c.Text(row)).ToArray());
                item.Tag = row;
                if (group != null)
                {
                    item.Group = view.Groups[groupNames[i]];
                }
                return item;
            }).ToArray());
        }

        void view_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (!e.IsSelected)
            {
                return;
            }
            // The ListView selects only item rows, never a group's header, so ColumnGroup is
            // always null here. In the library, a group row can take the focus as well.
            FocusedItem = new RowIdentifier(e.Item.Tag, null);
            RowFocusChanged?.Invoke(this, new RowFocusChangedEventArgs(FocusedItem));
            SelectedItems.OnDataChanged(this, new object[] { FocusedItem });
        }
    }
}

namespace BinaryComponents.SuperList.Sections
{
    public class SectionFactory
    {
    }
}
