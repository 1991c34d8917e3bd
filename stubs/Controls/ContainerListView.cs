/*
 * Stand-in for the DotNetLib.Windows.Forms container list view library, which no registry serves.
 * It holds only the members that the program calls and is built on a Windows Forms ListView in
 * details view: columns, items with subitems and item images, its own colours for the selected row,
 * SelectedItemsChanged on each change of selection, and Sort by a column following its SortDataType.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DotNetLib.Windows.Forms
{
	public enum SortDataType
	{
		String,
		Integer
	}

	public class ContainerListViewColumnHeader : ColumnHeader
	{
		public object CustomSortTag { get; set; }
		public SortOrder DefaultSortOrder { get; set; }
		public SortDataType SortDataType { get; set; }
	}

	public class ContainerListViewItem : ListViewItem
	{
		public ContainerListViewItem(string text) : base(text)
		{
		}
	}

	public class ContainerListViewSubItem : ListViewItem.ListViewSubItem
	{
		public ContainerListViewSubItem(int number)
		{
			Text = number.ToString();
		}
	}

	public class ContainerListView : ListView
	{
		private Color itemSelectedColor = SystemColors.Highlight;

		public event EventHandler SelectedItemsChanged;

		public ContainerListView()
		{
			View = View.Details;
			FullRowSelect = true;
			MultiSelect = false;
			HideSelection = false;
			OwnerDraw = true;
		}

		public Color ColumnSortColor { get; set; }
		public int DefaultItemHeight { get; set; }
		public bool ItemTracking { get; set; }

		public ImageList SelectedImageList
		{
			get { return SmallImageList; }
			set { SmallImageList = value; }
		}

		public Color ItemSelectedColor
		{
			get { return itemSelectedColor; }
			set { itemSelectedColor = value; Invalidate(); }
		}

		// orders the items by the column's text, as numbers for an Integer column
		public void Sort(int column, bool ascending, bool caseSensitive)
		{
			bool numbers = ((ContainerListViewColumnHeader)Columns[column]).SortDataType == SortDataType.Integer;
			ListViewItem[] items = new ListViewItem[Items.Count];
			Items.CopyTo(items, 0);
			Array.Sort(items, delegate(ListViewItem a, ListViewItem b)
			{
				string x = column < a.SubItems.Count ? a.SubItems[column].Text : "";
				string y = column < b.SubItems.Count ? b.SubItems[column].Text : "";
				long nx, ny;
				int order = numbers ? (long.TryParse(x, out nx) ? nx : 0).CompareTo(long.TryParse(y, out ny) ? ny : 0)
					: string.Compare(x, y, !caseSensitive);
				return ascending ? order : -order;
			});
			Items.Clear();
			Items.AddRange(items);
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			if (SelectedItemsChanged != null)
				SelectedItemsChanged(this, e);
		}

		protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
		{
			e.DrawDefault = true;
		}

		protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
		{
			Rectangle bounds = e.Bounds;
			using (SolidBrush brush = new SolidBrush(e.Item.Selected ? itemSelectedColor : BackColor))
				e.Graphics.FillRectangle(brush, bounds);
			if (e.ColumnIndex == 0 && SmallImageList != null && e.Item.ImageIndex >= 0 && e.Item.ImageIndex < SmallImageList.Images.Count)
			{
				e.Graphics.DrawImage(SmallImageList.Images[e.Item.ImageIndex], bounds.X, bounds.Y);
				bounds.X += SmallImageList.ImageSize.Width;
				bounds.Width -= SmallImageList.ImageSize.Width;
			}
			TextRenderer.DrawText(e.Graphics, e.SubItem.Text, e.Item.Font, bounds, ForeColor,
				TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
		}
	}
}
