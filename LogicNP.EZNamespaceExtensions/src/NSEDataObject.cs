/*
 * Serves as the data object for drag-and-drop and clipboard transfers out of a namespace extension
 * folder, and also wraps a data object received from the shell. Managed IDataObject calls are
 * forwarded to an inner Windows Forms DataObject. COM GetData builds file descriptor blocks and
 * per-item IStreams from the children on demand, and converts other stored managed data into
 * HGLOBALs or streams. When the shell writes drop-effect feedback back through COM SetData, the
 * values are recorded and a 500 ms one-shot timer is restarted; when it fires, item streams are
 * closed and the parent folder's OnExternalDrop is raised. IAsyncOperation suppresses that restart
 * while an async operation runs and restarts the timer when it ends.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Timers;
using log4net;
using IDataObject = System.Windows.Forms.IDataObject;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// Implements the managed interface by forwarding and the COM interfaces directly, so one
	/// instance can be handed to the shell and still be read from managed code.
	/// </summary>
	public class NSEDataObject : IDataObject, IOleDataObject, IAsyncOperation {
		private static readonly ILog Log = LogManager.GetLogger(typeof(NSEDataObject));
		/// <summary>
		/// Backing store for every managed Get/Set call, keyed by format name. COM SetData also
		/// copies incoming bytes here.
		/// </summary>
		internal IDataObject dataObject;
		/// <summary>
		/// Non-null only for the constructor that wraps a COM object. The file descriptor and
		/// content readers and the drop-effect properties use it to decide whether to talk to COM
		/// or to the local store.
		/// </summary>
		internal IOleDataObject oleDataObject;

		public const string CFSTR_SHELLIDLIST = "Shell IDList Array"; 
		public const string CFSTR_PERFORMEDDROPEFFECT = "Performed DropEffect";
		public const string CFSTR_LOGICALPERFORMEDDROPEFFECT = "Logical Performed DropEffect";
		public const string CFSTR_PREFERREDDROPEFFECT = "Preferred DropEffect";
		public const string CFSTR_PASTESUCCEEDED = "Paste Succeeded";
		public const string CFSTR_FILECONTENTS = "FileContents";
		public const string CFSTR_FILEDESCRIPTORW = "FileGroupDescriptorW";
		public const string CFSTR_FILEDESCRIPTORA = "FileGroupDescriptor";
		public const string CFSTR_TARGETCLSID = "TargetCLSID";

		private const int E_FAIL = unchecked((int) 0x80004005);
		private const int E_INVALIDARG = unchecked((int) 0x80070057);
		private const int E_OUTOFMEMORY = unchecked((int) 0x8007000E);
		private const int DV_E_FORMATETC = unchecked((int) 0x80040064);
		private const int DV_E_TYMED = unchecked((int) 0x80040069);
		private const int DV_E_DVASPECT = unchecked((int) 0x8004006B);
		private const int DATA_S_SAMEFORMATETC = 0x00040130;

        /// <summary>
        /// Root items of the transfer; CollectItems walks them the first time a file descriptor
        /// block is requested.
        /// </summary>
        internal NSEItem [] children;
		/// <summary>
		/// OnTimedEvent calls this unconditionally, so it must be set before the shell reports any
		/// drop effect.
		/// </summary>
		internal NSEFolder parent;
        /// <summary>
        /// A requested tymed mask passes GetTymedUseable if it shares any bit with this list. For
        /// example, TYMED_ISTORAGE alone fails, while TYMED_ISTORAGE|TYMED_HGLOBAL passes.
        /// </summary>
        private static readonly int [] ALLOWED_TYMEDS = new int[]{ (int) TYMED.TYMED_HGLOBAL, (int) TYMED.TYMED_ISTREAM, (int) TYMED.TYMED_ENHMF, (int) TYMED.TYMED_MFPICT, (int) TYMED.TYMED_GDI };

		/// <summary>
		/// Defaults to drag-and-drop; ShouldDeleteSource applies clipboard-paste rules only when
		/// forDragdrop is false.
		/// </summary>
		internal NSEDataObject() {
			dataObject = new DataObject();
			oleDataObject = null;
			forDragdrop = true;
		}

		internal NSEDataObject(IDataObject dataObject) {
			this.dataObject = dataObject;
			oleDataObject = null;
			forDragdrop = true;
		}

		/// <summary>
		/// Keeps the COM pointer both wrapped, for managed format queries, and raw, for direct
		/// GetData and SetData calls with explicit FORMATETCs.
		/// </summary>
		internal NSEDataObject(IOleDataObject oleDataObject) {
			this.dataObject = new DataObject(oleDataObject);
			this.oleDataObject = oleDataObject;
			forDragdrop = true;
		}

		public NSEFolder ParentFolder {
			get {
				return parent;
			}
		}

		public NSEItem [] Children {
			get {
				return children;
			}
		}

		/// <summary>
		/// fdArray and itemArray grow in step, so descriptor i in the block returned to the shell
		/// matches item i, which the shell later requests as FileContents lindex i. itemsCollected
		/// keeps CollectItems to one run, so repeated descriptor requests do not append duplicates.
		/// </summary>
		private ArrayList fdArray = new ArrayList(10);
		private ArrayList itemArray = new ArrayList(10);
		private ArrayList streamList = new ArrayList(10);
		private bool itemsCollected = false;
		
		/// <summary>
		/// 0xffffffff means the shell has not yet reported this value; DidValidDrop and
		/// ShouldDeleteSource test against it.
		/// </summary>
		internal uint performedDropEffect = 0xffffffff;
		internal uint logicalPerformedDropEffect = 0xffffffff;
		internal uint pasteSucceeded = 0xffffffff;
		internal uint preferredDropEffect = 0xffffffff;
		internal uint dropEffect = 0xffffffff;
		
		/// <summary>
		/// A COM BOOL: -1 means asynchronous mode is on and 0 means it is off. It is returned as-is
		/// by GetAsyncMode.
		/// </summary>
		internal int isAsync = -1;
		/// <summary>
		/// Written before BinaryFormatter output in SaveObjectToHandle, so serialized objects carry
		/// this fixed prefix.
		/// </summary>
		internal static readonly byte [] serializedObjectID = (new Guid("FD9EA796-3B13-4370-A679-56106BB288FB")).ToByteArray();

		internal static readonly string CF_DEPRECATED_FILENAME = "FileName";
		internal static readonly string CF_DEPRECATED_FILENAMEW = "FileNameW";

		internal bool forDragdrop;

		internal System.Timers.Timer timer;

		/// <summary>
		/// Nonzero between StartOperation and EndOperation; while nonzero, feedback written through
		/// SetData does not restart the timer.
		/// </summary>
		internal int inOperation = 0;
		
		/// <summary>
		/// Creates the one-shot timer lazily, then stops and starts it so the 500 ms countdown
		/// restarts. A burst of feedback writes therefore produces a single OnTimedEvent, 500 ms
		/// after the last one.
		/// </summary>
		internal void ResetTimer() {
			if (timer == null) {
				timer = new System.Timers.Timer(500);
				timer.AutoReset = false;
				timer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
			}
			timer.Stop();
			timer.Start();
		}

		/// <summary>
		/// Runs on a thread-pool thread, because the timer has no synchronizing object. Disposing
		/// and clearing the timer lets a later ResetTimer create a fresh one.
		/// </summary>
		internal void OnTimedEvent(object source, ElapsedEventArgs e) {
			if (timer != null) {
				timer.Stop();
				timer.Dispose();
				timer = null;
			}
			
			// Close streams for IStreams created upon request.
			CloseStreams();

			// Reports the stored dropEffect to the parent; the coordinates and key state are
			// passed as zero.
			NSEDragEventArgs de = new NSEDragEventArgs(this, 0, 0, 0, (DragDropEffects) dropEffect, DragDropEffects.None);
			parent.OnExternalDrop(de);
		}

		/// <summary>
		/// Returns true if the mask shares a bit with any allowed tymed. For example, TYMED_ENHMF
		/// alone returns true, while TYMED_FILE alone returns false.
		/// </summary>
		private bool GetTymedUseable(int tymed) {
			for(int i = 0; i < ALLOWED_TYMEDS.Length; i++) {
				if((tymed & ALLOWED_TYMEDS[i]) != 0) {
					return true;
				}
			}
			return false;
		}

		internal int GetCustomData(ref FORMATETC formatetc, ref STGMEDIUM medium) {
			return 0;
		}
		
		// Close streams for IStreams created upon request.
		internal void CloseStreams() {
			foreach (ManagedStreamWrapper mrw in streamList) {
				mrw.Close();
			}
		}

		/// <summary>
		/// Flattens the item tree depth-first, adding each folder's descriptor before its contents.
		/// With prefix "" a folder A holding b.txt yields "A" and then "A\b.txt". Items with no
		/// descriptor are skipped. An exception on one item is logged and that item, with its
		/// subtree, is dropped while its siblings continue.
		/// </summary>
		internal void CollectItems(IEnumerable children, string prefix) {
			foreach (NSEItem child in children) {
				try {
					FileDescriptor fd = child.GetFileDescriptor();
					if (fd == null) {
						continue;
					}
					// The bare name is kept before prefixing, so the recursive prefix is the
					// current prefix plus this name rather than a doubled path.
					string name = fd.FileName;
					fd.FileName = prefix + fd.FileName;
					fdArray.Add(fd);
					itemArray.Add(child);
					if ((fd.Attributes & FileAttributes.Directory) != 0) {
						// The Directory attribute is what selects recursion, and the cast requires
						// such items to be NSEFolder.
						CollectItems(((NSEFolder) child).GetChildren(new GetChildrenEventArgs(ChildrenType.Folders | ChildrenType.NonFolders, IntPtr.Zero)), prefix + name + @"\");
					}
				} catch (Exception ex) {
					Log.Warn(ex);
				}			
			}
		}

		/// <summary>
		/// Reads the descriptor block from a wrapped COM object, trying the Unicode format first
		/// and falling back to ANSI. Returns null when not wrapping COM, when neither format is
		/// available, when the block is malformed, or on any exception.
		/// </summary>
		public FileDescriptor [] GetFileDescriptors() {
			if (oleDataObject == null) {
				return null;
			}
			try {
				bool fUnicode = true;
				
				FORMATETC format = new FORMATETC();
				format.cfFormat = (ushort) DataFormats.GetFormat(CFSTR_FILEDESCRIPTORW).Id;
				format.tymed = (int) TYMED.TYMED_HGLOBAL;
				format.dwAspect = (int) DVASPECT.DVASPECT_CONTENT;
								
				STGMEDIUM medium = new STGMEDIUM();

				if (oleDataObject.GetData(ref format, ref medium) != Win32.S_OK) {
					format.cfFormat = (ushort) DataFormats.GetFormat(CFSTR_FILEDESCRIPTORA).Id;
					format.tymed = (int) TYMED.TYMED_HGLOBAL;
					format.dwAspect = (int) DVASPECT.DVASPECT_CONTENT;
				
					medium = new STGMEDIUM();

					if (oleDataObject.GetData(ref format, ref medium) != Win32.S_OK) {
						return null;
					}
					fUnicode = false;
				}
				
				// The block is a 4-byte count followed by that many native structs. GlobalSize
				// gives the upper bound used to validate the count.
				int size = Win32.GlobalSize(new HandleRef(this, medium.unionmember));
				IntPtr hdrop = Win32.GlobalLock(medium.unionmember);

				int fdSize = Marshal.SizeOf(fUnicode ? typeof(FILEDESCRIPTORNATIVEW) : typeof(FILEDESCRIPTORNATIVEA));
				int count = (size >= 4 && hdrop != IntPtr.Zero) ? Marshal.ReadInt32(hdrop) : -1;
				// Rejects counts that cannot fit the block. For example, a block of size 4 +
				// 2*fdSize accepts a count of at most 2; a negative or larger count releases the
				// medium and returns null.
				if (count < 0 || count > (size - 4) / fdSize) {
					Win32.GlobalUnlock(medium.unionmember);
					Win32.ReleaseStgMedium(ref medium);
					return null;
				}

				FileDescriptor [] rv = new FileDescriptor[count];
			
				for (int i = 0; i < count; i++) {
					if (fUnicode) {
						// Entry i starts at byte offset 4 + i*sizeof(struct), immediately after
						// the count.
						FILEDESCRIPTORNATIVEW fdn = (FILEDESCRIPTORNATIVEW) Marshal.PtrToStructure(Win32.AdvancePtr(hdrop, 4 + (Marshal.SizeOf(typeof(FILEDESCRIPTORNATIVEW)) * i)), typeof(FILEDESCRIPTORNATIVEW));
						rv[i] = new FileDescriptor(ref fdn);
					} else {
						FILEDESCRIPTORNATIVEA fda = (FILEDESCRIPTORNATIVEA) Marshal.PtrToStructure(Win32.AdvancePtr(hdrop, 4 + (Marshal.SizeOf(typeof(FILEDESCRIPTORNATIVEA)) * i)), typeof(FILEDESCRIPTORNATIVEA));
						rv[i] = new FileDescriptor(ref fda);
					}
				}

				Win32.GlobalUnlock(medium.unionmember);
				Win32.ReleaseStgMedium(ref medium);

				return rv;
			} catch (Exception ex) {
				Log.Warn(ex);
				return null;
			}
		}
		
		/// <summary>
		/// Asks the wrapped object for the content of file number index. The result type depends on
		/// the medium the source chose: a ManagedStreamForIStream for IStream, a HandleRef for
		/// HGLOBAL, or the raw IntPtr for IStorage. Callers must check the type. Returns null on
		/// failure. The medium is not released here.
		/// </summary>
		public object GetFileContent(int index) {
			if (oleDataObject == null) {
				return null;
			}
			try {
				FORMATETC format = new FORMATETC();
				format.cfFormat = (ushort) DataFormats.GetFormat(CFSTR_FILECONTENTS).Id;
				format.tymed = (int) (TYMED.TYMED_HGLOBAL | TYMED.TYMED_ISTREAM | TYMED.TYMED_ISTORAGE);
				format.dwAspect = (int) DVASPECT.DVASPECT_CONTENT;
				format.lindex = index;

				STGMEDIUM medium = new STGMEDIUM();

				if (oleDataObject.GetData(ref format, ref medium) != Win32.S_OK) {
					return null;
				}
				object rv = null;
				if ((medium.tymed & (int) TYMED.TYMED_ISTREAM) != 0) {
					rv = new ManagedStreamForIStream(medium.unionmember);
				} else if ((medium.tymed & (int) TYMED.TYMED_HGLOBAL) != 0) {
					rv = new HandleRef(null, medium.unionmember);
				} else if ((medium.tymed & (int) TYMED.TYMED_ISTORAGE) != 0) {
					rv = medium.unionmember;
				}
				return rv;
			} catch (Exception ex) {
				Log.Warn(ex);
				return null;
			}
		}

        /// <summary>
        /// True once the shell reported any performed effect, or when dropEffect holds a nonzero
        /// value.
        /// </summary>
        public bool DidValidDrop() {
			return (performedDropEffect != 0xffffffff) || (dropEffect != 0x00000000);
		}

		/// <summary>
		/// Chooses between two rule sets depending on whether shell32 exports
		/// SHCreateItemFromIDList. Without it, a paste with paste-succeeded reported needs both
		/// performed effect and paste-succeeded to be Move, and otherwise dropEffect and performed
		/// effect must both be Move. With it, a paste needs any paste-succeeded report plus a Move
		/// performed effect, and a drag needs only a Move performed effect.
		/// </summary>
		public bool ShouldDeleteSource() {
			if (Win32.LoadProc("shell32.dll", "SHCreateItemFromIDList") == Win32.NULL) {
				if ((pasteSucceeded != 0xffffffff) && !forDragdrop) {
					return (performedDropEffect == (uint) DragDropEffects.Move) && (pasteSucceeded == (uint) DragDropEffects.Move);
				} else {
					return (dropEffect == (uint) DragDropEffects.Move) && (performedDropEffect == (uint) DragDropEffects.Move);
				}
			} else {
				if (!forDragdrop) {
					return (pasteSucceeded != 0xffffffff) && (performedDropEffect == (uint) DragDropEffects.Move);
				} else {
					return (performedDropEffect == (uint) DragDropEffects.Move);
				}
			}
		}
		
		public DragDropEffects PreferredDropEffect {
			get {
				if (oleDataObject != null) {
					// GetDWordData returns -1 on failure, which becomes the 0xffffffff sentinel
					// after the cast.
					preferredDropEffect = (uint) GetDWordData(CFSTR_PREFERREDDROPEFFECT);
				}
				return (DragDropEffects) preferredDropEffect;
			}
			set {
				// The setter always writes a 4-byte array to the local store, even when wrapping
				// COM; COM GetData later hands it out as an HGLOBAL.
				preferredDropEffect = (uint) value;
				byte [] buffer = new byte[4];
				Win32.WriteInt32(buffer, 0, (int) value);
				SetData(CFSTR_PREFERREDDROPEFFECT, buffer);
			}
		}

		public DragDropEffects PerformedDropEffect {
			get {
				return (DragDropEffects) performedDropEffect;
			}
			set {
				// When wrapping COM, the value is pushed to the source object as an HGLOBAL so the
				// source sees it. Otherwise it is stored locally for the shell to read.
				performedDropEffect = (uint) value;
				if (oleDataObject != null) {
					SetDWordData(CFSTR_PERFORMEDDROPEFFECT, (int) value);
				} else {
					byte [] buffer = new byte[4];
					Win32.WriteInt32(buffer, 0, (int) value);
					SetData(CFSTR_PERFORMEDDROPEFFECT, buffer);
				}
			}
		}

		public DragDropEffects PasteSucceded {
			get {
				return (DragDropEffects) pasteSucceeded;
			}
			set {
				pasteSucceeded = (uint) value;
				if (oleDataObject != null) {
					SetDWordData(CFSTR_PASTESUCCEEDED, (int) value);
				} else {
					byte [] buffer = new byte[4];
					Win32.WriteInt32(buffer, 0, (int) value);
					SetData(CFSTR_PASTESUCCEEDED, buffer);
				}
			}
		}

		public DragDropEffects LogicalPerformedDropEffect {
			get {
				return (DragDropEffects) logicalPerformedDropEffect;
			}
			set {
				logicalPerformedDropEffect = (uint) value;
				if (oleDataObject != null) {
					SetDWordData(CFSTR_LOGICALPERFORMEDDROPEFFECT, (int) value);
				} else {
					byte [] buffer = new byte[4];
					Win32.WriteInt32(buffer, 0, (int) value);
					SetData(CFSTR_LOGICALPERFORMEDDROPEFFECT, buffer);
				}
			}
		}

		/// <summary>
		/// Resolves the registered clipboard format id by name, registering the name if needed, and
		/// delegates.
		/// </summary>
		private void SetDWordData(string clipFormat, int value) {
			SetDWordData((ushort) DataFormats.GetFormat(clipFormat).Id, value);
		}
		
		/// <summary>
		/// Allocates a 4-byte movable HGLOBAL holding the value and passes it with fRelease set to
		/// true, so ownership of the memory goes to the receiving object under the
		/// IDataObject::SetData contract. The returned HRESULT is ignored.
		/// </summary>
		private void SetDWordData(ushort clipFormat, int value) {
			FORMATETC format = new FORMATETC();
				format.cfFormat = clipFormat;
				format.dwAspect = (int) DVASPECT.DVASPECT_CONTENT;
				format.lindex = -1;
				format.tymed = (int) TYMED.TYMED_HGLOBAL;
				format.ptd = IntPtr.Zero;				
			STGMEDIUM medium = new STGMEDIUM();
				medium.pUnkForRelease = IntPtr.Zero;
				medium.tymed = (int) TYMED.TYMED_HGLOBAL;
				medium.unionmember = Win32.GlobalAlloc(Win32.GMEM_MOVEABLE, 4);
				Marshal.WriteInt32(Win32.GlobalLock(medium.unionmember), value);
				Win32.GlobalUnlock(medium.unionmember);

			oleDataObject.SetData(ref format, ref medium, true);

		}

		private int GetDWordData(string clipFormat) {
			return GetDWordData((ushort) DataFormats.GetFormat(clipFormat).Id);
		}

		/// <summary>
		/// Returns -1 if the request fails or the medium is not a non-null HGLOBAL, which cannot be
		/// told apart from a stored value of 0xffffffff. The medium is not released after reading.
		/// </summary>
		private int GetDWordData(ushort clipFormat) {
			FORMATETC format = new FORMATETC();
				format.cfFormat = clipFormat;
				format.dwAspect = (int) DVASPECT.DVASPECT_CONTENT;
				format.lindex = -1;
				format.tymed = (int) TYMED.TYMED_HGLOBAL;
				format.ptd = IntPtr.Zero;
			STGMEDIUM medium = new STGMEDIUM();
			
			if (oleDataObject.GetData(ref format, ref medium) != Win32.S_OK) {
				return -1;
			}

			if (medium.tymed != (int) TYMED.TYMED_HGLOBAL || medium.unionmember == IntPtr.Zero) {
				return -1;
			}

			int result = Marshal.ReadInt32(Win32.GlobalLock(medium.unionmember));
			Win32.GlobalUnlock(medium.unionmember);
			return result;
		}

		/// <summary>
		/// Stores 1-byte placeholders so format queries and enumeration report both file formats.
		/// The real descriptor and content data are generated from the children in COM GetData,
		/// which checks these names before the store.
		/// </summary>
		public void SetHasFileData() {
			byte [] buffer = new byte[1];
			SetData(CFSTR_FILEDESCRIPTORW, buffer);
			SetData(CFSTR_FILECONTENTS, buffer);
		}
		
		/// <summary>
		/// Dispatch order: reject unusable tymeds, then special-case the Unicode descriptor and
		/// file content formats, then serve any other format through HGLOBAL, then IStream, and
		/// pass anything else to GetDataHere.
		/// </summary>
		int IOleDataObject.GetData(ref FORMATETC formatetc, ref STGMEDIUM medium) {
			string formatName = DataFormats.GetFormat((int) formatetc.cfFormat).Name;
			if(!GetTymedUseable(formatetc.tymed)) {
				return DV_E_TYMED;
			}
			
			if(formatName == CFSTR_FILEDESCRIPTORW) {
				// Each entry uses the marshalled size of the managed FileDescriptor. The
				// zero-filled block is 4 + size*count bytes, so 3 items need 4 + 3*size.
				int size = Marshal.SizeOf(typeof(FileDescriptor));
				medium.tymed = (int) TYMED.TYMED_HGLOBAL;
				medium.pUnkForRelease = IntPtr.Zero;

				if (!itemsCollected) {
					CollectItems(children, string.Empty);
					itemsCollected = true;
				}
				medium.unionmember = Win32.GlobalAlloc(Win32.GMEM_MOVEABLE | Win32.GMEM_ZEROINIT | Win32.GMEM_DDESHARE, 4 + (size * fdArray.Count));
				IntPtr dest = Win32.GlobalLock(new HandleRef(this, medium.unionmember));
				Marshal.WriteInt32(dest, fdArray.Count);
				dest = Win32.AdvancePtr(dest, 4);
				for (int i = 0; i < fdArray.Count; i++) {
					Marshal.StructureToPtr((FileDescriptor) fdArray[i], dest, false);
					dest = Win32.AdvancePtr(dest, size);
				}
				Win32.GlobalUnlock(new HandleRef(this, medium.unionmember));
				
				return Win32.S_OK;
			}

			if(formatName == CFSTR_FILECONTENTS) {
				// Items are collected only by a descriptor request, so a FileContents request made
				// before any descriptor request sees an empty list and gets DV_E_FORMATETC.
				if(formatetc.lindex < 0 || formatetc.lindex >= itemArray.Count) {
					return Win32.DV_E_FORMATETC;
				}
				medium.tymed = (int) TYMED.TYMED_ISTREAM;
				medium.pUnkForRelease = IntPtr.Zero;
				Stream stream = (itemArray[formatetc.lindex] as NSEItem).GetStream();
				if (stream == null) {
					// An item without a stream aborts only that request; other indices can still
					// succeed.
					return Win32.E_ABORT;
				}
				ManagedStreamWrapper sw = new ManagedStreamWrapper(stream);
				// Hands the shell a COM-callable IStream over the managed wrapper.
				medium.unionmember = Marshal.GetComInterfaceForObject(sw, typeof(IStream));
				
				// Add managed stream wrapper to list of streams to close when the drop completes
				streamList.Add(sw);

				return Win32.S_OK;
			}

			if((formatetc.tymed & (int) TYMED.TYMED_HGLOBAL) != 0) {
				medium.tymed = (int) TYMED.TYMED_HGLOBAL;
				// A 1-byte zeroed placeholder that the save routines either resize with
				// GlobalReAlloc or replace with a new allocation. On a failure result the current
				// handle is freed and cleared.
				medium.unionmember = Win32.GlobalAlloc(Win32.GMEM_MOVEABLE | Win32.GMEM_ZEROINIT | Win32.GMEM_DDESHARE, 1);
				medium.pUnkForRelease = IntPtr.Zero;

				if(medium.unionmember == IntPtr.Zero) {
					return E_OUTOFMEMORY;
				}
				
				int result = ((IOleDataObject) this).GetDataHere(ref formatetc, ref medium);
				if(result < 0) {
					Win32.GlobalFree(new HandleRef(this, medium.unionmember));
					medium.unionmember = IntPtr.Zero;
				}
				return result;
			}

			if((formatetc.tymed & (int) TYMED.TYMED_ISTREAM) != 0) {
				medium.tymed = (int) TYMED.TYMED_ISTREAM;
				medium.pUnkForRelease = IntPtr.Zero;

				// This path expects the stored data to be a byte array. Its bytes are copied into
				// a fresh HGLOBAL, and CreateStreamOnHGlobal is told to free that memory when the
				// stream is released.
				byte[] buffer = GetData(formatName) as byte[];
				IntPtr hGlobal = Win32.GlobalAlloc(Win32.GMEM_MOVEABLE | Win32.GMEM_ZEROINIT | Win32.GMEM_DDESHARE, buffer.Length);
				IntPtr pGlobal = Win32.GlobalLock(new HandleRef(this, hGlobal));
				Marshal.Copy(buffer, 0, pGlobal, buffer.Length);
				Win32.GlobalUnlock(new HandleRef(this, hGlobal));
				IntPtr ptr = IntPtr.Zero;
				Win32.CreateStreamOnHGlobal(hGlobal, true, ref ptr);
				medium.unionmember = ptr;
				return Win32.S_OK;
			}

			// Reached only when neither HGLOBAL nor IStream was requested, so
			// GetDataIntoOleStructs returns DV_E_FORMATETC for an absent format and DV_E_TYMED
			// otherwise.
			medium.tymed = formatetc.tymed;
			return ((IOleDataObject) this).GetDataHere(ref formatetc, ref medium);
		}

		/// <summary>
		/// Picks the encoding by data type and then by format name. A Stream is copied verbatim.
		/// Text, Rtf, Html and OemText become ANSI strings, and UnicodeText becomes UTF-16.
		/// FileDrop becomes a DROPFILES block, and the old FileName formats carry only the first
		/// path. Anything serializable, including byte arrays, goes through SaveObjectToHandle. Any
		/// other data returns E_FAIL.
		/// </summary>
		private int SaveDataToHandle(object data, string format, ref STGMEDIUM medium){
			int status = E_FAIL;
			if(data is Stream) {
				return SaveStreamToHandle(ref medium.unionmember, (Stream) data);
			} else {
				if(format.Equals(DataFormats.Text) || format.Equals(DataFormats.Rtf) || format.Equals(DataFormats.Html) || format.Equals(DataFormats.OemText)) {
					return SaveStringToHandle(medium.unionmember, data.ToString(), false);
				}
				if(format.Equals(DataFormats.UnicodeText)) {
					return SaveStringToHandle(medium.unionmember, data.ToString(), true);
				}
				if(format.Equals(DataFormats.FileDrop)) {
					return SaveFileListToHandle(medium.unionmember, (string[]) data);
				}
				if(format.Equals(CF_DEPRECATED_FILENAME)) {
					string[] files = (string[]) data;
					return SaveStringToHandle(medium.unionmember, files[0], false);
				}
				if(format.Equals(CF_DEPRECATED_FILENAMEW)) {
					string[] files = (string[]) data;
					return SaveStringToHandle(medium.unionmember, files[0], true);
				}
				// An Image under the Dib format is refused with DV_E_TYMED; non-image Dib data
				// falls through to the serializable check.
				if(format.Equals(DataFormats.Dib) && data is Image) {					
					return DV_E_TYMED;
				} else {
					if(format.Equals(DataFormats.Serializable) || data is System.Runtime.Serialization.ISerializable || (data != null && data.GetType().IsSerializable)) {
						return SaveObjectToHandle(ref medium.unionmember, data);
					}
				}
			}
			return status;
		}

		/// <summary>
		/// A byte array is copied raw into the resized existing handle, which is how the 4-byte
		/// drop-effect arrays reach the shell unchanged. Any other object is written as the ID
		/// prefix followed by BinaryFormatter output into a newly allocated handle.
		/// </summary>
		private int SaveObjectToHandle(ref IntPtr handle, object data) {
			byte[] dataBytes = data as byte[];
			if(dataBytes != null) {

				handle = Win32.GlobalReAlloc(new HandleRef(this, handle), dataBytes.Length, Win32.GMEM_MOVEABLE | Win32.GMEM_DDESHARE);

				IntPtr ptr = Win32.GlobalLock(new HandleRef(this, handle));
				Marshal.Copy(dataBytes, 0, ptr, dataBytes.Length);
				Win32.GlobalUnlock(new HandleRef(this, handle));
				return Win32.S_OK;
			} else {
				Stream memoryStream = new MemoryStream();
				BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
				binaryWriter.Write(serializedObjectID);

				BinaryFormatter serializer = new BinaryFormatter();
				serializer.Serialize(memoryStream, data);

				return SaveStreamToHandle(ref handle, memoryStream);
			}
		}
		
		/// <summary>
		/// Replaces the caller's handle with a new allocation sized to the whole stream, and copies
		/// the stream from position 0 with a single Read.
		/// </summary>
		private int SaveStreamToHandle(ref IntPtr handle, Stream stream) {
			int length = (int) stream.Length;
			handle = Win32.GlobalAlloc(Win32.GMEM_MOVEABLE | Win32.GMEM_DDESHARE, length);
			if (handle == IntPtr.Zero) {
				return E_OUTOFMEMORY;
			}

			IntPtr ptr = Win32.GlobalLock(new HandleRef(this, handle));
			if (ptr == IntPtr.Zero) {
				return E_OUTOFMEMORY;
			}
			try {
				byte[] buffer = new byte[length];
				stream.Position = 0;
				stream.Read(buffer, 0, length);
				Marshal.Copy(buffer, 0, ptr, length);
			}
			finally {
				Win32.GlobalUnlock(new HandleRef(this, handle));
			}
			return Win32.S_OK;
		}

		/// <summary>
		/// Resizes the existing handle to fit the string plus a terminator. In Unicode mode, "ab"
		/// needs 2*2+2 = 6 bytes, and the zero-initialised tail supplies the terminator. In ANSI
		/// mode, a first conversion call with a null buffer measures the bytes in the system ANSI
		/// code page, a second call converts, and an explicit zero is written after them.
		/// </summary>
		private int SaveStringToHandle(IntPtr handle, string str, bool unicode) {
			if (handle == IntPtr.Zero) {
				return E_INVALIDARG;
			}
			IntPtr ptr = IntPtr.Zero;
			if(unicode) {
				int bytes = (str.Length * 2) + 2;
				ptr = Win32.GlobalReAlloc(new HandleRef(this, handle), bytes, Win32.GMEM_MOVEABLE | Win32.GMEM_ZEROINIT | Win32.GMEM_DDESHARE);
				if (ptr == IntPtr.Zero) {
					return E_OUTOFMEMORY;
				}
				IntPtr temp = Win32.GlobalLock(new HandleRef(this, ptr));
				if (temp == IntPtr.Zero) {
					return E_OUTOFMEMORY;
				}

				char[] chars = str.ToCharArray(0, str.Length);
				Win32.CopyMemoryW(temp, chars, chars.Length * 2);
			} else {
				int bytes = Win32.WideCharToMultiByte(Win32.CP_ACP, 0, str, str.Length, null, 0, IntPtr.Zero, IntPtr.Zero);
				byte[] encodedBytes = new byte[bytes];
				Win32.WideCharToMultiByte(Win32.CP_ACP, 0, str, str.Length, encodedBytes, encodedBytes.Length, IntPtr.Zero, IntPtr.Zero);
				ptr = Win32.GlobalReAlloc(new HandleRef(this, handle), bytes + 1, Win32.GMEM_MOVEABLE | Win32.GMEM_ZEROINIT | Win32.GMEM_DDESHARE);
				if(ptr == IntPtr.Zero) {
					return E_OUTOFMEMORY;
				}

				IntPtr temp = Win32.GlobalLock(new HandleRef(this, ptr));
				if (temp == IntPtr.Zero) {
					return E_OUTOFMEMORY;
				}
				Win32.CopyMemory(temp, encodedBytes, bytes);
				Marshal.Copy(new byte[] {0}, 0, (IntPtr) ((long) temp + bytes), 1);
			}
			if (ptr != IntPtr.Zero) {
				Win32.GlobalUnlock(new HandleRef(this, ptr));
			}

			return Win32.S_OK;
		}
		
		/// <summary>
		/// Gives the string's length in marshalled characters. On 2-byte-character systems this is
		/// the char count. Otherwise lstrlen gives the byte count; because lstrlen stops at a null,
		/// strings containing nulls are measured in pieces.
		/// </summary>
		internal static int GetPInvokeStringLength(string s) {
			if (s == null) {
				return 0;
			}
			if (Marshal.SystemDefaultCharSize == 2) {
				return s.Length;
			}
			if (s.Length == 0) {
				return 0;
			}
			if (s.IndexOf((char) 0) > -1) {
				return GetEmbeddedNullStringLengthAnsi(s);
			}
			return Win32.lstrlen(s);
		}

		/// <summary>
		/// Splits at each null and adds one for it. For "a\0bc": 1 for "a", 2 for "bc" and 1 for
		/// the null, giving 4.
		/// </summary>
		private static int GetEmbeddedNullStringLengthAnsi(string s) {
			int index = s.IndexOf((char) 0);
			if (index > -1) {
				string temp = s.Substring(0, index);
				string rest = s.Substring(index + 1);
				return GetPInvokeStringLength(temp) + GetEmbeddedNullStringLengthAnsi(rest) + 1;
			}
			return GetPInvokeStringLength(s);			
		}

		/// <summary>
		/// Writes a DROPFILES block: a 20-byte header of five ints (file list offset 20, point x
		/// and y, fNC, and fWide set to -1 for Unicode), then each path null-terminated, then one
		/// more null. For example, two Unicode paths "a" and "bc" need 20 + 4 + 6 + 2 = 32 bytes. A
		/// null or empty list returns S_OK without writing anything.
		/// </summary>
		private int SaveFileListToHandle(IntPtr handle, string[] files) {
			if(files != null) {
				if (files.Length < 1) {
					return Win32.S_OK;
				}
				if (handle == IntPtr.Zero) {
					return E_INVALIDARG;
				}
				bool unicode = Marshal.SystemDefaultCharSize != 1;
				IntPtr temp = IntPtr.Zero;
				int prefixSize = 20;
				
				int bytes = prefixSize;

				if(unicode) {
					for(int i = 0; i < files.Length; i++)
						bytes += (files[i].Length + 1) * 2;
					bytes += 2;
				} else {
					for(int i = 0; i < files.Length; i++)
						bytes += GetPInvokeStringLength(files[i]) + 1;
					bytes ++;
				}


				IntPtr ptr = Win32.GlobalReAlloc(new HandleRef(this, handle), bytes, Win32.GMEM_MOVEABLE | Win32.GMEM_DDESHARE);
				if (ptr == IntPtr.Zero) {
					return E_OUTOFMEMORY;
				}
				IntPtr temp2 = Win32.GlobalLock(new HandleRef(this, ptr));
				if (temp2 == IntPtr.Zero) {
					return E_OUTOFMEMORY;
				}
				temp = temp2;
				int[] ntemp = new int[5] {prefixSize,0,0,0,0};
				if (unicode) {
					ntemp[4] = -1;
				}
				Marshal.Copy(ntemp, 0, temp, ntemp.Length);				
				temp = (IntPtr) ((long) temp + prefixSize);

				for(int i = 0; i < files.Length; i++)
					if(unicode) {
						Win32.CopyMemoryW(temp, files[i], files[i].Length * 2);
						temp = (IntPtr) ((long) temp + files[i].Length * 2);
						Marshal.Copy(new byte[2], 0, temp, 2);
						temp = (IntPtr) ((long) temp + 2);
					} else {
						int length = GetPInvokeStringLength(files[i]);
						Win32.CopyMemoryA(temp, files[i], length);
						temp = (IntPtr) ((long) temp + length);
						Marshal.Copy(new byte[1], 0, temp, 1);
						temp = (IntPtr) ((long) temp + 1);
					}

				if(unicode) {
					Marshal.Copy(new char[] {(char) 0}, 0, temp, 1);
					temp = (IntPtr) ((long) temp + 2);
				} else {
					Marshal.Copy(new byte[1], 0, temp, 1);
					temp = (IntPtr) ((long) temp + 1);
				}
				Win32.GlobalUnlock(new HandleRef(this, ptr));
			}
			return Win32.S_OK;
		}

		/// <summary>
		/// Requires both the requested and the medium tymeds to be usable, the format to be present
		/// in the local store, and HGLOBAL to be among the requested tymeds.
		/// </summary>
		private int GetDataIntoOleStructs(ref FORMATETC formatetc, ref STGMEDIUM medium) {
			if(GetTymedUseable(formatetc.tymed)) {
				if(GetTymedUseable(medium.tymed)) {
					string format = DataFormats.GetFormat((int) formatetc.cfFormat).Name;
					if(!GetDataPresent(format)) {
						return DV_E_FORMATETC;
					}

					object data = GetData(format);
					if((formatetc.tymed & (int) TYMED.TYMED_HGLOBAL) != 0) {
						return SaveDataToHandle(data, format, ref medium);
					} else {
						return DV_E_TYMED;
					}
				} else {
					return DV_E_TYMED;
				}
			} else {
				return DV_E_TYMED;
			}
		}

		int IOleDataObject.GetDataHere(ref FORMATETC pformatetc, ref STGMEDIUM pmedium) {
			return GetDataIntoOleStructs(ref pformatetc, ref pmedium);
		}

		/// <summary>
		/// Accepts only the content aspect. A zero clipboard format gives S_FALSE. Otherwise the
		/// answer depends on the local store, so the file formats are reported only after
		/// SetHasFileData.
		/// </summary>
		int IOleDataObject.QueryGetData(ref FORMATETC formatetc) {
			if(formatetc.dwAspect != (int) DVASPECT.DVASPECT_CONTENT) {
				return DV_E_DVASPECT;
			} else {
				if(!GetTymedUseable(formatetc.tymed)) {
					return DV_E_TYMED;
				}

				if(formatetc.cfFormat == 0) {
					return Win32.S_FALSE;
				}

				if(!GetDataPresent(DataFormats.GetFormat((int) formatetc.cfFormat).Name)) {
					return DV_E_FORMATETC;
				}
				
				return Win32.S_OK;
			}
		}

		/// <summary>
		/// Always reports that the canonical format equals the requested one, and leaves the output
		/// structure unwritten.
		/// </summary>
		int IOleDataObject.GetCanonicalFormatEtc(ref FORMATETC pformatectIn, ref FORMATETC pformatetcOut) {
			return DATA_S_SAMEFORMATETC;
		}

		/// <summary>
		/// A tymed mismatch between format and medium returns S_FALSE without storing anything. For
		/// HGLOBAL media, the full GlobalSize bytes are copied into the store. The three feedback
		/// formats are also read as a DWORD and, outside an async operation, restart the timer. For
		/// IStream media, the stream's reported size is read into a buffer and stored.
		/// </summary>
		int IOleDataObject.SetData(ref FORMATETC pformatetc, ref STGMEDIUM pmedium, bool fRelease) {
			string strFormat = DataFormats.GetFormat((int) pformatetc.cfFormat).Name;
			if (pformatetc.tymed != pmedium.tymed) {
				return Win32.S_FALSE;
			}
			if((pformatetc.tymed & (int) TYMED.TYMED_HGLOBAL) != 0) {
				int size = Win32.GlobalSize(new HandleRef(this, pmedium.unionmember));
				IntPtr source = Win32.GlobalLock(new HandleRef(this, pmedium.unionmember));
				byte[] buffer = new byte[size];
				Marshal.Copy(source, buffer, 0, size);
				if (strFormat == CFSTR_PERFORMEDDROPEFFECT) {
					source = Win32.GlobalLock(new HandleRef(this, pmedium.unionmember));
					performedDropEffect = (uint) Marshal.ReadInt32(source);
					if (inOperation == 0) {
						ResetTimer();
					}
				} else if (strFormat == CFSTR_LOGICALPERFORMEDDROPEFFECT) {
					source = Win32.GlobalLock(new HandleRef(this, pmedium.unionmember));
					logicalPerformedDropEffect = (uint) Marshal.ReadInt32(source);
					if (inOperation == 0) {
						ResetTimer();
					}
				} else if (strFormat == CFSTR_PASTESUCCEEDED) {
					source = Win32.GlobalLock(new HandleRef(this, pmedium.unionmember));
					pasteSucceeded = (uint) Marshal.ReadInt32(source);
					if (inOperation == 0) {
						ResetTimer();
					}
				}

				dataObject.SetData(strFormat, buffer);

				Win32.GlobalUnlock(new HandleRef(this, pmedium.unionmember));
			} else if((pformatetc.tymed & (int) TYMED.TYMED_ISTREAM) != 0) {
				System.Runtime.InteropServices.ComTypes.IStream istream = Marshal.GetObjectForIUnknown(pmedium.unionmember) as System.Runtime.InteropServices.ComTypes.IStream;
				System.Runtime.InteropServices.ComTypes.STATSTG iStat = new System.Runtime.InteropServices.ComTypes.STATSTG();
				istream.Stat(out iStat, 1);
				byte[] byteBuffer = new byte[iStat.cbSize];
				istream.Read(byteBuffer, (int) iStat.cbSize, IntPtr.Zero);
				dataObject.SetData(strFormat, byteBuffer);
			}
			return Win32.S_OK;
		}
		
		/// <summary>
		/// Reads the CLSID stored by the drop target. Returns Guid.Empty when nothing is stored or
		/// the data is not a byte array.
		/// </summary>
		public Guid TargetCLSID {
			get {
				byte [] guid = dataObject.GetData(CFSTR_TARGETCLSID) as byte[];
				if(guid != null) {
					return new Guid(guid);
				}
				return Guid.Empty;
			}
		}

		public bool IsDropTargetRecycleBin() {
			if(TargetCLSID.Equals(Win32.CLSID_RecycleBin)) {
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Builds an enumerator over this object's formats, whatever the direction, and writes its
		/// interface pointer into the caller's out slot.
		/// </summary>
		int IOleDataObject.EnumFormatEtc(int dwDirection, IntPtr dw) {
			DataFormatEnumerator dfe = new DataFormatEnumerator((IDataObject) this);
			Marshal.WriteIntPtr(dw, Marshal.GetComInterfaceForObject(dfe, typeof(IEnumFORMATETC)));
			return Win32.S_OK;
		}

		/// <summary>
		/// Advise sinks are not supported; the connection cookie is zeroed.
		/// </summary>
		int IOleDataObject.DAdvise(ref FORMATETC pformatetc, uint advf, IntPtr pAdvSink, out uint pdwConnection) {
			pdwConnection = 0;
			return Win32.E_NOTIMPL;
		}
				
		int IOleDataObject.DUnadvise(uint dwConnection) {
			return Win32.E_NOTIMPL;
		}
	
		int IOleDataObject.EnumDAdvise(ref IntPtr ppenumAdvise) {
			return Win32.E_NOTIMPL;
		}

		/// <summary>
		/// The managed IDataObject members below forward unchanged to the inner store.
		/// </summary>
		public object GetData(Type format) {
			return dataObject.GetData(format);
		}

		public object GetData(string format) {
			return dataObject.GetData(format);
		}

		public object GetData(string format, bool autoConvert) {
			return dataObject.GetData(format, autoConvert);
		}

		public bool GetDataPresent(Type format) {
			return dataObject.GetDataPresent(format);
		}

		public bool GetDataPresent(string format) {
			return dataObject.GetDataPresent(format);
		}

		public bool GetDataPresent(string format, bool autoConvert) {
			return dataObject.GetDataPresent(format, autoConvert);
		}

		public string[] GetFormats() {
			return dataObject.GetFormats();
		}

		public string[] GetFormats(bool autoConvert) {
			return dataObject.GetFormats(autoConvert);
		}

		public void SetData(object data) {
			dataObject.SetData(data);
		}

		public void SetData(Type format, object data) {
			dataObject.SetData(format, data);
		}

		public void SetData(string format, object data) {
			dataObject.SetData(format, data);
		}

		public void SetData(string format, bool autoConvert, object data) {
			dataObject.SetData(format, autoConvert, data);
		}		
		
		/// <summary>
		/// Stores the shell's mode flag verbatim, so GetAsyncMode returns whatever the shell last
		/// set.
		/// </summary>
		int IAsyncOperation.SetAsyncMode(int fDoOpAsync) {
			isAsync = fDoOpAsync;
			return Win32.S_OK;
		}
		
		int IAsyncOperation.GetAsyncMode(ref int pfIsOpAsync) {
			pfIsOpAsync = isAsync;
			return Win32.S_OK;
		}
		
		/// <summary>
		/// Marks an async operation as running, which stops feedback writes from restarting the
		/// timer.
		/// </summary>
		int IAsyncOperation.StartOperation(IntPtr pbcReserved) {
			inOperation = -1;
			return Win32.S_OK;
		}
		
		int IAsyncOperation.InOperation(ref int pfInAsyncOp) {
			pfInAsyncOp = inOperation;
			return Win32.S_OK;
		}

		/// <summary>
		/// Clears the running flag and restarts the timer, so OnTimedEvent fires 500 ms later even
		/// if every feedback write came during the operation.
		/// </summary>
		int IAsyncOperation.EndOperation(int hResult, IntPtr pbcReserved, uint dwEffects) {
			inOperation = 0;
			ResetTimer();
			return Win32.S_OK;
		}

		/// <summary>
		/// Maps the flag to the COM BOOL values returned by GetAsyncMode.
		/// </summary>
		public void EnableAsyncMode(bool enable) {
			isAsync = enable ? -1 : 0;
		}
	}
}
