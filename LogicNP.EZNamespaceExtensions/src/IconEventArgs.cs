using System;
using System.Drawing;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// Filled in by GetIconFileAndIndex: how the item's icon is found. A mode of None lets the
	/// shell use its default icon.
	/// </summary>
	public class GetIconFileAndIndexEventArgs : EventArgs
	{
		private IconExtractFlags flags;
		internal IconExtractMode iconExtractMode = IconExtractMode.None;
		private string iconFile = string.Empty;
		private int iconIndex;

		internal GetIconFileAndIndexEventArgs(IconExtractFlags flags)
		{
			this.flags = flags;
		}

		public IconExtractFlags Flags
		{
			get { return flags; }
		}

		public IconExtractMode IconExtractMode
		{
			get { return iconExtractMode; }
			set { iconExtractMode = value; }
		}

		public string IconFile
		{
			get { return iconFile; }
			set { iconFile = value ?? string.Empty; }
		}

		public int IconIndex
		{
			get { return iconIndex; }
			set { iconIndex = value; }
		}
	}

	/// <summary>
	/// Filled in by GetIcons with icon handles of the requested sizes. The shell takes ownership
	/// of the handles.
	/// </summary>
	public class GetIconsEventArgs : EventArgs
	{
		private int smallIconSize;
		private int largeIconSize;
		private IntPtr hSmallIcon = IntPtr.Zero;
		private IntPtr hLargeIcon = IntPtr.Zero;

		internal GetIconsEventArgs(int smallIconSize, int largeIconSize)
		{
			this.smallIconSize = smallIconSize;
			this.largeIconSize = largeIconSize;
		}

		public int SmallIconSize
		{
			get { return smallIconSize; }
		}

		public int LargeIconSize
		{
			get { return largeIconSize; }
		}

		public IntPtr HSmallIcon
		{
			get { return hSmallIcon; }
			set { hSmallIcon = value; }
		}

		public IntPtr HLargeIcon
		{
			get { return hLargeIcon; }
			set { hLargeIcon = value; }
		}
	}

	/// <summary>
	/// Filled in by GetThumbnail with either a Bitmap or an HBITMAP of about Width by Height.
	/// LocationKey is what the shell caches the thumbnail under; null means no thumbnail.
	/// </summary>
	public class GetThumbnailEventArgs : EventArgs
	{
		private int width;
		private int height;
		private int colorDepth;
		private ThumbnailSettings settings;
		private string locationKey = string.Empty;
		internal Bitmap thumbnail;
		internal IntPtr hBmpthumbnail = IntPtr.Zero;

		internal GetThumbnailEventArgs(int width, int height, int colorDepth, ThumbnailSettings settings)
		{
			this.width = width;
			this.height = height;
			this.colorDepth = colorDepth;
			this.settings = settings;
		}

		public int Width
		{
			get { return width; }
		}

		public int Height
		{
			get { return height; }
		}

		public int ColorDepth
		{
			get { return colorDepth; }
		}

		public ThumbnailSettings Settings
		{
			get { return settings; }
		}

		public string LocationKey
		{
			get { return locationKey; }
			set { locationKey = value; }
		}

		public Bitmap Thumbnail
		{
			get { return thumbnail; }
			set { thumbnail = value; }
		}

		public IntPtr HBmpThumbnail
		{
			get { return hBmpthumbnail; }
			set { hBmpthumbnail = value; }
		}
	}

	/// <summary>
	/// Filled in by GetOverlayIcon. For Custom, IconFile and IconIndex name a registered overlay
	/// icon; the other types are the shell's own overlays.
	/// </summary>
	public class GetOverlayIconEventArgs : EventArgs
	{
		internal OverlayIconType oit = OverlayIconType.None;
		internal string iconFile = string.Empty;
		internal int iconIndex;

		internal GetOverlayIconEventArgs()
		{
		}

		public OverlayIconType OverlayIconType
		{
			get { return oit; }
			set { oit = value; }
		}

		public string IconFile
		{
			get { return iconFile; }
			set { iconFile = value; }
		}

		public int IconIndex
		{
			get { return iconIndex; }
			set { iconIndex = value; }
		}
	}
}
