using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using log4net;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// The OLE drop target of a folder or item: each drag step is passed to the item's DragEnter,
	/// DragOver, DragLeave and DragDrop with the dragged data wrapped as an NSEDataObject.
	/// </summary>
	internal class DropTargetImpl : IOleDropTarget
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(DropTargetImpl));

		private readonly NSEItem target;
		private NSEDataObject data;

		internal DropTargetImpl(NSEItem item)
		{
			target = item;
		}

		/// <summary>
		/// The extension's own NSEDataObject is passed through as the same instance, and other OLE
		/// data objects are wrapped. Anything else gives null, which refuses the drag.
		/// </summary>
		private static NSEDataObject Wrap(IntPtr pDataObj)
		{
			if(pDataObj == IntPtr.Zero)
			{
				return null;
			}
			object o = Marshal.GetObjectForIUnknown(pDataObj);
			NSEDataObject own = o as NSEDataObject;
			if(own != null)
			{
				return own;
			}
			IOleDataObject ole = o as IOleDataObject;
			return ole != null ? new NSEDataObject(ole) : null;
		}

		private NSEDragEventArgs Args(int grfKeyState, POINTL pt, int effect)
		{
			return new NSEDragEventArgs(data, grfKeyState, pt.x, pt.y, (DragDropEffects)effect, DragDropEffects.None);
		}

		public int DragEnter(IntPtr pDataObj, int grfKeyState, POINTL pt, ref int pdwEffect)
		{
			try
			{
				data = Wrap(pDataObj);
				if(data == null)
				{
					pdwEffect = 0;
					return Win32.S_OK;
				}
				NSEDragEventArgs e = Args(grfKeyState, pt, pdwEffect);
				target.DragEnter(e);
				// The effect reported back is what the handler left in both Effect and
				// AllowedEffect.
				pdwEffect = (int)(e.Effect & e.AllowedEffect);
			}
			catch(Exception ex)
			{
				// No exception crosses into COM: it is logged, the effect is refused, and S_OK is
				// still returned.
				Log.Warn(ex);
				pdwEffect = 0;
			}
			return Win32.S_OK;
		}

		public int DragOver(int grfKeyState, POINTL pt, ref int pdwEffect)
		{
			try
			{
				// If DragEnter accepted no data, every DragOver refuses.
				if(data == null)
				{
					pdwEffect = 0;
					return Win32.S_OK;
				}
				NSEDragEventArgs e = Args(grfKeyState, pt, pdwEffect);
				target.DragOver(e);
				pdwEffect = (int)(e.Effect & e.AllowedEffect);
			}
			catch(Exception ex)
			{
				Log.Warn(ex);
				pdwEffect = 0;
			}
			return Win32.S_OK;
		}

		public int DragLeave()
		{
			try
			{
				target.DragLeave(EventArgs.Empty);
			}
			catch(Exception ex)
			{
				Log.Warn(ex);
			}
			data = null;
			return Win32.S_OK;
		}

		public int Drop(IntPtr pDataObj, int grfKeyState, POINTL pt, ref int pdwEffect)
		{
			try
			{
				// The data object passed to Drop wins. Without one, the object kept from DragEnter
				// is used.
				data = Wrap(pDataObj) ?? data;
				if(data == null)
				{
					pdwEffect = 0;
					return Win32.S_OK;
				}
				NSEDragEventArgs e = Args(grfKeyState, pt, pdwEffect);
				target.DragDrop(e);
				pdwEffect = (int)(e.Effect & e.AllowedEffect);
			}
			catch(Exception ex)
			{
				Log.Warn(ex);
				pdwEffect = 0;
			}
			finally
			{
				// Cleared on every drop, successful or not, so the next drag does not start with
				// old data.
				data = null;
			}
			return Win32.S_OK;
		}
	}
}
