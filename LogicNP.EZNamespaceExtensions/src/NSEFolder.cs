/*
 * Implements a shell namespace folder that the Windows shell drives through COM: the persistence
 * interfaces store the folder's absolute item-ID list, and the IShellFolder/IShellFolder2 entry
 * points forward to private Impl methods that turn relative item IDs into NSEItem children through
 * ChildFromPIDL and DeserializeChild. Children come from the overridable GetChildren, and names,
 * attributes, columns, UI objects and binding are answered by walking item IDs level by level
 * through nested NSEFolder instances. CreateViewObject builds either the stock shell folder view,
 * with this object as its IShellFolderViewCB callback, or a custom view, and keeps per-view state
 * in viewData, which the toolbar, menu, status-bar and view-mode helpers read later. Command ids
 * are laid out with toolbar buttons first and frame menu items after them. Static
 * Register/Unregister methods instantiate a type to ask for its targets and hand each target to
 * the registrar.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Drawing;
using System.Security;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using System.ComponentModel;

using log4net;
using LogicNP.EZNamespaceExtensions.PropertySystem;

namespace LogicNP.EZNamespaceExtensions
{
	[Guid("7fc15bfb-b668-47e2-807a-2c3e565e2f15")]
	public partial class NSEFolder : NSEItem,
			IPersist,
			IPersistFolder,
			IPersistFolder2,
			IShellFolder,
			IShellFolder2,
			IShellFolderViewCB,
			IRemoteComputer,
			IShellIconOverlay,
			IPersistIDList,
			IDelegateFolder,
			IExplorerPaneVisibility,
			IFolderViewSettings
	{ 
		/// <summary>
		/// Shared logger; each exception caught in this class is logged through it as a warning and
		/// then swallowed, not rethrown, so failures reach the shell only as HRESULTs or null
		/// results.
		/// </summary>
		private static readonly ILog Log = LogManager.GetLogger(typeof(NSEFolder));

		/// <summary>
		/// Fallback column set used by GetColumnsReal when GetColumns returns null; it is built
		/// once in the static constructor and shared by all folders, so the in-place fixups in
		/// GetColumnsReal act on the same objects for every instance.
		/// </summary>
		static private ShellColumn [] defaultColumns;

		/// <summary>
		/// Holds the custom ShellViewImpl objects handed to COM in GetViewObject, keeping a managed
		/// reference to each so it stays reachable while the shell holds only the interface
		/// pointer.
		/// </summary>
		private static ArrayList arrKeepAlive = new ArrayList();

		/// <summary>
		/// Builds the single default Name column; its fmtid and pid are set explicitly here, so the
		/// class-GUID and positional-pid fallbacks in GetColumnsReal do not apply to it.
		/// </summary>
		static NSEFolder()
		{
			ShellColumn n =
				new ShellColumn("Name");
			n.fmtid = new Guid("B725F130-47EF-101A-A5F1-02608C9EEBAC");
			n.pid = 10;
			defaultColumns = new ShellColumn [] { n };
		}

		/// <summary>
		/// Unless you know what you're doing, you shouldn't be using this
		/// ctor. The constructor is accessible only so that NSE can create
		/// instances of NSEFolder.
		/// </summary>
		protected internal NSEFolder()
		{
		}

		/// <summary>
		/// Per-view state (host type, view pointer, cabinet window, toolbar buttons, menu) that
		/// CreateViewData replaces on each IShellView request; it stays null until the first
		/// request, which is why most view helpers test it first.
		/// </summary>
		internal NSEViewData viewData;

		/// <summary>
		/// Called from GetViewObject for every IShellView request, so a second view on the same
		/// instance discards the earlier view's state.
		/// </summary>
		void CreateViewData()
		{
			viewData = new NSEViewData(this);
		}

		/// <summary>
		/// Absolute item-ID list kept as bytes by InitializeImpl; TargetFileOrFolder rebuilds a
		/// pidl from the root folder's copy.
		/// </summary>
		internal byte [] rootLPIFQ;

		/// <summary>
		/// Shared by all the GetClassID entry points; the reported CLSID is the GUID attribute of
		/// the runtime type, so a derived folder reports its own GUID rather than this class's.
		/// </summary>
		internal int GetClassIDImpl(
			out Guid pClassID)
		{
			pClassID = GetType().GUID;
			return Win32.S_OK;
		}

		int IPersist.GetClassID(
			out Guid pClassID)
		{
			return this.GetClassIDImpl(out pClassID);
		}

		int IPersistFolder.GetClassID(
			out Guid pClassID)
		{
			return this.GetClassIDImpl(out pClassID);
		}

		int IPersistFolder2.GetClassID(
			out Guid pClassID)
		{
			return this.GetClassIDImpl(out pClassID);
		}

		/// <summary>
		/// Shared zero-length result used when there are no children, so EnumIdListImpl is never
		/// given null.
		/// </summary>
		static NSEItem[] EmptyItemArray = new NSEItem[0];

		/// <summary>
		/// Stores the incoming pidl as bytes in rootLPIFQ and returns 0 even when the desktop
		/// special case throws, so initialization never reports failure to the shell.
		/// </summary>
		private unsafe int InitializeImpl(
			IntPtr pidl)
		{
			try
			{
				//If the pidl fed to NSE is the desktop pidl, we're
				//just going to try reinterpreting the desktop folder's
				//pidl from our rootLPIFQ. This allows extensions to
				//differentiate between the virtual desktop folder, and
				//the real desktop folder.
				if(*(uint*)(void*)pidl == 0x935137FF /*Desktop folder signature*/)
				{
					// After the four signature bytes the rest of the pidl is treated as a
					// wide-character display name and parsed by the real desktop folder; when
					// parsing returns 0 the parsed pidl replaces the incoming one, otherwise the
					// original is stored.
					IntPtr pDesktopFolder;
					Win32.SHGetDesktopFolder(out pDesktopFolder);
					IShellFolder desktopFolder = Marshal.GetObjectForIUnknown(pDesktopFolder) as IShellFolder;

					// The managed wrapper obtained above holds its own reference, so the raw
					// pointer from SHGetDesktopFolder is released right away.
					Marshal.Release(pDesktopFolder);

					IntPtr pidl_clsid = IntPtr.Zero;
					if(0 == desktopFolder.ParseDisplayName(
						IntPtr.Zero,
						IntPtr.Zero,
						Win32.AdvancePtr(pidl, 4),
						IntPtr.Zero,
						(IntPtr)(void*)&pidl_clsid,
						IntPtr.Zero))
					{
						pidl = pidl_clsid;
					}
				}
			}
			catch(Exception e)
			{
				Log.Warn(e);
			}

			// Reached on every path, including after a logged exception, so rootLPIFQ holds either
			// the parsed desktop pidl or the pidl exactly as given.
			rootLPIFQ = PIDL.ToByteArray(pidl);
			return 0;
		}

		/// <summary>
		/// Public entry used by InitializeWithTarget and other callers outside COM; it drops the
		/// result code, which InitializeImpl returns as 0 in every case.
		/// </summary>
		public void Initialize(
			IntPtr pidlAbsolute)
		{
			this.InitializeImpl(pidlAbsolute);
		}

		int IPersistFolder.Initialize(
			IntPtr pidl)
		{
			return this.InitializeImpl(
				pidl);
		}

		int IPersistFolder2.Initialize(
			IntPtr pidl)
		{
			return this.InitializeImpl(
				pidl);
		}

		/// <summary>
		/// Hands back the folder's absolute pidl from the LPIFQ property; if that throws, pidl
		/// keeps the value passed in and S_FALSE is returned.
		/// </summary>
		internal int GetCurFolderImpl(
			ref IntPtr pidl)
		{
			int hr = Win32.S_OK;

			try
			{
				pidl = LPIFQ;
			}
			catch(Exception e)
			{
				Log.Warn(e);
				hr = Win32.S_FALSE;
			}

			return hr;
		}

		int IPersistFolder2.GetCurFolder(
			ref IntPtr pidl)
		{
			return this.GetCurFolderImpl(
				ref pidl);
		}

		/// <summary>
		/// Setting the ID list re-runs the same initialization as IPersistFolder, desktop-signature
		/// case included.
		/// </summary>
		int IPersistIDList.SetIDList(
			IntPtr ppidl)
		{
			return this.InitializeImpl(
				ppidl);
		}

		int IPersistIDList.GetIDList(
			ref IntPtr ppidl)
		{
			return this.GetCurFolderImpl(
				ref ppidl);
		}

		int IPersistIDList.GetClassID(
			out Guid pClassID)
		{
			return this.GetClassIDImpl(out pClassID);
		}

		/// <summary>
		/// Default lookup enumerates folders, non-folders and hidden children and returns the first
		/// whose display name matches case-insensitively, so "Report" matches a child shown as
		/// "REPORT"; null when none matches or enumeration throws.
		/// </summary>
		public virtual NSEItem GetChildFromDisplayName(
			GetChildFromDisplayNameEventArgs e)
		{
			if(e.AssumeChildExists)
			{
				//Filename operations (i.e. rename operation) need direct bindings so
				//they can delete/create a NSEItem without regard for the existence
				//of the NSEItem. Normally, when the filename displayed is blank, for
				//instance, the shell expects the call to GetChildFromDisplayName to
				//come back with non-zero hr to judge that the provided name should
				//be OK.
				
				return null;
			}

			try
			{
				// Hidden is included so that names of hidden children still resolve to items.
				GetChildrenEventArgs ge =
					new GetChildrenEventArgs(
					ChildrenType.Folders |
					ChildrenType.NonFolders |
					ChildrenType.Hidden,
					e.hWnd);

				foreach(NSEItem child in GetChildren(ge))
				{
					String str = child.GetDisplayName();

					if( 0 == String.Compare(e.displayName, str, true))
					{
						return child;
					}
				}
			}
			catch(Exception ex)
			{
				Log.Warn(ex);
			}

			return null;
		}

		/// <summary>
		/// Resolves a multi-segment path by splitting on backslashes, or on forward slashes when no
		/// backslash is present, then asking each folder in turn for the next segment through the
		/// overridable GetChildFromDisplayName.
		/// </summary>
		public virtual NSEItem GetChildFromDisplayNameEx(
			GetChildFromDisplayNameEventArgs e)
		{
			NSEItem child = null;
			
			String[] items = e.displayName.Split(new Char[]{'\\'});
			if(items == null || items.Length == 1)
			{
				// Example: "a/b" has no backslash, so Split leaves one element equal to the whole
				// name and the string is split again into "a" and "b"; "a\b/c" keeps the backslash
				// split and yields "a" and "b/c".
				if(items[0] == e.displayName)
				{
					items = e.displayName.Split(new Char[]{'/'});
				}
			}

			if(items == null || items.Length == 0)
			{
				return null;
			}

			// The walk starts at this folder, so an empty name, or one made only of separators,
			// skips every segment and returns this folder itself.
			child = this;
			foreach(String item in items)
			{
				// Empty segments from leading, trailing or doubled separators are skipped rather
				// than looked up.
				if(item.Length == 0)
					continue;

				NSEFolder folder = child as NSEFolder;
				// Stops when the previous segment resolved to null or to a non-folder; a
				// non-folder is returned as the result even if segments remain, and a null makes
				// the result null.
				if(folder == null)
				{
					break;
				}
				GetChildFromDisplayNameEventArgs args = 
					new GetChildFromDisplayNameEventArgs(
					e.hWnd,
					item,
					e.assumeChildExists);
				NSEItem grandChild =
					folder.GetChildFromDisplayName(args);
				if(grandChild != null)
				{
					// Sets the parent link on each resolved item, as ChildFromPIDL does for the
					// items it deserializes.
					grandChild.parentFolder = folder;
				}
				child = grandChild;
			}

			return child;
		}

		int IShellFolder.ParseDisplayName(
			IntPtr hwnd,
			IntPtr pbc,
			IntPtr pszwDisplayName,
			IntPtr pchEaten,
			IntPtr ppidl,
			IntPtr attrs)
		{
			return this.ParseDisplayNameImpl(
				hwnd,
				pbc,
				pszwDisplayName,
				pchEaten,
				ppidl,
				attrs);
		}

		int IShellFolder2.ParseDisplayName(
			IntPtr hwnd,
			IntPtr pbc,
			IntPtr pszwDisplayName,
			IntPtr pchEaten,
			IntPtr ppidl,
			IntPtr attrs)
		{
			return this.ParseDisplayNameImpl(
				hwnd,
				pbc,
				pszwDisplayName,
				pchEaten,
				ppidl,
				attrs);
		}

		/// <summary>
		/// Wraps whatever GetChildren returns in an EnumIdListImpl and exposes it as IEnumIDList;
		/// the pointer is written to the caller's slot only when hr is still S_OK.
		/// </summary>
		private int EnumObjectsImpl(
			IntPtr hwnd,
			ChildrenType grfFlags,
			IntPtr ppenumIDList)
		{
			int hr = Win32.S_OK;
			IntPtr pEnum = IntPtr.Zero;

			try
			{
				if(ppenumIDList == IntPtr.Zero)
				{
					hr = Win32.S_FALSE;
				}

				// The shell's enumeration flags pass straight through as ChildrenType, so the
				// override decides which kinds of children to include.
				IEnumerable children = this.GetChildren(
					new GetChildrenEventArgs(grfFlags, hwnd));

				if(children == null)
				{
					children = EmptyItemArray;
				}

				pEnum = Marshal.GetComInterfaceForObject(
					new EnumIdListImpl(this, children),
					typeof(IEnumIDList));
			}
			catch(Exception e)
			{
				Log.Warn(e);
				hr = Win32.E_FAIL;
			}
			finally
			{
				// On failure the caller's output slot is not written; only the local copy of the
				// slot address is cleared.
				if(hr == Win32.S_OK)
				{
					Marshal.WriteIntPtr(ppenumIDList, pEnum);
				}
				else
				{
					ppenumIDList = IntPtr.Zero;
				}
			}

			return hr;
		}

		int IShellFolder.EnumObjects(
			IntPtr hwnd,
			ChildrenType grfFlags,
			IntPtr ppenumIDList)
		{
			return this.EnumObjectsImpl(
				hwnd,
				grfFlags,
				ppenumIDList);
		}

		int IShellFolder2.EnumObjects(
			IntPtr hwnd,
			ChildrenType grfFlags,
			IntPtr ppenumIDList)
		{
			return this.EnumObjectsImpl(
				hwnd,
				grfFlags,
				ppenumIDList);
		}

		/// <summary>
		/// Binds a relative pidl of any depth: each item ID is resolved by the folder produced from
		/// the previous one, starting at this folder.
		/// </summary>
		private unsafe int BindToObjectImpl(
			IntPtr pidl,
			IntPtr pbc,
			ref Guid riid,
			IntPtr * ppv)
		{
			int hr = Win32.S_OK;
			*ppv = IntPtr.Zero;

			try
			{
				if( riid.Equals(Win32.IID_IShellFolder) ||
					riid.Equals(Win32.IID_IShellFolder2))
				{
					// IShellFolder and IShellFolder2 requests need every level to be a folder; one
					// unresolved or non-folder level leaves child null and the request ends in
					// E_FAIL.
					NSEFolder child = this;

					for(IntPtr next = pidl;
						!PIDL.IsTerminator(next);
						next = PIDL.Next(next))
					{
						child = child.ChildFromPIDL(next) as NSEFolder;
						if(child == null)
							break;
					}
					if(child != null)
					{
						Type type = riid.Equals(Win32.IID_IShellFolder)?
							typeof(IShellFolder):
							typeof(IShellFolder2);

						*ppv = Marshal.GetComInterfaceForObject(child, type);
					}					
				}
				else if( riid.Equals(Win32.IID_IPropertyStore))
				{
					// IPropertyStore requests accept a non-folder: the walk stops at the first
					// non-folder, and the last resolved item supplies the property store.
					NSEFolder child = this;
					NSEItem item = null;

					IntPtr next;
					for(next = pidl;
						!PIDL.IsTerminator(next);
						next = PIDL.Next(next))
					{
						item = child.ChildFromPIDL(next);
						child = item as NSEFolder;
						if(child == null)
						{
							break;
						}
					}

					if(item != null)
					{
						Type type = typeof(PropertySystem.IPropertyStore);
						*ppv = Marshal.GetComInterfaceForObject(item, type);
					}
				}
			}
			catch(Exception e)
			{
				Log.Warn(e);
				*ppv = IntPtr.Zero;
			}

			// Covers unsupported interface ids as well as failed walks: anything that left *ppv
			// zero is reported as E_FAIL.
			if(*ppv == IntPtr.Zero)
			{
				hr = Win32.E_FAIL;
			}

			return hr;
		}

		unsafe int IShellFolder.BindToObject(
			IntPtr pidl,
			IntPtr pbc,
			ref Guid riid,
			IntPtr * ppv)
		{
			return this.BindToObjectImpl(
				pidl,
				pbc,
				ref riid,
				ppv);
		}

		unsafe int IShellFolder2.BindToObject(
			IntPtr pidl,
			IntPtr pbc,
			ref Guid riid,
			IntPtr  * ppv)
		{
			return this.BindToObjectImpl(
				pidl,
				pbc,
				ref riid,
				ppv);
		}

		/// <summary>
		/// Storage binding is not supported; the output is cleared and E_NOTIMPL returned for every
		/// request.
		/// </summary>
		private int BindToStorageImpl(
			IntPtr pidl,
			IntPtr pbc,
			ref Guid riid,
			out IntPtr ppv)
		{
			ppv = IntPtr.Zero;
			return Win32.E_NOTIMPL;
		}

		int IShellFolder.BindToStorage(
			IntPtr pidl,
			IntPtr pbc,
			ref Guid riid,
			out IntPtr ppv)
		{
			return this.BindToStorageImpl(
				pidl,
				pbc,
				ref riid,
				out ppv);
		}

		int IShellFolder2.BindToStorage(
			IntPtr pidl,
			IntPtr pbc,
			ref Guid riid,
			out IntPtr ppv)
		{
			return this.BindToStorageImpl(
				pidl,
				pbc,
				ref riid,
				out ppv);
		}

		/// <summary>
		/// Compares two relative pidls level by level using the column in the low word of lParam;
		/// the higher bits of lParam are dropped before the column lookup.
		/// </summary>
		private int CompareIDsImpl(
			int lParam,
			IntPtr pidl1,
			IntPtr pidl2)
		{
			int result = 0;
			try
			{
				IntPtr p1 = pidl1;
				IntPtr p2 = pidl2;
				NSEFolder commonParent = this;

				lParam = (int)Win32.LOWORD((uint)lParam);
				ShellColumn col = ColumnFromIndex(lParam);

				// Each pass resolves the next item ID of both pidls in the current common parent;
				// equal items descend into the first one when it is a folder, and a non-folder
				// ends the loop with result 0.
				while(commonParent != null)
				{
					NSEItem child1 = commonParent.ChildFromPIDL(p1);
					NSEItem child2 = commonParent.ChildFromPIDL(p2);

					// An unresolvable ID sorts before a resolvable one: (null, item) gives -1,
					// (item, null) gives 1, and two nulls, such as both pidls ending at the same
					// depth, give 0.
					if(child1 == null && child2 == null)
					{
						result = 0;
						break;
					}
					else if(child1 == null)
					{
						result = -1;
						break;
					}
					else if(child2 == null)
					{
						result = 1;
						break;
					}
					int r = child1.CompareTo(child2, col);
					if(r != 0)
					{
						result = r;
						break;
					}

					commonParent = child1 as NSEFolder;
					p1 = PIDL.Next(p1);
					p2 = PIDL.Next(p2);
				}
			}
			catch(Exception e)
			{
				Log.Warn(e);
				result = 0;
			}
			
			// The signed result goes into the low 16 bits of a success HRESULT: -1 becomes 0xFFFF,
			// which the shell reads back as a negative short, and 1 stays 1.
			return unchecked((ushort)result);
		}

		int IShellFolder.CompareIDs(
			int lParam,
			IntPtr pidl1,
			IntPtr pidl2)
		{
			return this.CompareIDsImpl(
				lParam,
				pidl1,
				pidl2);
		}

		int IShellFolder2.CompareIDs(
			int lParam,
			IntPtr pidl1,
			IntPtr pidl2)
		{
			return this.CompareIDsImpl(
				lParam,
				pidl1,
				pidl2);
		}

		/// <summary>
		/// Returns a raw interface pointer for the requested view-level object, or zero when the
		/// interface is not handled or the folder opts out; CreateViewObjectImpl turns zero into
		/// E_FAIL.
		/// </summary>
		public virtual IntPtr GetViewObject(
			IntPtr hwndOwner,
			ref Guid riid)
		{
			IntPtr ppv = IntPtr.Zero;

			if(Win32.IID_IShellView.Equals(riid))
			{  
				// Fresh view state is created before any view exists, so the host type and owner
				// window are recorded for whichever view is built below.
				CreateViewData();
				viewData.InitHostType(hwndOwner);

				NSEShellView nseShellView = GetCustomView();
				// With no custom view, the stock shell folder view is created with this object as
				// both folder and callback, so its notifications arrive in MessageSFVCB.
				if(nseShellView == null)
				{
					SFV_CREATE create = new SFV_CREATE(this, this);
					Win32.SHCreateShellFolderView(
						ref create,
						out ppv);
					viewData.pISV = ppv;
				}
				else
				{
					viewData.customShellViewImpl =
						new ShellViewImpl(this, nseShellView);
					ppv = Marshal.GetComInterfaceForObject(
						viewData.customShellViewImpl,
						typeof(IShellView));
					// The keep-alive list holds the managed implementation so it stays reachable
					// while the shell holds its COM pointer.
					arrKeepAlive.Add(viewData.customShellViewImpl);
				}
				viewData.hwndCabinet = hwndOwner;
			}
			else if(
				Win32.IID_ICategoryProvider.Equals(riid))
			{
				CategoryProvider category = new CategoryProvider(this);

				ppv = Marshal.GetComInterfaceForObject(
					category,
					typeof(ICategoryProvider));
			}
			else if(Win32.IID_IDropTarget.Equals(riid))
			{
				// Only offered when GetAttributes reports DropTarget; the base GetAttributes
				// returns just Folder, so without an override no drop target is created.
				if(0!=(this.GetAttributes(NSEItemAttributes.DropTarget)
					& NSEItemAttributes.DropTarget))
				{
					DropTargetImpl dropTarget = new DropTargetImpl(this);

					ppv = Marshal.GetComInterfaceForObject(
						dropTarget,
						typeof(IOleDropTarget));
				}
			}
			else if(Win32.IID_IContextMenu.Equals(riid))
			{
				// A null children array requests the background context menu of the folder itself.
				ppv = GetContextMenuObjectPointer(null);
			}
			else if(Win32.IID_ITransferDestination.Equals(riid))
			{
				ppv = Marshal.GetComInterfaceForObject(
					new TransferDestinationImpl(),
					typeof(ITransferDestination));
			}
			else if(Win32.IID_IExplorerCommandProvider.Equals(riid))
			{
				// A null command array means no provider; the base GetToolbarCommands returns an
				// empty array, which still yields a provider.
				ExplorerCommand [] cmds = GetToolbarCommands();
				if(cmds != null)
				{
					ppv = Marshal.GetComInterfaceForObject(
						new ExplorerCommandProviderImpl(cmds, this),
						typeof(IExplorerCommandProvider));
				}
			}

			return ppv;
		}

		/// <summary>
		/// After the null check, the caller's slot is written in every case, zero included, and a
		/// zero pointer is reported as E_FAIL even when no exception occurred.
		/// </summary>
		private int CreateViewObjectImpl(
			IntPtr hwndOwner,
			ref Guid riid,
			IntPtr p)
		{
			if(p == IntPtr.Zero)
			{
				return Win32.E_FAIL;
			}

			int hr = Win32.S_OK;
			IntPtr ppv = IntPtr.Zero;

			try
			{
				ppv = GetViewObject(
					hwndOwner,
					ref riid);
			}
			catch(Exception e)
			{
				Log.Warn(e);
				hr = Win32.E_FAIL;
				ppv = IntPtr.Zero;
			}
			finally
			{
				Marshal.WriteIntPtr(p, ppv);
				if(ppv == IntPtr.Zero)
				{
					hr = Win32.E_FAIL;
				}
			}

			return hr;
		}

		int IShellFolder.CreateViewObject(
			IntPtr hwndOwner,
			ref Guid riid,
			IntPtr ppv)
		{
			return this.CreateViewObjectImpl(
				hwndOwner,
				ref riid,
				ppv);
		}

		int IShellFolder2.CreateViewObject(
			IntPtr hwndOwner,
			ref Guid riid,
			IntPtr ppv)
		{
			return this.CreateViewObjectImpl(
				hwndOwner,
				ref riid,
				ppv);
		}

		unsafe int IShellFolder.GetAttributesOf(
			uint cidl,
			IntPtr pidl,
			int* rgfInOut)
		{
			return this.GetAttributesOfImpl(
				cidl,
				pidl,
				rgfInOut);
		}

		unsafe int IShellFolder2.GetAttributesOf(
			uint cidl,
			IntPtr pidl,
			int* rgfInOut)
		{
			return this.GetAttributesOfImpl(
				cidl,
				pidl,
				rgfInOut);
		}

		/// <summary>
		/// Three cases: no items asks for the folder's own attributes, SFGAO_VALIDATE asks whether
		/// the items still resolve, and otherwise the requested flags are intersected across the
		/// items.
		/// </summary>
		private unsafe int GetAttributesOfImpl(
			uint cidl,
			IntPtr pidl,
			int * rgfInOut)
		{
			int hr = 0;

			try
			{
				// With no items the folder's own GetAttributes result is masked by the request;
				// with the base override, which returns only Folder, a request for
				// Folder|CanRename yields just Folder.
				if(cidl == 0 || pidl == IntPtr.Zero)
				{
					*rgfInOut = *rgfInOut &
						((int)GetAttributes((NSEItemAttributes)(*rgfInOut)));
					return hr;
				}

				IntPtr* pidls = (IntPtr * )(void*)pidl;

				if((*rgfInOut & 0x1000000/*SFGAO_VALIDATE*/) == 0x1000000)
				{
					// Validation only checks that each item resolves and reports IsValid; the
					// attribute mask is left as passed in.
					for(int i=0; i<cidl && *rgfInOut != 0; i++)
					{
						NSEItem item = this.ChildFromPIDL(pidls[i]);
						if(item == null)
						{
							hr = Win32.E_FAIL;
						}

						if(!item.IsValid())
						{
							hr = Win32.E_FAIL;
						}
					}
				}
				else
				{
					// Starts from the requested flags and narrows them per item: for a request of
					// CanRename|CanDelete where one item allows both and another only CanDelete,
					// the result is CanDelete. Items that fail to resolve do not narrow the
					// result.
					NSEItemAttributes retval =
						(NSEItemAttributes)(*rgfInOut);

					for(int i=0; i<cidl && *rgfInOut != 0; i++)
					{
						NSEItem item = this.ChildFromPIDL(pidls[i]);
						if(item != null)
						{
							retval &= item.GetAttributes(
								(NSEItemAttributes)(*rgfInOut));
						}
					}

					//SFGAO_FILESYSTEM on XP is a very odd bird, since it consults
					//the raw LPIFQ pidl chain to see if the attribute should be set.
					//This mainly affects the Address toolbar: for non-file system
					//folders, whether SFGAO_FILESYSTEM is set determines whether the
					//address toolbar shows the folder name in its edit box, or the path.
					//Setting this attribute on XP causes the shell to walk a file
					//system directory just to see if it should update the address
					//toolbar, which can be really slow, so it is cleared inside explorer.
					if((retval & NSEItemAttributes.FileSystem) != 0 &&
						Win32.IsExactlyXP &&
						Win32.IsCurrentProcessExplorerEXE)
					{
						retval &= ~NSEItemAttributes.FileSystem;
					}

					*rgfInOut = (int)retval;
				}
			}
			catch(Exception e)
			{
				Log.Warn(e);
				hr = Win32.E_FAIL;
			}

			return hr;
		}

		unsafe int IShellFolder.GetUIObjectOf(
			IntPtr hwndOwner,
			uint cidl,
			IntPtr apidl,
			ref Guid riid,
			IntPtr rgfReserved,
			IntPtr * ppv)
		{
			return this.GetUIObjectOfImpl(
				hwndOwner,
				cidl,
				apidl,
				ref riid,
				rgfReserved,
				ppv);
		}

		unsafe int IShellFolder2.GetUIObjectOf(
			IntPtr hwndOwner,
			uint cidl,
			IntPtr apidl,
			ref Guid riid,
			IntPtr rgfReserved,
			IntPtr * ppv)
		{
			return this.GetUIObjectOfImpl(
				hwndOwner,
				cidl,
				apidl,
				ref riid,
				rgfReserved,
				ppv);
		}

		/// <summary>
		/// Makes sure OLE is initialized on the calling thread, since drag-and-drop and clipboard
		/// objects may be built below, then delegates to the overridable GetUIObjectOfChildren and
		/// maps a zero pointer to E_FAIL.
		/// </summary>
		private unsafe int GetUIObjectOfImpl(
			IntPtr hwndOwner,
			uint cidl,
			IntPtr pidl,
			ref Guid riid,
			IntPtr rgfReserved,
			IntPtr * ppv)
		{
			Application.OleRequired();

			int hr = Win32.S_OK;
			*ppv = IntPtr.Zero;

			try
			{
				*ppv = GetUIObjectOfChildren(
					hwndOwner,
					unchecked((int)cidl),
					pidl,
					ref riid);
			}
			catch(Exception e)
			{
				Log.Warn(e);
				hr = Win32.E_FAIL;
				*ppv = IntPtr.Zero;
			}
			finally
			{
				if(*ppv == IntPtr.Zero)
				{
					hr = Win32.E_FAIL;
				}
			}
			
			return hr;
		}

		/// <summary>
		/// Creates the UI helper the shell requests for a set of children: icon extractors, info
		/// tips and associations only for exactly one item, drop targets and image extractors from
		/// the first item, and data objects and context menus for the whole selection.
		/// </summary>
		public virtual unsafe IntPtr GetUIObjectOfChildren(
			IntPtr hWndOwner,
			int cidl,
			IntPtr pidl,
			ref Guid riid)
		{
			IntPtr ppv = IntPtr.Zero;

			// pidl points to an array of cidl item-ID pointers; *pidls is the first of them.
			IntPtr * pidls = (IntPtr * )(void*)pidl;

			if(riid.Equals(Win32.IID_IExtractIconA))
			{
				if(cidl == 1)
				{
					NSEItem child = this.ChildFromPIDL(*pidls);
					if(child != null)
					{
						ppv = Marshal.GetComInterfaceForObject(
							child,
							typeof(IExtractIconA));
					}
				}
			}
			else if(riid.Equals(Win32.IID_IExtractIconW))
			{
				if(cidl == 1)
				{
					NSEItem child = this.ChildFromPIDL(*pidls);
					if(child != null)
					{
						ppv = Marshal.GetComInterfaceForObject(
							child,
							typeof(IExtractIconW));
					}
				}
			}
			else if(riid.Equals(Win32.IID_IDropTarget))
			{
				NSEItem child = this.ChildFromPIDL(*pidls);
				if(	child != null
					&&
					0!=(child.GetAttributes(NSEItemAttributes.DropTarget)
						& NSEItemAttributes.DropTarget))
				{
					DropTargetImpl dropTarget = new DropTargetImpl(child);

					ppv = Marshal.GetComInterfaceForObject(
						dropTarget,
						typeof(IOleDropTarget));
				}
			}
			else if(riid.Equals(Win32.IID_IExtractImage))
			{
				NSEItem child = this.ChildFromPIDL(*pidls);
				if(child != null)
				{
					ppv = Marshal.GetComInterfaceForObject(
						child,
						typeof(IExtractImage));
				}
			}
			else if(riid.Equals(Win32.IID_IQueryInfo))
			{
				if(cidl == 1)
				{
					NSEItem child = this.ChildFromPIDL(*pidls);
					if(child != null)
					{
						ppv = Marshal.GetComInterfaceForObject(
							child,
							typeof(IQueryInfo));
					}
				}
			}
			else if(riid.Equals(Win32.IID_IDataObject))
			{
				// All selected children are resolved and handed to GetDataObject to fill; they are
				// then stored again as a Shell IDList Array before the requested interface is
				// queried from the result.
				NSEItem [] children =
					ChildrenFromPIDL(cidl, pidl);

				GetDataObjectEventArgs e =
					new GetDataObjectEventArgs(this, children);

				this.GetDataObject(e);
				if(e.dataObject != null)
				{
					SaveChildrenAsShellIDList(e.dataObject, e.Children);

					// The IUnknown from GetIUnknownForObject is released after QueryInterface,
					// which has taken its own reference for ppv.
					IntPtr pTemp = Marshal.GetIUnknownForObject(
						e.dataObject);
					Marshal.QueryInterface(
						pTemp,
						ref riid,
						out ppv);
					Marshal.Release(pTemp);
				}
			}
			else if(riid.Equals(Win32.IID_IContextMenu))
			{
				NSEItem [] children =
					ChildrenFromPIDL(cidl, pidl);

				ppv = GetContextMenuObjectPointer(children);
			}
			else if(riid.Equals(Win32.IID_IQueryAssociations))
			{
				if(cidl == 1)
				{
					NSEItem child = this.ChildFromPIDL(*pidls);
					if(child != null)
					{
						ppv = Marshal.GetComInterfaceForObject(
							new QueryAssociationsImpl(child, this),
							typeof(IQueryAssociations));
					}
				}
			}

			return ppv;
		}

		/// <summary>
		/// Builds the context menu for the given children, or for the folder background when
		/// children is null; derived classes can replace the menu implementation here.
		/// </summary>
		protected virtual IntPtr GetContextMenuObjectPointer(NSEItem [] children)
		{
			return Marshal.GetComInterfaceForObject(
				new ContextMenuImpl(
					this,
					children),
				typeof(IContextMenu));
		}

		unsafe int IShellFolder.GetDisplayNameOf(
			IntPtr pidl,
			int uFlags,
			IntPtr pName)
		{
			return this.GetDisplayNameOfImpl(
				pidl,
				uFlags,
				pName);
		}

		unsafe int IShellFolder2.GetDisplayNameOf(
			IntPtr pidl,
			int uFlags,
			IntPtr pName)
		{
			return this.GetDisplayNameOfImpl(
				pidl,
				uFlags,
				pName);
		}

		/// <summary>
		/// Produces a STRRET for the folder itself when pidl is null or empty, or for the child it
		/// names; the finally block writes the string even on failure, when it is empty.
		/// </summary>
		private unsafe int GetDisplayNameOfImpl(
			IntPtr pidl,
			int uFlags,
			IntPtr pName)
		{
			int hr = Win32.S_OK;
			String name = String.Empty;
			DisplayNameFlags flags = (DisplayNameFlags)uFlags;

			//Note conceptually, that we could pass pidl as null,
			//in which case we'd just call GetDisplayName or GetDisplayNameEx.
			//However, some C# runtime marshalling interop bug -- which I don't
			//have any luck tracking down -- seems to cause the actual P/Invoke
			//machinery to not pass the NULL pointer to us, but symbolically,
			//a pointer to some garbage. As far as I can tell, this behavior
			//is specific to .NET 2.0, while 1.1 behaves correctly.
			//For now just passing Zero pidl seems to work consistently
			//in both .NET 1.1 and 2.0.

			try
			{
				if(pidl == IntPtr.Zero ||
					PIDL.IsTerminator(pidl))
				{
					name = GetDisplayNameEx(flags);
				}
				else
				{
					NSEItem item = null;

					//We need to account for this semantic:
					//If FOR_PARSING is specified, but NOT INFOLDER, then the
					//relative pidl is always single-item relative. However, in this
					//case, we aren't just supposed to find the child, we should
					//find the name of the child to parse relative to this parent.
					//In this case, we should find the child, since this call is
					//being used to parse pieces of a display name.
					if( (flags & DisplayNameFlags.ForParsing) != 0 &&
						(flags & DisplayNameFlags.InFolder) == 0)
					{
						NSEFolder parent = this;

						// Descends while each ID resolves to a folder; a non-folder or unresolved
						// ID stops the walk, and item then holds that last result, which is null
						// when unresolved.
						while(!PIDL.IsTerminator(pidl))
						{
							item = parent.ChildFromPIDL(pidl);
							if(item == null || !(item is NSEFolder))
								break;
							parent = item as NSEFolder;
							pidl = PIDL.Next(pidl);
						}

						
					}
					else
					{
						// Every other flag combination uses only the first item ID of pidl.
						item = ChildFromPIDL(pidl);
					}

					if(item != null)
					{
						name = item.GetDisplayNameEx(flags);
					}
				}
			}
			catch(Exception e)
			{
				Log.Warn(e);
				hr = Win32.E_FAIL;
			}
			finally
			{
				*(STRRET *)(void*)pName = STRRET.Create(name);
			}

			return hr;
		}

		int IShellFolder.SetNameOf(
			IntPtr hwnd,
			IntPtr pidl,
			string pszName,
			int uFlags,
			IntPtr ppidlOut)
		{
			return this.SetNameOfImpl(
				hwnd,
				pidl,
				pszName,
				uFlags,
				ppidlOut);
		}

		int IShellFolder2.SetNameOf(
			IntPtr hwnd,
			IntPtr pidl,
			string pszName,
			int uFlags,
			IntPtr ppidlOut)
		{
			return this.SetNameOfImpl(
				hwnd,
				pidl,
				pszName,
				uFlags,
				ppidlOut);
		}

		/// <summary>
		/// Renames one child through its OnChangeName override and, on success, tells the shell and
		/// the hosting view about the old and new absolute pidls.
		/// </summary>
		private int SetNameOfImpl(
			IntPtr hwnd,
			IntPtr pidl,
			String pszName,
			int uFlags,
			IntPtr ppidlOut)
		{
			int hr = Win32.S_OK;
			IntPtr retpidl = IntPtr.Zero;
			IntPtr oldFQPidl = IntPtr.Zero;
			IntPtr newFQPidl = IntPtr.Zero;

			try
			{
				//Note that the relpidl of IShellFolder is apparently
				//relative to this Folder, and not our root folder
				//as I first suspected.

				NSEItem item = ChildFromPIDL(pidl);

				if(item != null)
				{
					// Get old PIDL...
					oldFQPidl = item.LPIFQ;

					ChangeNameEventArgs e =
						new ChangeNameEventArgs(
						hwnd,
						pszName);

					// When OnChangeName returns false nothing is notified and the caller receives
					// a zero output pidl.
					if(item.OnChangeName(e))
					{
						if(ppidlOut != IntPtr.Zero)
						{
							// The returned relative pidl is serialized after the rename, so it
							// reflects the new name.
							retpidl = item.SerializeInt();
						}

						// Get new PIDL...
						newFQPidl = item.LPIFQ;

						//Fire the change notify...
						Win32.SHChangeNotify(
							item is NSEFolder?
								ShellChangeEvents.RenameFolder:
								ShellChangeEvents.RenameItem,
							ShellChangeFlags.Flush,
							oldFQPidl,
							newFQPidl);

						//Attempt to notify the hosting navigation
						//object explicitly that pidl was updated.
						UpdateObject(oldFQPidl, newFQPidl);
					}
				}
			}
			catch(Exception e)
			{
				Log.Warn(e);
				hr = Win32.E_FAIL;
			}
			finally
			{
				// Both absolute pidls are freed here whatever happened; UpdateObject copies the
				// last item IDs it needs before this runs.
				if(oldFQPidl != IntPtr.Zero)
				{
					PIDL.Free(oldFQPidl);
				}
				if(newFQPidl != IntPtr.Zero)
				{
					PIDL.Free(newFQPidl);
				}

				if(ppidlOut != IntPtr.Zero)
				{
					Marshal.WriteIntPtr(ppidlOut, retpidl);
				}
			}

			return hr;
		}

		int IShellFolder2.GetDefaultSearchGUID(
			ref Guid pqguid)
		{
			return Win32.E_NOTIMPL;
		}

		int IShellFolder2.EnumSearches(
			IntPtr ppenum)
		{
			return Win32.E_NOTIMPL;
		}

		unsafe int IShellFolder2.GetDefaultColumn(
			uint dwRes,
			uint* pSort,
			uint* pDisplay)
		{
			return this.GetDefaultColumnImpl(
				dwRes,
				pSort,
				pDisplay);
		}

		/// <summary>
		/// Both indexes come from overridable methods that default to 0; an exception may leave the
		/// outputs unwritten and returns S_FALSE.
		/// </summary>
		private unsafe int GetDefaultColumnImpl(
			uint dwRes,
			uint * pSort,
			uint * pDisplay)
		{
			int hr = 0;
			try
			{
				*pSort = (uint)GetDefaultSortColumnIndex();
				*pDisplay = (uint)GetDefaultDisplayColumnIndex();
			}
			catch(Exception e)
			{
				Log.Warn(e);
				hr = Win32.S_FALSE;
			}

			return hr;
		}

		unsafe int IShellFolder2.GetDefaultColumnState(
			uint iColumn,
			int * pcsFlags)
		{
			return this.GetDefaultColumnStateImpl(
				iColumn,
				pcsFlags);
		}

		/// <summary>
		/// Reports OnByDefault only for a known column marked DefaultVisible; unknown positions get
		/// no flags, and the flags are written even when the lookup throws.
		/// </summary>
		private unsafe int GetDefaultColumnStateImpl(
			uint iColumn,
			int * pcsFlags)
		{
			int hr = 0;
			ColumnStates f = ColumnStates.None;

			try
			{
				ShellColumn col = ColumnFromIndex((int)iColumn);
				if(col != null && col.DefaultVisible)
				{
					f |= ColumnStates.OnByDefault;
				}
			}
			catch(Exception e)
			{
				Log.Warn(e);
				hr = Win32.S_FALSE;
			}
			finally
			{
				*pcsFlags = (int)f;
			}

			return hr;
		}

		int IShellFolder2.GetDetailsEx(
			IntPtr pidl,
			IntPtr pscidp,
			IntPtr pvp)
		{
			return this.GetDetailsExImpl(
				pidl,
				pscidp,
				pvp);
		}

		/// <summary>
		/// Linear search of the resolved columns for the one whose pid and fmtid both match; null
		/// when none does.
		/// </summary>
		internal ShellColumn ColumnFromColumnId(
			ref ColumnId cid)
		{
			ShellColumn [] cols = GetColumnsReal();
			
			foreach(ShellColumn c in cols)
			{
				if(c.pid == cid.pid &&
					c.fmtid == cid.guid)
				{
					return c;
				}
			}

			return null;
		}

		int IShellFolder2.GetDetailsOf(
			IntPtr pidl,
			uint iColumn,
			IntPtr psdp)
		{
			return this.GetDetailsOfImpl(
				pidl,
				iColumn,
				psdp);
		}
		/// <summary>
		/// With a null pidl the column header text is returned; otherwise the child's value for
		/// that column is fetched as a variant and converted to text.
		/// </summary>
		private unsafe int GetDetailsOfImpl(
			IntPtr pidl, 
			uint iColumn,
			IntPtr psdp)
		{  
			int hr = Win32.S_OK;
			String psz = String.Empty;
			SHELLDETAILS * pSD = (SHELLDETAILS * )(void*)psdp;

			try
			{
				ShellColumn col = ColumnFromIndex((int)iColumn);
				// An unknown column returns E_FAIL, yet the finally block still writes an empty
				// string into the structure.
				if(col == null)
				{
					return Win32.E_FAIL;
				}

				pSD->cxChar = col.Width;
				pSD->fmt = col.Format;

				if(pidl == IntPtr.Zero)
				{
					psz = col.Name;
				}
				else
				{
					NSEItem child = this.ChildFromPIDL(pidl);
					if(child == null)
					{
						return Win32.E_FAIL;
					}

					// Use property system to get value...
					VARIANT var = new VARIANT();
					// Requests a string-typed variant; when GetColumnValueEx returns false the
					// cell text stays empty.
					var.vt = PropertyType.VT_BSTR;
					if(child.GetColumnValueEx(ref var, col))
						psz = Helper.VariantToString(ref var);
				}
			}
			catch(Exception e)
			{
				Log.Warn(e);
				hr = Win32.E_FAIL;
			}
			finally
			{
				pSD->str = STRRET.Create(psz);
			}

			return hr;
		}

		int IShellFolder2.MapColumnToSCID(
			uint iColumn,
			IntPtr pscidp)
		{
			return this.MapColumnToSCIDImpl(
				iColumn,
				pscidp);
		}

		/// <summary>
		/// Maps a column position straight to its property key; positions outside the resolved
		/// column array fail with E_FAIL.
		/// </summary>
		private unsafe int MapColumnToSCIDImpl(
			uint iColumn,
			IntPtr pscidp)		
		{
			int hr = Win32.S_OK;
			ColumnId * pCid = (ColumnId * )(void*)pscidp;

			try
			{
				ShellColumn [] cols = GetColumnsReal();
				if(cols == null)
				{
					return Win32.E_FAIL;
				}
				if(iColumn < 0 || iColumn >= cols.Length)
				{
					return Win32.E_FAIL;
				}
				ShellColumn col = cols[iColumn];
				pCid->guid = col.FormatIdentifier;
				pCid->pid = (uint)col.PropertyIdentifier;
			}
			catch(Exception e)
			{
				Log.Warn(e);
				hr = Win32.E_FAIL;
			}

			return hr;
		}

		/// <summary>
		/// Callback for the stock shell folder view created in GetViewObject; messages not listed
		/// return E_NOTIMPL, and an exception from any handler is logged and also reported as
		/// E_NOTIMPL.
		/// </summary>
		unsafe int IShellFolderViewCB.MessageSFVCB(
			ShellFolderViewMessage uMsg,
			IntPtr wParam,
			IntPtr lParam)
		{
			try
			{
				switch(uMsg)
				{
				case ShellFolderViewMessage.GetNotify:
				{
					// The folder's absolute pidl is written as the target for change
					// notifications, with the event mask written to lParam below.
					Marshal.WriteIntPtr(wParam, LPIFQ);

					//Begin handling changes that occur within our folder.
					//
					//Notice that if lEvent is set explicitly
					//to the dwMask value, that apparently Windows
					//believes that we're interested in having it
					//dispatch every single FsNotify.
					Marshal.WriteInt32(lParam, 0x2301F);
				}
				break;
				case ShellFolderViewMessage.ViewRelease:
					// Clears the stored view pointer so SetViewStyle, SetEmptyText, DoRename and
					// GetShellView stop using the released view.
					this.viewData.pISV = IntPtr.Zero;
					break;

				case ShellFolderViewMessage.GetButtonInfo:
					TBINFO * info = (TBINFO *)(void*)lParam;
					// Tells the view how many toolbar buttons to expect; the buttons themselves
					// are supplied on GetButtons.
					info->cbuttons = (uint)GetToolbarButtonCount();
					info->uFlags = 0;
					break;

				case ShellFolderViewMessage.GetButtons:
				{
					OnSFVMGetButtons(lParam, wParam);
				}
				break;

				case ShellFolderViewMessage.DidDragDrop:
				{
					// Only NSEDataObject drops are tracked: the final drop effect is stored and,
					// when no operation is still running, the object's timer handler is run at
					// once.
					NSEDataObject d = Marshal.GetObjectForIUnknown(lParam) as NSEDataObject;
					if(d == null)
						break;
					d.dropEffect = (uint)(int)wParam;
					if(d.inOperation != 0)
						break;
					d.OnTimedEvent(d.timer, null);

				}
				break;
				case ShellFolderViewMessage.MergeMenu:
				{
					// We need to ensure the value of the first command
					// id obtained from QueryContextMenu is retained, so that
					// no further level of indirection is needed when
					// generating context menu command ids.
					//
					QCMINFO * qcm = (QCMINFO * )(void*)lParam;
					this.OnSFVMMergeMenu(qcm);
				}
				break;

				case ShellFolderViewMessage.InvokeCommand:
					// wParam is the command id relative to the first id handed out in MergeMenu.
					OnSFVMInvokeCommand((int)wParam);
					break;

				case ShellFolderViewMessage.MeasureItem:
					OnSFVMMeasureItem(lParam, wParam);
					break;

				case ShellFolderViewMessage.DrawItem:
					OnSFVMDrawItem(lParam, wParam);
					break;

				case ShellFolderViewMessage.InitMenuPopup:
					OnSFVMInitMenuPopup(lParam, wParam);
					break;

				case ShellFolderViewMessage.GetHelpText:
				{
					// wParam packs the command id in its low word and the buffer size in
					// characters in its high word.
					OnSFVMGetHelpText(
						Win32.LOWORD(wParam),
						lParam,
						Win32.HIWORD(wParam));
				}
				break;

				case ShellFolderViewMessage.WindowClosing:
					// View state is torn down before the derived class is told the view is gone.
					viewData.OnViewDestroyed();
					this.OnViewDestroyed();
					break;

				case ShellFolderViewMessage.WindowCreated:
					viewData.OnViewCreated(wParam);
					// When toolbar buttons exist, OnViewInitialized is not called here; OnElapsed
					// calls it after SetToolbarButtonCmdIds has run.
					if(GetToolbarButtonCount() > 0)
					{
						break;
					}
					OnViewInitialized();
					break;

				case ShellFolderViewMessage.UpdateStatusBar:
					bool resultUpdateStatusBar = OnUpdateStatusBar();
					return resultUpdateStatusBar?0:Win32.E_FAIL;

				case ShellFolderViewMessage.SelectionChanged:
					OnSelectionChanged();
					break;

				case ShellFolderViewMessage.GetWebViewTheme:
					bool resultWebViewTheme = OnGetWebViewTheme(lParam);
					return resultWebViewTheme?0:Win32.E_NOTIMPL;

				case ShellFolderViewMessage.DefViewMode:
					ViewStyle defViewMode = GetDefaultViewStyle();
					// A style value of 0 is reported as E_NOTIMPL and lParam is left unwritten.
					if(defViewMode == 0)
					{
						return Win32.E_NOTIMPL;
					}
					*(int *)(void*)lParam = (int)defViewMode;
					break;

				case ShellFolderViewMessage.BackgroundEnum:
					// S_OK requests background enumeration; the base ShouldDoBackgroundEnumeration
					// returns false, giving E_NOTIMPL.
					if(ShouldDoBackgroundEnumeration())
					{
						return Win32.S_OK;
					}
					else
					{
						return Win32.E_NOTIMPL;
					}

				case ShellFolderViewMessage.BackgroundEnumDone:
					OnBackgroundEnumerationDone();
					break;

				case ShellFolderViewMessage.GetZone:
					*(int *)(void*)lParam = 2; // URLZONE_TRUSTED
					return Win32.S_OK;

				case ShellFolderViewMessage.FsNotify:
				// These two messages are acknowledged with S_OK without further handling.
				case ShellFolderViewMessage.SetIsfv:
					break;

				default:
					return Win32.E_NOTIMPL;
				}
			}
			catch(Exception e)
			{
				Log.Warn(e);
				return Win32.E_NOTIMPL;
			}

			return Win32.S_OK;
		}

		/// <summary>
		/// Asks the recorded cabinet window for its selected item count; returns -1 when no view
		/// has recorded a cabinet window.
		/// </summary>
		public unsafe int GetSelectedItemCount()
		{
			IntPtr hwndCabinet = this.GetCabinetWindow();
			if(hwndCabinet == IntPtr.Zero)
			{
				return -1;
			}

			//Now, it's still possible that this is wrong, since
			//whenever there is a namespace switch, it takes a 
			//while for the cached hwnd in these items to clear.

			return unchecked((int)Win32.SHShellFolderView_Message(
				hwndCabinet,
				Win32.SFVM_GETSELECTEDCOUNT,
				(IntPtr **)(void*)IntPtr.Zero));
		}

		/// <summary>
		/// Tells the view to replace an item's old pidl with its new one after a rename, using the
		/// last item ID of each absolute pidl.
		/// </summary>
		private unsafe void UpdateObject(
			IntPtr oldPidl, 
			IntPtr newPidl)
		{  
			IntPtr hwndCabinet = GetCabinetWindow();
			if(hwndCabinet == IntPtr.Zero)
				return;

			//SFVM_UPDATEOBJECT expects us not to provide
			//the fully qualified list of PIDLs.
			oldPidl = PIDL.Last(oldPidl);
			newPidl = PIDL.Last(newPidl);

			// Copies give the message its own allocations, separate from the absolute pidls that
			// SetNameOfImpl frees afterward.
			oldPidl = PIDL.Copy(oldPidl);
			newPidl = PIDL.Copy(newPidl);

			//Note the form of rgpidls is apparently:
			//typedef PIDLIST_RELATIVE rgpidls[2];
			//where rgpidls[0] is the old pidl
			//and rgpidls[1] is the new pidl
			IntPtr rgpidls = 
				Marshal.AllocCoTaskMem(IntPtr.Size * 2);

			//Write the two PIDLs in without any sort of
			//outer count.
			Marshal.WriteIntPtr(
				rgpidls,
				oldPidl);
			Marshal.WriteIntPtr(
				Win32.AdvancePtr(rgpidls, IntPtr.Size),
				newPidl);

			IntPtr r = Win32.SHShellFolderView_Message(
				hwndCabinet,
				Win32.SFVM_UPDATEOBJECT,
				(IntPtr ** )(void*)rgpidls);

			// The copy of the old item ID is freed unconditionally after the message.
			PIDL.Free(Marshal.ReadIntPtr(rgpidls));

			//We free the new one if it failed
			//(meaning if we own the new item)
			if(r == (IntPtr)(-1))
			{
				PIDL.Free(newPidl);
			}

			Marshal.FreeCoTaskMem(rgpidls);
		}

		public virtual bool OnUpdateStatusBar()
		{
			return false;
		}

		/// <summary>
		/// Does nothing when no shell browser can be found, for example before any view has
		/// recorded its cabinet window.
		/// </summary>
		public void SetStatusBarText(
			string text)
		{
			IShellBrowser shellBrowser = GetShellBrowser();
			if(shellBrowser != null)
			{
				shellBrowser.SetStatusTextSB(text);
				Marshal.ReleaseComObject(shellBrowser);
			}
		}

		/// <summary>
		/// Toolbar command ids run consecutively from viewData.firstCmdID, so with firstCmdID 100,
		/// button 2 is command 102; indexes at or past the button count are ignored.
		/// </summary>
		public void EnableToolbarButton(
			int buttonIndex,
			bool enabled)
		{
			if(buttonIndex < viewData.toolbarButtons.Length)
			{
				IShellBrowser shellBrowser = GetShellBrowser();
				if(shellBrowser == null) return;

				int dummy = 0;
				shellBrowser.SendControlMsg(
					Win32.FCW_TOOLBAR,
					Win32.TB_ENABLEBUTTON,
					new IntPtr(viewData.firstCmdID + buttonIndex),
					new IntPtr(enabled? 1: 0),
					ref dummy);
			}
		}

		public void CheckToolbarButton(
			int buttonIndex,
			bool check)
		{
			if(buttonIndex < viewData.toolbarButtons.Length)
			{
				IShellBrowser shellBrowser = GetShellBrowser();
				if(shellBrowser == null) return;

				int dummy = 0;
				shellBrowser.SendControlMsg(
					Win32.FCW_TOOLBAR,
					Win32.TB_CHECKBUTTON,
					new IntPtr(viewData.firstCmdID + buttonIndex),
					new IntPtr(check? 1: 0),
					ref dummy);
			}
		}

		/// <summary>
		/// Looks up the frame menu item that owns the popup being opened and passes it to
		/// OnPopupFrameMenu; popups not created through the frame menu are ignored.
		/// </summary>
		private void OnSFVMInitMenuPopup(
			IntPtr hMenuPopup, 
			IntPtr iItem)
		{
			try
			{
				ShellMenuItem menuItem =
					viewData.menu.menuData.MenuItemFromSubMenu(hMenuPopup);

				if(menuItem != null)
				{
					OnPopupFrameMenu(menuItem);
				}
			}
			catch(Exception e)
			{
				Log.Warn(e);
			}
		}

		public virtual void OnSelectionChanged()
		{
		}

		/// <summary>
		/// Returns 0 instead of throwing when the buttons cannot be obtained.
		/// </summary>
		internal int GetToolbarButtonCount()
		{
			try
			{
				return GetToolbarButtonsInt().Length;
			}
			catch(Exception e)
			{
				Log.Warn(e);
				return 0;
			}
		}

		public virtual ShellToolbarButton[] GetToolbarButtons()
		{
			return null;
		}

		internal static readonly ShellToolbarButton [] DefaultToolbarButtons =
			new ShellToolbarButton[0];

		/// <summary>
		/// Caches the override's result in viewData so GetToolbarButtons is asked once per view; a
		/// null result is cached as an empty array so it is not asked again. Without view state the
		/// shared empty array is returned uncached.
		/// </summary>
		internal ShellToolbarButton[] GetToolbarButtonsInt()
		{
			try
			{
				if(viewData == null) return DefaultToolbarButtons;

				if(viewData.toolbarButtons == null)
				{
					viewData.toolbarButtons = GetToolbarButtons();
					if(viewData.toolbarButtons == null)
					{
						viewData.toolbarButtons = new ShellToolbarButton[0];
					}
				}

				return viewData.toolbarButtons;
			}
			catch(Exception e)
			{
				Log.Warn(e);
				return DefaultToolbarButtons;
			}
		}

		/// <summary>
		/// Timer handler that runs once: the timer is stopped and disposed first, then toolbar
		/// command ids are assigned for whichever view exists, and only the stock view also gets
		/// OnViewInitialized.
		/// </summary>
		private void OnElapsed(Object sender, System.EventArgs e)
		{
			if(viewData != null)
			{
				if(viewData.t != null)
				{
					viewData.t.Stop();
					viewData.t.Dispose();
					viewData.t = null;
				}

				if(viewData.customShellViewImpl != null ||
					viewData.pISV != IntPtr.Zero)
				{
					SetToolbarButtonCmdIds();
					if(viewData.pISV != IntPtr.Zero)
					{
						OnViewInitialized();
					}
				}
			}
		}

		// Called when the view is destroyed
		public virtual void OnViewDestroyed()
		{
		}

		// Called when the view is initialized
		public virtual void OnViewInitialized()
		{
		}

		/// <summary>
		/// Converts the machine name from the wide-string pointer and maps a false override result
		/// to E_FAIL.
		/// </summary>
		int IRemoteComputer.Initialize(
			IntPtr pszMachine,
			int bEnumerating)
		{
			String machineName =
				Marshal.PtrToStringUni(pszMachine);

			if(!OnRemoteComputerInitialize(machineName, bEnumerating != 0))
			{
				return Win32.E_FAIL;
			}

			return 0;
		}

		public virtual bool OnRemoteComputerInitialize(
			String machineName,
			bool enumerating)
		{
			// Override this to provide meaningful implementation.
			return true;
		}

		/// <summary>
		/// Finds an overlay for the folder itself when pidl is zero, or for the named child
		/// otherwise, and turns it into a system overlay index; every case without a usable index
		/// yields S_FALSE.
		/// </summary>
		internal int GetOverlayIndexImpl(
			IntPtr pidl, 
			out int iconIndex)
		{
			iconIndex = 0;

			try
			{
				GetOverlayIconEventArgs e =
					new GetOverlayIconEventArgs();
				
				if(pidl == IntPtr.Zero)
				{
					GetOverlayIcon(e);
				}
				else
				{
					NSEItem child = ChildFromPIDL(pidl);
					if(child == null)
					{
						return Win32.S_FALSE;
					}
					child.GetOverlayIcon(e);
				}

				if(e.OverlayIconType == OverlayIconType.None)
				{
					return Win32.S_FALSE;
				}
				else if(e.OverlayIconType == OverlayIconType.Custom)
				{
					// Custom overlays are looked up by icon file and index; a negative index from
					// the shell means none is available.
					iconIndex = Win32.SHGetIconOverlayIndex(
						e.iconFile,
						e.iconIndex);
					if(iconIndex < 0)
					{
						return Win32.S_FALSE;
					}
				}
				else
				{
					// Built-in overlays pass no file and the overlay type value as the index.
					iconIndex = Win32.SHGetIconOverlayIndex(
						null,
						(int)e.oit);
					if(iconIndex < 0)
					{
						return Win32.S_FALSE;
					}
				}
			}
			catch(Exception e)
			{
				Log.Warn(e);
				return Win32.S_FALSE;
			}

			return Win32.S_OK;
		}

		int IShellIconOverlay.GetOverlayIndex(
			IntPtr pidl,
			out int iconIndex)
		{
			return this.GetOverlayIndexImpl(pidl, out iconIndex);
		}

		int IShellIconOverlay.GetOverlayIconIndex(
			IntPtr pidl,
			out int iconIndex)
		{
			int r =
				this.GetOverlayIndexImpl(pidl, out iconIndex);

			// Moves the index into the overlay-mask position, bits 8 and up; index 2 becomes
			// 0x200.
			iconIndex = iconIndex << 8;
			return r;
		}

		public virtual void OnMeasureFrameMenuItem(
			NSEMeasureItemEventArgs e)
		{
		}

		/// <summary>
		/// Measures an owner-drawn frame menu item with a Graphics built on the screen DC, lets the
		/// override change the size, then writes the size back into the structure.
		/// </summary>
		internal unsafe void OnSFVMMeasureItem(
			IntPtr lparam,
			IntPtr wParam)
		{
			MEASUREITEMSTRUCT * pItem =
				(MEASUREITEMSTRUCT * )(void*)lparam;

			IntPtr hdc = Win32.GetDC(IntPtr.Zero);

			Graphics g =
				Graphics.FromHdc(hdc);

			NSEMeasureItemEventArgs e =
				new NSEMeasureItemEventArgs(
					viewData.menu.menuData.MenuItemFromCmdIDAbsolute(pItem->itemID),
					g,
					pItem->itemWidth,
					pItem->itemHeight);
			try
			{
				OnMeasureFrameMenuItem(
					e);
			}
			finally
			{
				g.Dispose();
			}

			// The screen DC is released only after the Graphics built on it has been disposed.
			Win32.ReleaseDC(IntPtr.Zero, hdc);

			pItem->itemHeight = e.ItemHeight;
			pItem->itemWidth = e.ItemWidth;
		}

		public virtual void OnDrawFrameMenuItem(
			NSEDrawItemEventArgs e)
		{
		}

		/// <summary>
		/// Draws an owner-drawn frame menu item into the DC supplied by the menu, using the system
		/// menu font and the rectangle and state from the structure.
		/// </summary>
		internal unsafe void OnSFVMDrawItem(
			IntPtr lparam,
			IntPtr wParam)
		{
			DRAWITEMSTRUCT * pItem =
				(DRAWITEMSTRUCT * )(void*)lparam;

			Graphics g =
				Graphics.FromHdc(pItem->hDC);
			try
			{
				NSEDrawItemEventArgs eDrawItem =				
					new NSEDrawItemEventArgs(
						viewData.menu.menuData.MenuItemFromCmdIDAbsolute(pItem->itemID),
						g,
						SystemInformation.MenuFont,
						Rectangle.FromLTRB(
							pItem->rcItem.left,
							pItem->rcItem.top,
							pItem->rcItem.right,
							pItem->rcItem.bottom),
						(DrawItemState)pItem->itemState);

				OnDrawFrameMenuItem(
					eDrawItem);
			}
			finally
			{
				g.Dispose();
			}
		}

		/// <summary>
		/// Copies the help string of the menu item at a relative command id into the shell's
		/// buffer, limited to cchMax characters.
		/// </summary>
		internal void OnSFVMGetHelpText(
			int CmdId,
			IntPtr lpszText,
			int cchMax)
		{
			Win32.StringCopyToUnmanagedMemW(
				viewData.menu.menuData.MenuItemFromCmdIDRelative(
					CmdId).helpstring,
				lpszText,
				unchecked((uint)cchMax));
		}

		internal void OnSFVMInvokeCommand(
			int cmdID)
		{
			// Generally speaking, if we're handling a frame menu 
			// command, then its a real menu command. If its a toolbar
			// command, index should be within range of the toolbar.
			//
			ExecuteFrameCommandEventArgs e = null;
			// Ids below the toolbar button count are toolbar buttons and arrive with a null menu
			// item; with 2 buttons, ids 0 and 1 are buttons and id 2 is the first menu item, which
			// is reported with index -1.
			if(cmdID < GetToolbarButtonCount())
			{
				e = new ExecuteFrameCommandEventArgs(null, cmdID);
			}
			else
			{
				e = new ExecuteFrameCommandEventArgs(
					viewData.menu.menuData.MenuItemFromCmdIDRelative(cmdID),
					-1);
			}

			OnExecuteFrameCommand(e);
		}

		public virtual void OnExecuteFrameCommand(
			ExecuteFrameCommandEventArgs e)
		{ 
		}

		public virtual void OnExternalDrop(
			NSEDragEventArgs e)
		{ 
		}

		public virtual void OnMergeFrameMenu(
			MergeFrameMenuEventArgs e)
		{
		}

		/// <summary>
		/// Builds the frame menu on the shell-supplied menu, lets OnMergeFrameMenu add items, and
		/// reports back the first command id still free.
		/// </summary>
		internal unsafe void OnSFVMMergeMenu(
			QCMINFO * qcm)
		{
			if(viewData == null)
			{
				return;
			}

			// The first command ids are reserved for the toolbar buttons;
			// menu items are numbered after them.
			int firstCommand = unchecked((int)qcm->idCmdFirst);
			viewData.menu = new ShellMenu(qcm->hmenu, firstCommand);
			// Example: with idCmdFirst 100 and 2 toolbar buttons, menu item ids start at 102.
			viewData.menu.menuData.currCmdID = firstCommand + GetToolbarButtonCount();

			// The override is told how many ids the shell allowed; idCmdFirst 100 and idCmdLast
			// 199 give 100.
			MergeFrameMenuEventArgs e =
				new MergeFrameMenuEventArgs(
					viewData.menu,
					(int)qcm->indexMenu,
					unchecked((int)(qcm->idCmdLast - qcm->idCmdFirst)) + 1);

			OnMergeFrameMenu(e);

			// The shell learns the next free id after the added items plus any the override
			// reserved; currCmdID 105 with 2 reserved gives 107.
			qcm->idCmdFirst = unchecked((uint)(
				viewData.menu.menuData.currCmdID + e.ReservedMenuItemCount));
		}

		/// <summary>
		/// The base folder has no children; derived classes return the items to list for the flags
		/// in e.
		/// </summary>
		public virtual IEnumerable GetChildren(
			GetChildrenEventArgs e)
		{
			return EmptyItemArray;
		}

		/// <summary>
		/// Rebuilds a child from the bytes ChildFromPIDL finds after the item header; returning
		/// null leaves that item ID unresolved in this folder.
		/// </summary>
		public virtual NSEItem DeserializeChild(
			BinaryReader reader)
		{
			return null;
		}

		public virtual Categorizer GetCategorizer(
			ShellColumn column)
		{
			return null;
		}

		public virtual bool OnProperties(ExecuteMenuitemsEventArgs e)
		{
			return true;
		}

		/// <summary>
		/// Starts in-place label editing on the first selected child only.
		/// </summary>
		public virtual bool OnRename(ExecuteMenuitemsEventArgs e)
		{
			if(e.Children.Length != 0)
			{
				e.Children[0].BeginLabelEdit();
			}

			return true;
		}

		public virtual bool OnDelete(ExecuteMenuitemsEventArgs e)
		{ 
			return true;
		}

		/// <summary>
		/// Marks the clipboard data as preferring copy or link.
		/// </summary>
		public virtual void OnCopy(ExecuteMenuitemsEventArgs e)
		{
			PutOnClipboard(e, DragDropEffects.Copy | DragDropEffects.Link);
		}

		/// <summary>
		/// Puts the children on the clipboard with the given preferred drop effect.
		/// </summary>
		private void PutOnClipboard(ExecuteMenuitemsEventArgs e, DragDropEffects preferredEffect)
		{
			// The data object is marked as non-drag before GetDataObject fills it, and
			// asynchronous mode is turned off afterward for clipboard use.
			GetDataObjectEventArgs ge =
				new GetDataObjectEventArgs(
					this,
					e.Children);

			ge.dataObject.forDragdrop = false;

			GetDataObject(ge);
			ge.DataObject.EnableAsyncMode(false);

			if(ge.dataObject != null)
			{
				SaveChildrenAsShellIDList(ge.dataObject, e.Children);

				// The preferred effect is stored as a 4-byte integer under Preferred DropEffect;
				// for Copy|Link that is the two flag values combined.
				byte [] effects = new byte [4];
				Win32.WriteInt32(effects, 0, (int)preferredEffect);

				ge.dataObject.SetData("Preferred DropEffect", effects);
				Win32.OleSetClipboard(ge.dataObject);
			}
		}

		/// <summary>
		/// Pastes by treating the clipboard contents as a drop: foreign data objects are wrapped in
		/// NSEDataObject, and a single selected child receives the drop, otherwise this folder
		/// does.
		/// </summary>
		public virtual void OnPaste(ExecuteMenuitemsEventArgs e)
		{
			IntPtr pIDataObject = IntPtr.Zero;
			Win32.OleGetClipboard(ref pIDataObject);
			if(pIDataObject == IntPtr.Zero)
			{
				return;
			}

			object o = Marshal.GetObjectForIUnknown(pIDataObject);
			if(o == null)
			{
				return;
			}

			NSEDataObject db = null;
			
			if(o is NSEDataObject)
			{
				db = o as NSEDataObject;
			}
			else if(o is IOleDataObject)
			{
				db = new NSEDataObject(o as IOleDataObject);
			}
			else if(o is IDataObject)
			{
				db = new NSEDataObject(o as IDataObject);
			}
			else
			{
				return;
			}
			
			db.forDragdrop = false;

			DragDropEffects allowed =
				db.PreferredDropEffect;

			// A preferred effect of -1 is treated as no allowed effect.
			if(allowed == (DragDropEffects)(-1))
			{
				allowed = DragDropEffects.None;
			}

			// Adds a WithinNSE marker format that DragDrop handlers can test for.
			db.SetData("WithinNSE", new Object());

			NSEDragEventArgs de = new NSEDragEventArgs(
				db,
				0,
				0,
				0,
				allowed,
				allowed,
				e.HWnd);

			if(e.Children.Length == 1)
			{
				e.Children[0].DragDrop(de);
			}
			else
			{
				DragDrop(de);
			}

			// Releases both the wrapper and the raw reference obtained from OleGetClipboard.
			Marshal.ReleaseComObject(o);
			Marshal.Release(pIDataObject);
		}

		public virtual void OnExecuteMenuItem(ExecuteMenuitemsEventArgs e)
		{ 
		}

		/// <summary>
		/// Only browses when the first selected child reports the Folder attribute; true is
		/// returned in both cases, so the verb counts as handled.
		/// </summary>
		public virtual bool OnOpen(
			ExecuteMenuitemsEventArgs e)
		{
			if(e.Children.Length >= 1 &&
				(e.Children[0].GetAttributes(
					NSEItemAttributes.Folder) & NSEItemAttributes.Folder) != 0)
			{
				BrowseChild(e);
				return true;
			}
			
			return true;
		}

		public virtual bool OnExplore(
			ExecuteMenuitemsEventArgs e)
		{
			if(e.Children.Length >= 1 &&
				(e.Children[0].GetAttributes(
					NSEItemAttributes.Folder) & NSEItemAttributes.Folder) != 0)
			{
				BrowseChild(e);
				return true;
			}
			
			return true;
		}

		/// <summary>
		/// Adds the Shell IDList Array only when the data object lacks it, so an override that
		/// already set one keeps its version.
		/// </summary>
		public virtual void GetDataObject(
			GetDataObjectEventArgs e)
		{
			if(!e.dataObject.GetDataPresent("Shell IDList Array"))
			{
				SaveChildrenAsShellIDList(e.dataObject, e.children);
			}
		}

		public virtual void OnMeasureMenuItem(
			NSEMeasureItemEventArgs e)
		{ 
		}

		public virtual void OnDrawMenuItem(
			NSEDrawItemEventArgs e)
		{ 
		}

		/// <summary>
		/// Offers one default verb based on the first child: explore for folders, open otherwise;
		/// nothing is added when there are no children.
		/// </summary>
		public virtual void GetMenuItemsDefault(
			GetMenuitemsEventArgs e)
		{
			if(e.Children == null ||
				e.Children.Length < 1)
			{
				return;
			}

			if(e.Children[0].IsFolder())
			{
				e.Menu.AddItem(
					"explore",
					"Explore",
					"explore").DefaultItem = true;
			}
			else
			{
				e.Menu.AddItem(
					"open",
					"open",
					"open").DefaultItem = true;
			}
		}

		public virtual void GetMenuItems(GetMenuitemsEventArgs e)
		{
		}

		/// <summary>
		/// DefaultOnly requests get just the default verb; other requests go to GetMenuItems, which
		/// adds nothing in the base class.
		/// </summary>
		internal void GetMenuItemsInt(
			GetMenuitemsEventArgs e)
		{ 
			if((e.Flags & QueryContextMenuFlags.DefaultOnly) != 0)
			{
				GetMenuItemsDefault(e);
				return;
			}

			GetMenuItems(e);
		}

		public virtual ShellColumn[] GetColumns()
		{
			return null;
		}

		public virtual int GetDefaultSortColumnIndex()
		{
			return 0;
		}

		public virtual int GetDefaultDisplayColumnIndex()
		{
			return 0;
		}

		/// <summary>
		/// Parents the child to this folder before computing its absolute pidl, then sends a create
		/// notification of the folder or item kind.
		/// </summary>
		public void AddChild(
			NSEItem child)
		{
			IntPtr fqPidl = IntPtr.Zero;

			try
			{
				child.parentFolder = this;
				fqPidl = child.LPIFQ;

				Win32.SHChangeNotify(
					(child.GetAttributes(NSEItemAttributes.Folder) & NSEItemAttributes.Folder) != 0?
						ShellChangeEvents.CreateFolder:
						ShellChangeEvents.CreateItem,
					ShellChangeFlags.Flush,
					fqPidl,
					IntPtr.Zero);
			}
			catch(Exception e)
			{
				Log.Warn(e);
			}
			finally
			{
				if(fqPidl != IntPtr.Zero)
				{
					PIDL.Free(fqPidl);
				}
			}
		}

		public void RefreshView()
		{
			RefreshView(true);
		}

		/// <summary>
		/// Asks the shell to refresh this folder's view with an UpdateDir notification; synchronous
		/// waits for the flush, otherwise it is posted without waiting.
		/// </summary>
		public void RefreshView(bool synchronous)
		{
			IntPtr lpi = IntPtr.Zero;

			try
			{
				lpi = LPIFQ;

				Win32.SHChangeNotify(
					ShellChangeEvents.UpdateDir,
					ShellChangeFlags.Idlist | (synchronous?
						ShellChangeFlags.Flush:
						ShellChangeFlags.FlushNoWait),
					lpi,
					IntPtr.Zero);
			}
			catch(Exception e)
			{
				Log.Warn(e);
			}
			finally
			{
				if(lpi != IntPtr.Zero)
				{
					PIDL.Free(lpi);
				}
			}
		}

		/// <summary>
		/// Serializes the parent folder's pidl and each item's relative pidl into the CIDA layout
		/// stored under the Shell IDList Array format.
		/// </summary>
		internal void SaveChildrenAsShellIDList(
			IDataObject dataObject,
			NSEItem[] items)
		{
			try
			{
				//The following is the way that explorer seems to store
				//the shell id list, when it passes a data object. Notice that
				//all of the shell pidls take care to share the same definition
				//as its neighbors, which is *not* an explicit part of the
				//documentation.

				//The header consists of (cidl + 2) * 4 bytes, in this way, because the first item
				//of the pidl is supposedly a count.
				int headerSize = (1 + items.Length + 1) * 4;

				// Example: 2 items give headerSize 16, with the count at 0, the parent offset 16
				// at 4 and child offsets at 8 and 12; with a parent pidl of P bytes, child 0
				// starts at 16 + P and child 1 at 16 + P + its size + 2.
				int fqPidlSize = PIDL.TotalSize(LPIFQ);

				int totalSize = headerSize + fqPidlSize;

				ArrayList listOfPidls = new ArrayList(items.Length);

				for(int i=0; i<items.Length; i++)
				{
					IntPtr child = items[i].SerializeInt();
					// Each child is measured as PIDL.Size plus 2 here, for its offset and for its
					// copy, so offsets and buffer length stay in step.
					totalSize += PIDL.Size(child) + 2;

					listOfPidls.Add(child);
				}

				byte [] data = new byte [totalSize];

				int offset = 0;
				Win32.WriteInt32(data, offset, items.Length);
				offset += 4;

				Win32.WriteInt32(data, offset, headerSize);
				offset += 4;

				// Child offsets begin right after the header and the parent pidl.
				int base1 = headerSize + fqPidlSize;

				for(int i=0; i<listOfPidls.Count; i++)
				{
					IntPtr pidl = (IntPtr)listOfPidls[i];
					Win32.WriteInt32(data, offset, base1);
					base1 += PIDL.Size(pidl) + 2;
					offset += 4;
				}

				Marshal.Copy(LPIFQ, data, offset, fqPidlSize);
				offset += fqPidlSize;

				for(int i=0; i<listOfPidls.Count; i++)
				{
					IntPtr pidl = (IntPtr)listOfPidls[i];
					int size = PIDL.Size(pidl) + 2;
					Marshal.Copy(pidl, data, offset, size);
					offset += size;
				}

				dataObject.SetData("Shell IDList Array", data);
			}
			catch(Exception e)
			{
				Log.Warn(e);
			}
		}

		/// <summary>
		/// Intersection of the requested flags over all children; with no children the request
		/// comes back unchanged.
		/// </summary>
		private NSEItemAttributes GetChildrenAttributes(
			NSEItem [] children,
			NSEItemAttributes requested)
		{
			NSEItemAttributes ret = requested;

			foreach(NSEItem child in children)
			{
				ret &= child.GetAttributes(requested);
			}

			return ret;
		}

		/// <summary>
		/// Routes a context menu verb to its handler; properties, rename and delete run only when
		/// every selected child reports the matching attribute, and otherwise nothing runs, not
		/// even OnExecuteMenuItem.
		/// </summary>
		internal void ExecuteMenuItemInt(ExecuteMenuitemsEventArgs e)
		{
			// Consider raising an event here, rather than
			// actually passing the context menu down to the
			// user.
			if(e.MenuItem.Verb == "open")
			{
				OnOpen(e);
				return;
			}
			else if(e.MenuItem.Verb == "Explore")
			{
				OnExplore(e);
				return;
			}
			else if(e.MenuItem.Verb == "properties")
			{
				if(0!=(
					this.GetChildrenAttributes(
					e.Children,
					NSEItemAttributes.HasPropSheet)&
					NSEItemAttributes.HasPropSheet))
				{
					OnProperties(e);
					return;
				}
			}
			else if(e.MenuItem.Verb == "rename")
			{
				if(0!=(
					this.GetChildrenAttributes(
					e.Children,
					NSEItemAttributes.CanRename)&
					NSEItemAttributes.CanRename))
				{
					OnRename(e);
					return;
				}
			}
			else if(e.MenuItem.Verb == "delete")
			{
				if(0!=(
					this.GetChildrenAttributes(
					e.Children,
					NSEItemAttributes.CanDelete)&
					NSEItemAttributes.CanDelete))
				{
					OnDelete(e);
					return;
				}
			}
			else if(e.MenuItem.Verb == "cut")
			{
				OnCut(e);
				return;
			}
			else if(e.MenuItem.Verb == "copy")
			{
				OnCopy(e);
				return;
			}
			else if(e.MenuItem.Verb == "paste")
			{
				OnPaste(e);
				return;
			}
			else
			{
				OnExecuteMenuItem(e);
			}
		}

		/// <summary>
		/// Navigates the browser hosting this folder's view to a subfolder; the absolute pidl is
		/// freed after BrowseObject returns.
		/// </summary>
		public void BrowseToChild(
			NSEFolder subFolder)
		{
			try
			{
				IShellBrowser sb = GetShellBrowser();
				if(sb != null)
				{
					IntPtr child = subFolder.LPIFQ;
					sb.BrowseObject(
						child,
						(uint)0/*SBSP_DEFBROWSER*/);
					PIDL.Free(child);
					sb = null;
				}
			}
			catch(Exception e)
			{
				Log.Warn(e);
			}
		}

		internal void BrowseChild(ExecuteMenuitemsEventArgs e)
		{
			try
			{
				IShellBrowser sb =
					GetShellBrowser(e.HWnd);

				// On newer systems, or when no browser is found, the child is opened through
				// ShellExecuteEx with the folder class and the menu verb instead of BrowseObject.
				if(sb != null && !Win32.IsWin7OrHigher)
				{
					IntPtr child = e.Children[0].LPIFQ;
					sb.BrowseObject(
						child,
						(uint)0 /*SBSP_DEFBROWSER*/);
					PIDL.Free(child);

					Marshal.ReleaseComObject(sb);
					sb = null;
				}
				else
				{
					ShellExecuteInfo sei = new ShellExecuteInfo();
					sei.cbSize = (uint)Marshal.SizeOf(typeof(ShellExecuteInfo));
					sei.fMask = ShellExecuteOptions.IdList |
						ShellExecuteOptions.ClassName;
					IntPtr pidl = e.Children[0].LPIFQ;
					sei.lpIDList = pidl;
					sei.lpClass = "folder";
					sei.hwnd = e.HWnd;
					sei.nShow = (int)e.ShowWindowStyle;
					sei.lpVerb = e.MenuItem.Verb;
					Win32.ShellExecuteEx(ref sei);
					PIDL.Free(pidl);
				}
			}
			catch(Exception ex)
			{
				Log.Warn(ex);
			}
		}

		/// <summary>
		/// Resolves the column set and fills in missing identity in place: an empty fmtid becomes
		/// the folder type's GUID, a pid of -1 becomes the column's position, and index is reset to
		/// the position each time; the third column with pid -1 gets pid 2.
		/// </summary>
		internal ShellColumn[] GetColumnsReal()
		{
			ShellColumn[] result = GetColumns();

			if(result == null)
			{
				result = defaultColumns;
			}

			for(int i=0; i < result.Length; i++)
			{
				ShellColumn col = result[i];
				if(col.fmtid == Guid.Empty)
				{
					col.fmtid = GetType().GUID;
				}
				if(col.pid == -1)
				{
					col.pid = i;
				}
				col.index = i;
			}

			return result;
		}

		/// <summary>
		/// Turns one item ID into a child by checking its header and feeding the rest to
		/// DeserializeChild; a zero pidl, a zero size, a marker mismatch or an exception yields
		/// null.
		/// </summary>
		public unsafe NSEItem ChildFromPIDL(IntPtr pidl)
		{
			BinaryReader reader = null;
			NSEItem child = null;

			try
			{
				if(pidl == IntPtr.Zero)
				{
					return null;
				}

				// See reference to NSE sig...
				//
				UInt16 wSize =
					unchecked((UInt16)
						Marshal.ReadInt16(pidl, 0));
				if(wSize == 0)
				{
					// Every pidl must have a child,
					return null;
				}
				// When the shell supplied a delegate allocator, item IDs carry a 4-byte prefix
				// that is skipped; wSize is still the size read before the skip.
				if(delegateFolderMalloc != null)
				{
					pidl = Win32.AdvancePtr(pidl, 4);
				}
				// An item ID whose 16-bit value at offset 2 is not the fixed marker is left
				// unresolved here.
				if(Marshal.ReadInt16(pidl, 2) != 0x7C3A)
				{
					return null; // Let derived classes proceed
				}

				// The reader covers the bytes after the 4-byte header, wSize - 4 of them; a
				// 40-byte item ID gives 36 bytes.
				reader = new BinaryReader(
					new ManagedStreamFromUnmanagedMemory(
					(byte *)(void*)Win32.AdvancePtr(pidl, 4),
					wSize - 4));

				child = DeserializeChild(reader);
				if(child != null)
				{
					child.parentFolder = this;
				}
			}
			catch(Exception e)
			{
				Log.Warn(e);
			}
			finally
			{
				if(reader != null)
				{
					reader.Close();
				}
			}

			return child;
		}

		/// <summary>
		/// Builds a prop: list from column positions, each entry being the format id in braces, a
		/// space and the property id, joined by semicolons; out-of-range positions are skipped.
		/// </summary>
		internal String PropListFromColumnIndices(
			int [] iCols,
			bool useFormatModifier)
		{
			String ret = String.Empty;

			if(iCols == null)
			{
				return ret;
			}

			if(iCols == null || iCols.Length == 0)
			{
				return ret;
			}

			ShellColumn [] cols = GetColumnsReal();
			if(cols == null || cols.Length == 0)
			{
				return ret;
			}

			ret = "prop:";

			foreach(int i in iCols)
			{
				if(i < 0 || i >= cols.Length)
					continue;

				ret +=
					(useFormatModifier?
						cols[i].formatModifier:
						String.Empty) +
					cols[i].FormatIdentifier.ToString("B") + " " +
					cols[i].PropertyIdentifier.ToString() + ";";
			}

			// Example: positions 0 and 3 give "prop:{fmtid0} pid0;{fmtid3} pid3" once the trailing
			// semicolon is removed; if every position was skipped the result is just "prop:".
			if(ret.EndsWith(";"))
			{
				ret = ret.Substring(0, ret.Length - 1);
			}

			return ret;
		}

		internal String GetXPTaskPaneColumnsString(
			NSEItem child)
		{
			int [] iCols =
				child.GetXPTaskPaneColumnIndices();

			return PropListFromColumnIndices(iCols, false);
		}

		internal String GetTileViewString(
			NSEItem child)
		{
			int [] iCols =
				child.GetTileViewColumnIndices();

			return PropListFromColumnIndices(iCols, false);
		}

		internal String GetPreviewDetailsString(
			NSEItem child)
		{
			int [] iCols =
				child.GetPreviewDetailsColumnIndices();

			return PropListFromColumnIndices(iCols, false);
		}

		/// <summary>
		/// Only the content view list prefixes each entry with the column's format modifier.
		/// </summary>
		internal String GetContentViewString(
			NSEItem child)
		{
			int [] iCols =
				child.GetContentViewColumnIndices();

			return PropListFromColumnIndices(iCols, true);
		}

		/// <summary>
		/// Returns null for negative or out-of-range positions instead of throwing.
		/// </summary>
		internal ShellColumn ColumnFromIndex(
			int index)
		{
			if(index < 0)
			{
				return null;
			}

			ShellColumn [] cols = GetColumnsReal();
			if(cols == null)
			{
				return null;
			}

			if(index >= cols.Length)
			{
				return null;
			}

			return cols[index];
		}

		/// <summary>
		/// Wraps the stock view pointer recorded in GetViewObject; null for custom views or after
		/// ViewRelease.
		/// </summary>
		internal IShellView GetShellView()
		{
			if(viewData == null || viewData.pISV == IntPtr.Zero)
				return null;

			return Marshal.GetObjectForIUnknown(viewData.pISV)
				as IShellView;
		}

		internal IntPtr GetShellViewWindow()
		{
			IShellView shellView = this.GetShellView();
			if(shellView == null)
			{
				return IntPtr.Zero;
			}

			IntPtr retVal = IntPtr.Zero;
			shellView.GetWindow(out retVal);
			Marshal.ReleaseComObject(shellView);

			return retVal;
		}

		internal IntPtr GetCabinetWindow()
		{
			if(viewData == null)
			{
				return IntPtr.Zero;
			}
			return viewData.hwndCabinet;
		}

		/// <summary>
		/// Falls back to asking the given window directly when the view state yields no browser.
		/// </summary>
		internal IShellBrowser GetShellBrowser(
			IntPtr hWnd)
		{
			IShellBrowser shellBrowser = GetShellBrowser();
			if(shellBrowser == null)
			{
				IntPtr p =
					Win32.SendMessage(
					hWnd,
					0x407, //CWM_GETISHELLBROWSER
					IntPtr.Zero,
					IntPtr.Zero);
				if(p != IntPtr.Zero)
				{
					shellBrowser = Marshal.GetObjectForIUnknown(p) as IShellBrowser;
				}
			}

			return shellBrowser;
		}

		/// <summary>
		/// Custom views keep the browser they were given; stock views obtain it from the cabinet
		/// window recorded in GetViewObject.
		/// </summary>
		internal IShellBrowser GetShellBrowser()
		{
			// If this is a custom shell view, then shellBrowser is
			// filled in already.
			if(viewData != null && viewData.customShellViewImpl != null)
			{
				return viewData.customShellViewImpl.shellBrowser;
			}

			// If its just the standard shell view, then we have to ask
			// the cabinet window for the shell browser.
			IntPtr p = Win32.SendMessage(
				GetCabinetWindow(),
				0x407, //CWM_GETISHELLBROWSER
				IntPtr.Zero, 
				IntPtr.Zero);
			if(p == IntPtr.Zero)
			{
				return null;
			}
			return Marshal.GetObjectForIUnknown(p) as IShellBrowser;
		}

		public virtual NSETargetInfo GetNSETargetInfo()
		{
			// Override and return a structure that describes
			// for what kind of target this NSE object should
			// be displayed.
			//
			return null;
		}

		/// <summary>
		/// Wraps the single target in an array, which may therefore hold one null entry;
		/// registration skips null entries.
		/// </summary>
		public virtual NSETargetInfo[] GetNSETargetInfoEx()
		{
			NSETargetInfo target = GetNSETargetInfo();
			return new NSETargetInfo [] {target};
		}

		/// <summary>
		/// Reports only Folder whatever is requested, so folder-level checks for DropTarget,
		/// CanRename and similar flags are false unless a derived class overrides this.
		/// </summary>
		public override NSEItemAttributes GetAttributes(NSEItemAttributes requested)
		{
			return NSEItemAttributes.Folder;
		}
		
		/// <summary>
		/// Registers the type for each target it reports; a non-empty TypesToRegister list in the
		/// AppDomain restricts this to types whose lower-case full name it contains.
		/// </summary>
		public static void RegisterExtension(Type type)
		{
			if(type == null)
			{
				throw new ArgumentNullException();
			}

			StringCollection typesToRegister =
				AppDomain.CurrentDomain.GetData("TypesToRegister") as StringCollection;

			if( typesToRegister != null &&
				typesToRegister.Count > 0 &&
				!typesToRegister.Contains(type.FullName.ToLower()))
			{
				return;
			}

			// An instance is created only to ask which targets the type wants; a type that is not
			// an NSEFolder is skipped.
			Object o = Activator.CreateInstance(type);
			if(o == null)
			{
				return;
			}

			NSEFolder factory = o as NSEFolder;
			if(factory == null)
			{
				return;
			}

			foreach(NSETargetInfo target in factory.GetNSETargetInfoEx())
			{
				if(target != null)
				{
					NSEExtensionRegistrar registrar =
						new NSEExtensionRegistrar(type, target);
					registrar.Register();
				}
			}
		}

		/// <summary>
		/// Mirror of RegisterExtension with the same filter, calling Unregister for each non-null
		/// target.
		/// </summary>
		public static void UnregisterExtension(Type type)
		{
			if(type == null)
			{
				throw new ArgumentNullException();
			}

			StringCollection typesToRegister =
				AppDomain.CurrentDomain.GetData("TypesToRegister") as StringCollection;

			if( typesToRegister != null &&
				typesToRegister.Count > 0 &&
				!typesToRegister.Contains(type.FullName.ToLower()))
			{
				return;
			}

			Object o = Activator.CreateInstance(type);
			if(o == null)
			{
				return;
			}

			NSEFolder factory = o as NSEFolder;
			if(factory == null)
			{
				return;
			}

			foreach(NSETargetInfo target in factory.GetNSETargetInfoEx())
			{
				if(target != null)
				{
					NSEExtensionRegistrar registrar =
						new NSEExtensionRegistrar(type, target);
					registrar.Unregister();
				}
			}
		}

		/// <summary>
		/// File-system path of the location the root folder was initialized at, rebuilt from its
		/// rootLPIFQ; empty when there is no root or stored pidl or the pidl cannot be rebuilt.
		/// </summary>
		protected String TargetFileOrFolder
		{
			get
			{
				NSEFolder root = RootFolder;
				if(root == null)
					return String.Empty;
				if(root.rootLPIFQ == null)
					return String.Empty;

				IntPtr absPidl =
					PIDL.Create(root.rootLPIFQ, (IntPtr[])null);
				if(absPidl == IntPtr.Zero)
					return String.Empty;

				String path = Win32.SHGetPathFromIDListInt(absPidl);
				PIDL.Free(absPidl);

				return path;
			}
		}

		public virtual NSEShellView GetCustomView()
		{
			return null;
		}

		public virtual void OnCommonDialogOKButtonClicked(
			CommonDialogOKButtonClickedEventArgs e)
		{
		}

		/// <summary>
		/// Walks from this folder up the parent chain and returns the first dialog type recorded in
		/// view state; NotACommonDialog when none is known.
		/// </summary>
		public CommonDialogType HostType
		{
			get
			{
				NSEFolder c = this;
				while(c != null)
				{
					if(c.viewData!=null && c.viewData.commonDialogType != CommonDialogType.Unknown)
					{
						return c.viewData.commonDialogType;
					}
					c = c.parentFolder;
				}

				return CommonDialogType.NotACommonDialog;
			}
		}

		// Will only return the NSEShellView if GetViewObject has been called earlier
		public NSEShellView GetCurrentCustomView()
		{
			if(viewData != null && viewData.customShellViewImpl != null)
			{
				return viewData.customShellViewImpl.nseShellView;
			}
			else
			{
				return null;
			}
		}

		public virtual FolderTheme GetFolderTheme()
		{
			return FolderTheme.None;
		}

		/// <summary>
		/// Maps the folder theme to a theme name allocated with CoTaskMem and written into the
		/// shell's structure; a theme outside the four named ones is sent as an empty string, and
		/// None reports no theme.
		/// </summary>
		internal unsafe bool OnGetWebViewTheme(
			IntPtr lParam)
		{
			SFVM_WEBVIEW_THEME_DATA * pData =
				(SFVM_WEBVIEW_THEME_DATA *)(void*)lParam;

			FolderTheme ft = GetFolderTheme();
			if(ft == FolderTheme.None)
			{
				return false;
			}

			String szTheme = String.Empty;

			if(ft == FolderTheme.Music)
			{
				szTheme = "music";
			}
			else if(ft == FolderTheme.Picture)
			{
				szTheme = "picture";
			}
			else if(ft == FolderTheme.Video)
			{
				szTheme = "video";
			}
			else if(ft == FolderTheme.Search)
			{
				szTheme = "search";
			}

			pData->pszTheme = Marshal.StringToCoTaskMemUni(szTheme);
			return true;
		}

		public virtual void OnPopupSubMenu(ShellMenuItem menuItem)
		{
		}

		public virtual ViewStyle GetDefaultViewStyle()
		{
			return ViewStyle.Default;
		}

		/// <summary>
		/// Changes the stock view's mode through IFolderView; false when no stock view is active or
		/// the call returns a nonzero HRESULT.
		/// </summary>
		public bool SetViewStyle(ViewStyle style)
		{
			bool ret = false;
			try
			{
				if(viewData != null && viewData.pISV!=IntPtr.Zero)
				{
					IFolderView fv = Marshal.GetObjectForIUnknown(
						viewData.pISV) as IFolderView;
					if(fv != null)
					{
						if(0==fv.SetCurrentViewMode((uint)style))
						{
							ret = true;
						}
					}
				}
			}
			catch(Exception e)
			{
				Log.Warn(e);
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// Sets the text the stock view shows when it has no items; needs IFolderView2 on the view.
		/// </summary>
		public bool SetEmptyText(
			String str)
		{
			bool ret = false;
			try
			{
				if(viewData != null && viewData.pISV!=IntPtr.Zero)
				{
					IFolderView2 fv = Marshal.GetObjectForIUnknown(
						viewData.pISV) as IFolderView2;
					if(fv != null)
					{
						if(0==fv.SetText((int)FVST.EmptyText, str))
						{
							ret = true;
						}
					}
				}
			}
			catch(Exception e)
			{
				Log.Warn(e);
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// Starts in-place rename in the stock view through IFolderView2; true only when that call
		/// returns 0.
		/// </summary>
		public bool DoRename(
			String str)
		{
			bool ret = false;
			try
			{
				if(viewData != null && viewData.pISV!=IntPtr.Zero)
				{
					IFolderView2 fv = Marshal.GetObjectForIUnknown(
						viewData.pISV) as IFolderView2;
					if(fv != null)
					{
						if(0==fv.DoRename())
						{
							ret = true;
						}
					}
				}
			}
			catch(Exception e)
			{
				Log.Warn(e);
				ret = false;
			}

			return ret;
		}

		public virtual bool ShouldDoBackgroundEnumeration()
		{
			return false;
		}

		public virtual void OnBackgroundEnumerationDone()
		{
			//Normally you will do: "RefreshView()".
		}

		public virtual void OnPopupFrameMenu(ShellMenuItem menuItem)
		{
		}

		/// <summary>
		/// Writes the default value of the root's CLSID key under HKEY_CLASSES_ROOT, which serves
		/// as its display name, then notifies the shell and refreshes the view.
		/// </summary>
		public void SetRootFolderDisplayName(String name)
		{
			NSEFolder root = RootFolder;

			RegistryKey rSetName =
				Registry.ClassesRoot.CreateSubKey(
				"CLSID\\" + root.GetType().GUID.ToString("B"));
			rSetName.SetValue(null, name);
			rSetName.Close();

			root.NotifyUpdated();
			root.RefreshView();
		}

		/// <summary>
		/// The icon string is built with this type, while the key written is the root folder's
		/// CLSID DefaultIcon subkey.
		/// </summary>
		public void SetRootFolderIcon(
			String iconFile,
			int iconIndex)
		{
			String iconString =
				NSEExtensionRegistrar.GetIconString(
				iconFile,
				iconIndex,
				this.GetType());

			NSEFolder root = RootFolder;

			RegistryKey rSetIcon =
				Registry.ClassesRoot.CreateSubKey(
				"CLSID\\" + root.GetType().GUID.ToString("B") +
				"\\DefaultIcon");

			rSetIcon.SetValue(null, iconString);
			rSetIcon.Close();

			root.NotifyUpdated();
			root.RefreshView();
		}

		/// <summary>
		/// Stores the text under the InfoTip value of the root's CLSID key.
		/// </summary>
		public void SetRootFolderInfotip(String infotip)
		{
			NSEFolder root = RootFolder;

			RegistryKey rSetInfotip =
				Registry.ClassesRoot.CreateSubKey(
				"CLSID\\" + root.GetType().GUID.ToString("B"));
			rSetInfotip.SetValue("InfoTip", infotip);
			rSetInfotip.Close();

			root.NotifyUpdated();
			root.RefreshView();
		}

		/// <summary>
		/// Fetches a frame control window, such as the toolbar or status bar, from the current
		/// shell browser; zero when there is no browser.
		/// </summary>
		public IntPtr GetControlWindow(
			ControlWindow window)
		{
			IntPtr p = IntPtr.Zero;

			//With the logic in GetShellBrowser(), this will get
			//the hWndOwner for the custom IShellView too.
			IShellBrowser sb = GetShellBrowser();
			if(sb != null)
			{
				sb.GetControlWindow((uint)window, ref p);
			}

			return p;
		}

		public IntPtr GetViewWindow()
		{
			if(viewData == null)
			{
				return IntPtr.Zero;
			}
			return viewData.hwndView;
		}

		/// <summary>
		/// Set by SetItemAlloc; when non-null, ChildFromPIDL skips a 4-byte prefix on each item ID.
		/// </summary>
		internal IMalloc delegateFolderMalloc;

		int IDelegateFolder.SetItemAlloc(
			IntPtr pmalloc)
		{
			delegateFolderMalloc =
				Marshal.GetObjectForIUnknown(pmalloc) as IMalloc;
			return 0;
		}

		public virtual ExplorerCommand [] GetToolbarCommands()
		{
			return new ExplorerCommand[0];
		}

		/// <summary>
		/// Initializes from a named target by parsing the target's location followed by ::{CLSID}
		/// of this type, so a location P becomes P::{guid}; when parsing yields no pidl the folder
		/// stays uninitialized.
		/// </summary>
		public void InitializeWithTarget(
			NSETarget target)
		{
			String clsidStr = "::" + GetType().GUID.ToString("B");

			IntPtr absPidl = Utils.PIDLFromPath(
				NSEExtensionRegistrar.TargetCLSID(target)
				+
				clsidStr);

			if(absPidl == IntPtr.Zero)
				return;

			Initialize(absPidl);
		}

		/// <summary>
		/// The folder view settings give a fixed view mode and folder flag; every other query
		/// returns E_NOTIMPL.
		/// </summary>
		unsafe int IFolderViewSettings.GetColumnPropertyList(
			ref Guid riid,
			IntPtr* ppv)
		{
			*ppv = IntPtr.Zero;
			return Win32.E_NOTIMPL;
		}

		int IFolderViewSettings.GetGroupByProperty(
			IntPtr pkey,
			IntPtr pfGroupAscending)
		{
			return Win32.E_NOTIMPL;
		}

		/// <summary>
		/// Details mode in every case, whatever GetDefaultViewStyle returns.
		/// </summary>
		unsafe int IFolderViewSettings.GetViewMode(
			int* plvm)
		{
			*plvm = 1; // details
			return Win32.S_OK;
		}

		unsafe int IFolderViewSettings.GetIconSize(
			uint* puIconSize)
		{
			return Win32.E_NOTIMPL;
		}

		/// <summary>
		/// Mask and value are the same single bit, so only that flag is forced on.
		/// </summary>
		unsafe int IFolderViewSettings.GetFolderFlags(
			int* pfolderMask,
			int* pfolderFlags)
		{
			*pfolderMask = unchecked((int)0x40000000u); /*FWF_USESEARCHFOLDER*/
			*pfolderFlags = unchecked((int)0x40000000u); /*FWF_USESEARCHFOLDER*/
			return Win32.S_OK;
		}

		unsafe int IFolderViewSettings.GetSortColumns(
			IntPtr rgSortColumns,
			uint cColumnsIn,
			uint* pcColumnsOut)
		{
			return Win32.E_NOTIMPL;
		}

		unsafe int IFolderViewSettings.GetGroupSubsetCount(
			uint* pcVisibleRows)
		{
			return Win32.E_NOTIMPL;
		}
	}
}
