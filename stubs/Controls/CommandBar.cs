/*
 * Stand-in for the NETXP.Controls.Bars command bar library, which no registry serves. It holds only
 * the members that the program calls and is built on a Windows Forms ToolStrip: the bar shows its
 * button items (image and text) and separators, docked at the top of the form, and raises their Click.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NETXP.Controls.Bars
{
	public class CommandBarManager : Component
	{
		private CommandBarDock topDock;

		public Form Form { get; set; }
		public CommandBarDock LeftDock { get; set; }
		public CommandBarDock RightDock { get; set; }
		public CommandBarDock BottomDock { get; set; }

		// the top dock holds the bars under the form's menu
		public CommandBarDock TopDock
		{
			get { return topDock; }
			set { topDock = value; topDock.Dock = DockStyle.Top; }
		}
	}

	public class CommandBarDock : Panel
	{
		public CommandBarManager Manager { get; set; }
	}

	public class Margins
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;
	}

	public class CommandBar : ToolStrip, ISupportInitialize
	{
		private readonly CommandBarItemCollection items;
		private readonly Margins margins = new Margins();

		public CommandBar()
		{
			items = new CommandBarItemCollection(this);
			GripStyle = ToolStripGripStyle.Hidden;
		}

		public bool AllowClose { get; set; }
		public string CustomizeText { get; set; }
		public int ID { get; set; }
		public Margins Margins { get { return margins; } }
		public new CommandBarItemCollection Items { get { return items; } }

		public void BeginInit()
		{
			SuspendLayout();
		}

		public void EndInit()
		{
			Padding = new Padding(margins.Left, margins.Top, margins.Right, margins.Bottom);
			ResumeLayout();
		}
	}

	public class CommandBarItemCollection
	{
		private readonly ToolStrip bar;

		internal CommandBarItemCollection(ToolStrip bar)
		{
			this.bar = bar;
		}

		public void AddRange(CommandBarItem[] items)
		{
			foreach (CommandBarItem item in items)
				bar.Items.Add(item.Item);
		}
	}

	public class CommandBarItem : Component
	{
		internal readonly ToolStripItem Item;

		protected CommandBarItem(ToolStripItem item)
		{
			Item = item;
		}
	}

	public class CommandBarButtonItem : CommandBarItem
	{
		public CommandBarButtonItem() : base(new ToolStripButton())
		{
		}

		public Image Image { get { return Item.Image; } set { Item.Image = value; } }
		public string Text { get { return Item.Text; } set { Item.Text = value; } }

		public event EventHandler Click
		{
			add { Item.Click += value; }
			remove { Item.Click -= value; }
		}
	}

	public class CommandBarSeparatorItem : CommandBarItem
	{
		public CommandBarSeparatorItem() : base(new ToolStripSeparator())
		{
		}
	}
}
