using System;
using System.Drawing;
using System.Windows.Forms;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// Passes a context menu command to run on the selected children.
	/// </summary>
	public class ExecuteMenuitemsEventArgs : EventArgs
	{
		private ShellMenuItem menuItem;
		private NSEItem[] children;
		private IntPtr hWnd;
		private ShowWindowStyle showWindowStyle;
		private InvokeCommandMask mask;

		internal ExecuteMenuitemsEventArgs(ShellMenuItem menuItem, NSEItem[] children, IntPtr hWnd, ShowWindowStyle showWindowStyle, InvokeCommandMask mask)
		{
			this.menuItem = menuItem;
			this.children = children ?? new NSEItem[0];
			this.hWnd = hWnd;
			this.showWindowStyle = showWindowStyle;
			this.mask = mask;
		}

		public ShellMenuItem MenuItem
		{
			get { return menuItem; }
		}

		public NSEItem[] Children
		{
			get { return children; }
		}

		public IntPtr HWnd
		{
			get { return hWnd; }
		}

		public ShowWindowStyle ShowWindowStyle
		{
			get { return showWindowStyle; }
		}

		/// <summary>
		/// The CMIC_MASK_* flags of the invocation, such as whether Shift was held.
		/// </summary>
		public InvokeCommandMask Mask
		{
			get { return mask; }
		}
	}

	/// <summary>
	/// Passes a frame menu command or toolbar button press. Exactly one of MenuItem and
	/// ToolbarButtonIndex applies: the index is -1 for menu commands and MenuItem is null for
	/// buttons.
	/// </summary>
	public class ExecuteFrameCommandEventArgs : EventArgs
	{
		private ShellMenuItem menuItem;
		private int toolbarButtonIndex;

		internal ExecuteFrameCommandEventArgs(ShellMenuItem menuItem, int toolbarButtonIndex)
		{
			this.menuItem = menuItem;
			this.toolbarButtonIndex = toolbarButtonIndex;
		}

		public ShellMenuItem MenuItem
		{
			get { return menuItem; }
		}

		public int ToolbarButtonIndex
		{
			get { return toolbarButtonIndex; }
		}
	}

	/// <summary>
	/// Passes the frame menu that items can be merged into.
	/// </summary>
	public class MergeFrameMenuEventArgs : EventArgs
	{
		private ShellMenu menu;
		private int index;
		private int maxMenuItemsAvailable;
		private int reservedMenuItemCount;

		internal MergeFrameMenuEventArgs(ShellMenu menu, int index, int maxMenuItemsAvailable)
		{
			this.menu = menu;
			this.index = index;
			this.maxMenuItemsAvailable = maxMenuItemsAvailable;
		}

		public ShellMenu Menu
		{
			get { return menu; }
		}

		public int Index
		{
			get { return index; }
		}

		public int MaxMenuItemsAvailable
		{
			get { return maxMenuItemsAvailable; }
		}

		public int ReservedMenuItemCount
		{
			get { return reservedMenuItemCount; }
			set { reservedMenuItemCount = value; }
		}
	}

	/// <summary>
	/// Passes an owner-drawn menu item to be measured. The handler may change the size.
	/// </summary>
	public class NSEMeasureItemEventArgs : EventArgs
	{
		private ShellMenuItem menuItem;
		private Graphics graphics;
		private int itemWidth;
		private int itemHeight;

		internal NSEMeasureItemEventArgs(ShellMenuItem menuItem, Graphics graphics, int itemWidth, int itemHeight)
		{
			this.menuItem = menuItem;
			this.graphics = graphics;
			this.itemWidth = itemWidth;
			this.itemHeight = itemHeight;
		}

		public ShellMenuItem MenuItem
		{
			get { return menuItem; }
		}

		public Graphics Graphics
		{
			get { return graphics; }
		}

		public int ItemWidth
		{
			get { return itemWidth; }
			set { itemWidth = value; }
		}

		public int ItemHeight
		{
			get { return itemHeight; }
			set { itemHeight = value; }
		}
	}

	/// <summary>
	/// Passes an owner-drawn menu item to be drawn.
	/// </summary>
	public class NSEDrawItemEventArgs : EventArgs
	{
		private ShellMenuItem menuItem;
		private Graphics graphics;
		private Font font;
		private Rectangle bounds;
		private DrawItemState state;

		internal NSEDrawItemEventArgs(ShellMenuItem menuItem, Graphics graphics, Font font, Rectangle bounds, DrawItemState state)
		{
			this.menuItem = menuItem;
			this.graphics = graphics;
			this.font = font;
			this.bounds = bounds;
			this.state = state;
		}

		public ShellMenuItem MenuItem
		{
			get { return menuItem; }
		}

		public Graphics Graphics
		{
			get { return graphics; }
		}

		public Font Font
		{
			get { return font; }
		}

		public Rectangle Bounds
		{
			get { return bounds; }
		}

		public DrawItemState State
		{
			get { return state; }
		}
	}

	/// <summary>
	/// Passes a drag-and-drop step. Handlers set Effect to the operation they accept.
	/// </summary>
	public class NSEDragEventArgs : EventArgs
	{
		private NSEDataObject data;
		private int keyState;
		private int x;
		private int y;
		private DragDropEffects allowedEffect;
		private DragDropEffects effect;
		private IntPtr hWnd;

		internal NSEDragEventArgs(NSEDataObject data, int keyState, int x, int y, DragDropEffects allowedEffect, DragDropEffects effect)
			: this(data, keyState, x, y, allowedEffect, effect, IntPtr.Zero)
		{
		}

		internal NSEDragEventArgs(NSEDataObject data, int keyState, int x, int y, DragDropEffects allowedEffect, DragDropEffects effect, IntPtr hWnd)
		{
			this.data = data;
			this.keyState = keyState;
			this.x = x;
			this.y = y;
			this.allowedEffect = allowedEffect;
			this.effect = effect;
			this.hWnd = hWnd;
		}

		public NSEDataObject Data
		{
			get { return data; }
		}

		/// <summary>
		/// The MK_* key and mouse button state.
		/// </summary>
		public int KeyState
		{
			get { return keyState; }
		}

		public int X
		{
			get { return x; }
		}

		public int Y
		{
			get { return y; }
		}

		public DragDropEffects AllowedEffect
		{
			get { return allowedEffect; }
		}

		public DragDropEffects Effect
		{
			get { return effect; }
			set { effect = value; }
		}

		public IntPtr HWnd
		{
			get { return hWnd; }
		}
	}
}
