/*
 * Represents one item of a shell namespace extension and answers the shell's COM queries for it:
 * icon location and extraction, info tips, thumbnails and property values. Each query is forwarded
 * to a virtual method that subclasses override, and the base versions return empty or neutral
 * results. The shell identifies an item by a PIDL built from the bytes its Serialize override
 * writes. SerializeInt wraps those bytes for one level, and GetLPIFQ chains the blocks of every
 * ancestor up to a folder holding a root PIDL. Icon and thumbnail requests come in pairs:
 * GetIconLocation and GetLocation store event args in instance fields that the later Extract calls
 * read, so they must run first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using log4net;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using LogicNP.EZNamespaceExtensions.PropertySystem;

namespace LogicNP.EZNamespaceExtensions
{
  [Guid("7fc15bfb-b668-47e2-807a-2c3e565e2f15")]
  public class NSEItem : IExtractIconW, IExtractIconA, IQueryInfo, IExtractImage, IExtractImage2, IPropertyStore
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof(NSEItem));
    /// <summary>
    /// Shared by every item. It holds the status-icon property list set in the static constructor
    /// and the sync state of whichever item GetValue last queried.
    /// </summary>
    private static readonly MemoryPropertyStore MemoryPropStore = new MemoryPropertyStore();
    /// <summary>
    /// Created only on Windows 7 or later. While it is null the IPropertyStore members report one
    /// property, an empty key and S_FALSE.
    /// </summary>
    protected static IPropertyStore ItemPropertyStore;
    private static readonly bool IsWin7OrHigher = Win32.IsWin7OrHigher;

    internal NSEFolder parentFolder;
    /// <summary>
    /// Set by each IExtractIcon GetIconLocation call and read by the matching Extract call to learn
    /// which extraction mode the subclass chose.
    /// </summary>
    private GetIconFileAndIndexEventArgs iconE;
    /// <summary>
    /// Set by GetLocationImpl and consumed by ExtractImpl, so a thumbnail extract sees the values
    /// of the most recent GetLocation call, or null if there was none.
    /// </summary>
    private GetThumbnailEventArgs thumbnailE;

    static NSEItem()
    {
      // On older systems neither store is filled and ItemPropertyStore stays null.
      if (IsWin7OrHigher)
      {
        MemoryPropStore.SetValue(PropertySystem.System.PropList.StatusIcons, "prop:Renlenia.Sync.State");
        MemoryPropStore.SetValue(PropertySystem.System.PropList.StatusIconsDisplayFlag, 2u);
        int hr = PropertySystem.PropertySystem.PSCreateMemoryPropertyStore(typeof(IPropertyStore).GUID, out ItemPropertyStore);
        // A failure here escapes the static constructor, so it surfaces as a
        // TypeInitializationException the first time NSEItem is used.
        if (hr != 0)
          throw new Win32Exception(string.Format("Unable to create memory property store, error code: {0}", hr));
      }
    }

    /// <summary>
    /// GetValue uses these keys: a query for the UI-state key calls GetSyncStatus afresh and stores
    /// the result under the state key.
    /// </summary>
    protected PropertyKey NsSyncStatePropKey = new PropertyKey(NsPropertyConstants.NsSycnStateFormatId, NsPropertyConstants.NsSyncStatePropId);
    protected PropertyKey NsSyncUiStatePropKey = new PropertyKey(NsPropertyConstants.NsSycnStateFormatId, NsPropertyConstants.NsSyncUiStatePropId);

    protected internal NSEItem()
    {
    }

    /// <summary>
    /// Builds a single-level relative PIDL for this item in COM task memory, or through the
    /// delegate's allocator when the parent folder has one. The layout is a 2-byte size, the
    /// constant 31802 at offset 2, the serialized bytes from offset 4, padding up to a multiple of
    /// 4, then a 2-byte zero terminator. The caller frees the result; on any exception the method
    /// logs and returns IntPtr.Zero.
    /// </summary>
    internal IntPtr SerializeInt()
    {
      if (null != parentFolder?.delegateFolderMalloc)
        return SerializeIntDelegateFolder(parentFolder.delegateFolderMalloc);

      BinaryWriter writer = null;
      IntPtr hHeap = IntPtr.Zero;
      try
      {
        MemoryStream memoryStream = new MemoryStream(200);
        writer = new BinaryWriter(memoryStream);
        this.Serialize(writer);
        int serializedItemLength = (int)memoryStream.Length;
        // Padding to the next multiple of 4: for 10 serialized bytes i is 2, the block is 6+10+2 =
        // 18 bytes, the size field holds 16 and the terminator sits at offset 16. For 8 bytes i is
        // 0, the block is 14 bytes and the terminator is at 12.
        int i = serializedItemLength % 4;
        if (i != 0) i = 4 - (serializedItemLength % 4);
        hHeap = Marshal.AllocCoTaskMem(6 + serializedItemLength + i);
        // The size field counts header, data and padding but not the terminator that ends the
        // list.
        Marshal.WriteInt16(hHeap, (short)(serializedItemLength + 4 + i));
        Marshal.WriteInt16(hHeap, 2, (short)31802);
        Marshal.Copy(memoryStream.GetBuffer(), 0, Win32.AdvancePtr(hHeap, 4), serializedItemLength);
        Marshal.WriteInt16(hHeap, serializedItemLength + 4 + i, 0);
      }
      catch (Exception ex)
      {
        Log.Warn(ex);
        hHeap = IntPtr.Zero;
      }
      finally
      {
        // Closing the writer also closes the MemoryStream; the bytes were already copied into
        // unmanaged memory by then.
        if (null != writer) writer.Close();
      }
      return hHeap;
    }

    /// <summary>
    /// Uses the same item layout as SerializeInt, but allocates through the delegate folder's
    /// IMalloc and starts writing 4 bytes into the block Alloc returns.
    /// </summary>
    internal IntPtr SerializeIntDelegateFolder(IMalloc delegateFolderMalloc)
    {
      BinaryWriter writer = null;
      IntPtr hHeap = IntPtr.Zero;
      try
      {
        MemoryStream memoryStream = new MemoryStream(200);
        writer = new BinaryWriter(memoryStream);
        this.Serialize(writer);
        int serializedItemLength = (int)memoryStream.Length;
        int i = serializedItemLength % 4;
        if (i != 0) i = 4 - (serializedItemLength % 4);
        hHeap = delegateFolderMalloc.Alloc(4 + serializedItemLength + i);
        IntPtr mydelegateFolderPtr = Win32.AdvancePtr(hHeap, 4);
        Marshal.WriteInt16(mydelegateFolderPtr, (short)(serializedItemLength + 4 + i));
        Marshal.WriteInt16(mydelegateFolderPtr, 2, (short)31802);
        Marshal.Copy(memoryStream.GetBuffer(), 0, Win32.AdvancePtr(mydelegateFolderPtr, 4), serializedItemLength);
      }
      catch (Exception ex)
      {
        Log.Warn(ex);
        hHeap = IntPtr.Zero;
      }
      finally
      {
        if (null != writer) writer.Close();
      }
      return hHeap;
    }

    /// <summary>
    /// Writes the data that identifies this item inside its PIDL. The base writes nothing, which
    /// yields a 6-byte block whose size field is 4.
    /// </summary>
    public virtual void Serialize(BinaryWriter writer)
    {
    }

    /// <summary>
    /// Asks the subclass, through GetIconFileAndIndex, where the icon comes from and reports that
    /// to the shell, keeping the chosen mode in iconE for Extract. Mode None, or an empty file in
    /// IconFileAndIndex mode, returns S_FALSE. Every mode except IconFileAndIndex sets
    /// GIL_NOTFILENAME, so the shell calls Extract instead of reading the string as a file path.
    /// </summary>
    int IExtractIconW.GetIconLocation(uint uFlags, IntPtr szIconFile, int cchMax, out int piIndex, out uint pwFlags)
    {
      piIndex = 0;
      pwFlags = 0;

      try
      {
        this.iconE = new GetIconFileAndIndexEventArgs((IconExtractFlags)uFlags);
        this.GetIconFileAndIndex(this.iconE);

        if (this.iconE.IconExtractMode == IconExtractMode.None)
          return Win32.S_FALSE;
        else if (this.iconE.IconExtractMode == IconExtractMode.IconFileAndIndex)
        {
          if (this.iconE.IconFile == string.Empty)
            return Win32.S_FALSE;
          piIndex = this.iconE.IconIndex;
          Win32.StringCopyToUnmanagedMemW(this.iconE.IconFile, szIconFile, (uint)cchMax);
        }
        else if (this.iconE.IconExtractMode == IconExtractMode.Icons)
        {
          pwFlags = (uint)GetIconLocationFlags.GIL_NOTFILENAME;
          piIndex = this.iconE.IconIndex;
          Win32.StringCopyToUnmanagedMemW(this.iconE.IconFile, szIconFile, (uint)cchMax);
        }
        else if (this.iconE.IconExtractMode == IconExtractMode.FromManagedResource)
        {
          pwFlags = (uint)GetIconLocationFlags.GIL_NOTFILENAME;
          piIndex = 0;
          Win32.StringCopyToUnmanagedMemW(this.iconE.IconFile, szIconFile, (uint)cchMax);
        }
        else if (this.iconE.IconExtractMode == IconExtractMode.SystemImageListIndexSpecified)
        {
          pwFlags = (uint)GetIconLocationFlags.GIL_NOTFILENAME;
          piIndex = this.iconE.IconIndex;
          // Both system-image-list modes hand back "*" as the location, with the image-list index
          // in piIndex.
          Win32.StringCopyToUnmanagedMemW("*", szIconFile, (uint)cchMax);
        }
        else if (this.iconE.IconExtractMode == IconExtractMode.SystemImageListIndexFromPath)
        {
          pwFlags = (uint)GetIconLocationFlags.GIL_NOTFILENAME;
          // Bit 0 of uFlags is GIL_OPENICON; when it is set, 2 rather than 0 is passed to
          // SysIconIndexFromPath.
          piIndex = Win32.SysIconIndexFromPath(this.iconE.IconFile, (uFlags & 1) == 0 ? 0u : 2u);
          Win32.StringCopyToUnmanagedMemW("*", szIconFile, (uint)cchMax);
        }
      }
      catch (Exception ex)
      {
        Log.Warn(ex);
        // Any exception is logged and reported as S_FALSE, with piIndex and pwFlags left at 0.
        return Win32.S_FALSE;
      }
      return 0;
    }

    /// <summary>
    /// Relies on the iconE set by the preceding GetIconLocation call. IconFileAndIndex returns
    /// S_FALSE so the shell extracts from the file itself. FromManagedResource loads the icon from
    /// this type's assembly, and every other mode delegates to GetIcons.
    /// </summary>
    int IExtractIconW.Extract(IntPtr pszFile, uint nIconIndex, ref IntPtr phiconLarge, ref IntPtr phiconSmall, uint nIconSize)
    {
      try
      {
        if (this.iconE.iconExtractMode == IconExtractMode.IconFileAndIndex) return Win32.S_FALSE;
        if (this.iconE.iconExtractMode == IconExtractMode.FromManagedResource)
        {
          phiconLarge = phiconSmall = IntPtr.Zero;
          // The low word of nIconSize is the large size and the high word the small size, so
          // 0x00100020 gives a large size of 32 and a small size of 16.
          int iconSize = (int)Win32.HIWORD(nIconSize);
          int iconLargeSize = (int)Win32.LOWORD(nIconSize);
          // Without a comma the string names a manifest resource stream. With one, the text before
          // the comma, minus ".resources", is the ResourceManager base name and the rest is the
          // key: "App.Icons.resources,Folder" gives base "App.Icons" and key "Folder".
          int iCommaIndex = this.iconE.IconFile.IndexOf(',');
          Icon icon = null;

          if (-1 == iCommaIndex)
          {
            Stream stream = GetType().Assembly.GetManifestResourceStream(this.iconE.IconFile);
            if (null != stream)
            {
              icon = new Icon(stream);
              stream.Close();
            }
          }
          else
          {
            string resourceName = this.iconE.IconFile.Substring(0, iCommaIndex).Replace(".resources", "");
            string resourceKeyString = this.iconE.IconFile.Substring(iCommaIndex + 1);
            ResourceManager resourceManager = new ResourceManager(resourceName, GetType().Assembly);
            icon = resourceManager.GetObject(resourceKeyString) as Icon;
            resourceManager.ReleaseAllResources();
          }

          if (null != icon)
          {
            // The shell receives the handles that Win32.CopyIcon produces, which lets both managed
            // Icon objects be disposed right away.
            phiconLarge = Win32.CopyIcon(icon.Handle, iconLargeSize, iconLargeSize);
            Icon icon16 = new Icon(icon, new System.Drawing.Size(iconSize, iconSize));
            phiconSmall = Win32.CopyIcon(icon16.Handle, 0, 0);
            icon16.Dispose();
            icon.Dispose();
          }
          else
            return Win32.S_FALSE;
        }
        else
        {
          phiconLarge = phiconSmall = IntPtr.Zero;
          int iconSize = (int)Win32.HIWORD(nIconSize);
          int iconLargeSize = (int)Win32.LOWORD(nIconSize);
          GetIconsEventArgs getIconsE = new GetIconsEventArgs(iconSize, iconLargeSize);
          this.GetIcons(getIconsE);

          // A handle the subclass leaves at zero stays zero, so either output may be empty.
          if (getIconsE.HLargeIcon != IntPtr.Zero)
            phiconLarge = getIconsE.HLargeIcon;
          if (getIconsE.HSmallIcon != IntPtr.Zero)
            phiconSmall = getIconsE.HSmallIcon;
        }
      }
      catch (Exception ex)
      {
        Log.Warn(ex);
        // Exceptions become E_FAIL, including the one raised when Extract runs before any
        // GetIconLocation and iconE is still null.
        return Win32.E_FAIL;
      }
      return 0;
    }

    /// <summary>
    /// The ANSI counterpart of the wide GetIconLocation. Apart from the ANSI string copies, it
    /// differs only in reporting index 1 for FromManagedResource.
    /// </summary>
    int IExtractIconA.GetIconLocation(uint uFlags, IntPtr szIconFile, int cchMax, out int piIndex, out uint pwFlags)
    {
      piIndex = 0;
      pwFlags = 0;

      try
      {
        this.iconE = new GetIconFileAndIndexEventArgs((IconExtractFlags)uFlags);
        this.GetIconFileAndIndex(this.iconE);

        if (this.iconE.IconExtractMode == IconExtractMode.None)
          return Win32.S_FALSE;
        else if (this.iconE.IconExtractMode == IconExtractMode.IconFileAndIndex)
        {
          if (this.iconE.IconFile == string.Empty)
            return Win32.S_FALSE;
          piIndex = this.iconE.IconIndex;
          Win32.StringCopyToUnmanagedMemA(this.iconE.IconFile, szIconFile, (uint)cchMax);
        }
        else if (this.iconE.IconExtractMode == IconExtractMode.Icons)
        {
          pwFlags = (uint)GetIconLocationFlags.GIL_NOTFILENAME;
          piIndex = this.iconE.IconIndex;
          Win32.StringCopyToUnmanagedMemA(this.iconE.IconFile, szIconFile, (uint)cchMax);
        }
        else if (this.iconE.IconExtractMode == IconExtractMode.FromManagedResource)
        {
          pwFlags = (uint)GetIconLocationFlags.GIL_NOTFILENAME;
          piIndex = 1;
          Win32.StringCopyToUnmanagedMemA(this.iconE.IconFile, szIconFile, (uint)cchMax);
        }
        else if (this.iconE.IconExtractMode == IconExtractMode.SystemImageListIndexSpecified)
        {
          pwFlags = (uint)GetIconLocationFlags.GIL_NOTFILENAME;
          piIndex = this.iconE.IconIndex;
          Win32.StringCopyToUnmanagedMemA("*", szIconFile, (uint)cchMax);
        }
        else if (this.iconE.IconExtractMode == IconExtractMode.SystemImageListIndexFromPath)
        {
          pwFlags = (uint)GetIconLocationFlags.GIL_NOTFILENAME;
          piIndex = Win32.SysIconIndexFromPath(this.iconE.IconFile, (uFlags & 1) == 0 ? 0u : 2u);
          Win32.StringCopyToUnmanagedMemA("*", szIconFile, (uint)cchMax);
        }
      }
      catch (Exception ex)
      {
        Log.Warn(ex);
        return Win32.S_FALSE;
      }
      return 0;
    }

    /// <summary>
    /// The ANSI counterpart of the wide Extract, with the same body.
    /// </summary>
    int IExtractIconA.Extract(IntPtr pszFile, uint nIconIndex, ref IntPtr phiconLarge, ref IntPtr phiconSmall, uint nIconSize)
    {
      try
      {
        if (this.iconE.iconExtractMode == IconExtractMode.IconFileAndIndex) return Win32.S_FALSE;
        if (this.iconE.iconExtractMode == IconExtractMode.FromManagedResource)
        {
          phiconLarge = phiconSmall = IntPtr.Zero;
          int iconSize = (int)Win32.HIWORD(nIconSize);
          int iconLargeSize = (int)Win32.LOWORD(nIconSize);
          int iCommaIndex = this.iconE.IconFile.IndexOf(',');
          Icon icon = null;

          if (-1 == iCommaIndex)
          {
            Stream stream = GetType().Assembly.GetManifestResourceStream(this.iconE.IconFile);
            if (null != stream)
            {
              icon = new Icon(stream);
              stream.Close();
            }
          }
          else
          {
            string resourceName = this.iconE.IconFile.Substring(0, iCommaIndex).Replace(".resources", "");
            string resourceKeyString = this.iconE.IconFile.Substring(iCommaIndex + 1);
            ResourceManager resourceManager = new ResourceManager(resourceName, GetType().Assembly);
            icon = resourceManager.GetObject(resourceKeyString) as Icon;
            resourceManager.ReleaseAllResources();
          }

          if (null != icon)
          {
            phiconLarge = Win32.CopyIcon(icon.Handle, iconLargeSize, iconLargeSize);
            Icon icon16 = new Icon(icon, new System.Drawing.Size(iconSize, iconSize));
            phiconSmall = Win32.CopyIcon(icon16.Handle, 0, 0);
            icon16.Dispose();
            icon.Dispose();
          }
          else
            return Win32.S_FALSE;
        }
        else
        {
          phiconLarge = phiconSmall = IntPtr.Zero;
          int iconSize = (int)Win32.HIWORD(nIconSize);
          int iconLargeSize = (int)Win32.LOWORD(nIconSize);
          GetIconsEventArgs getIconsE = new GetIconsEventArgs(iconSize, iconLargeSize);
          this.GetIcons(getIconsE);

          if (getIconsE.HLargeIcon != IntPtr.Zero)
            phiconLarge = getIconsE.HLargeIcon;
          if (getIconsE.HSmallIcon != IntPtr.Zero)
            phiconSmall = getIconsE.HSmallIcon;
        }
      }
      catch (Exception ex)
      {
        Log.Warn(ex);
        return Win32.E_FAIL;
      }
      return 0;
    }

    unsafe int IQueryInfo.GetInfoTip(uint uFlags, IntPtr* wpszInfoTip)
    {
      return GetInfoTipImpl(uFlags, wpszInfoTip);
    }

    /// <summary>
    /// Writes a COM-task-memory copy of GetInfoTip's text, which the caller frees. A null or empty
    /// tip returns S_OK with a null pointer; an exception returns S_FALSE.
    /// </summary>
    private unsafe int GetInfoTipImpl(uint uFlags, IntPtr* wpszInfoTip)
    {
      try
      {
        *wpszInfoTip = IntPtr.Zero;
        string infoTip = this.GetInfoTip();
        if (infoTip == null || infoTip == string.Empty) return 0;
        *wpszInfoTip = Marshal.StringToCoTaskMemUni(infoTip);
      }
      catch (Exception ex)
      {
        Log.Warn(ex);
        return Win32.S_FALSE;
      }
      return 0;
    }

    unsafe int IQueryInfo.GetInfoFlags(uint* nIconIndex)
    {
      return GetInfoFlagsImpl(nIconIndex);
    }

    /// <summary>
    /// Reports no flags and returns E_NOTIMPL.
    /// </summary>
    private unsafe int GetInfoFlagsImpl(uint* nIconIndex)
    {
      *nIconIndex = 0;
      return Win32.E_NOTIMPL;
    }

    /// <summary>
    /// Serves both IExtractImage interfaces. It sets the priority to int.MaxValue when a pointer is
    /// given and builds thumbnailE from the requested size, colour depth and flags. It then copies
    /// LocationKey into pszPathBuff and sets or clears IEIFLAG_CACHE according to the caching
    /// policy. A null LocationKey returns E_FAIL.
    /// </summary>
    private int GetLocationImpl(IntPtr pszPathBuff, uint cchMax, IntPtr pdwPriority, ref SIZE prgSize, int dwRecClrDepth, ref int pdwFlags)
    {
      try
      {
        if (!pdwPriority.Equals(IntPtr.Zero))
          Marshal.WriteInt32(pdwPriority, int.MaxValue);

        this.thumbnailE = new GetThumbnailEventArgs(prgSize.cx, prgSize.cy, dwRecClrDepth, (ThumbnailSettings)pdwFlags);
        if (this.thumbnailE.LocationKey == null) return Win32.E_FAIL;
        Win32.StringCopyToUnmanagedMemW(this.thumbnailE.LocationKey, pszPathBuff, cchMax);
        if (this.GetThumbnailCachingPolicy() == CachingPolicy.None)
          pdwFlags = pdwFlags & ~Win32.IEIFLAG_CACHE;
        else
          pdwFlags = pdwFlags | Win32.IEIFLAG_CACHE;
      }
      catch (Exception ex)
      {
        Log.Warn(ex);
        return Win32.S_FALSE;
      }
      return 0;
    }

    int IExtractImage.GetLocation(IntPtr pszPathBuff, uint cchMax, IntPtr pdwPriority, ref SIZE prgSize, int dwRecClrDepth, ref int pdwFlags)
    {
      return GetLocationImpl(pszPathBuff, cchMax, pdwPriority, ref prgSize, dwRecClrDepth, ref pdwFlags);
    }

    int IExtractImage2.GetLocation(IntPtr pszPathBuff, uint cchMax, IntPtr pdwPriority, ref SIZE prgSize, int dwRecClrDepth, ref int pdwFlags)
    {
      return GetLocationImpl(pszPathBuff, cchMax, pdwPriority, ref prgSize, dwRecClrDepth, ref pdwFlags);
    }

    /// <summary>
    /// Lets the subclass fill thumbnailE through GetThumbnail, then writes an HBITMAP to the
    /// shell's pointer. A raw handle is preferred; otherwise the Bitmap is converted with
    /// GetHbitmap and disposed. With neither it returns E_FAIL, and exceptions are logged.
    /// </summary>
    private int ExtractImpl(IntPtr hbmpThumbnail)
    {
      try
      {
        this.GetThumbnail(thumbnailE);
        IntPtr hBmpThumbnail = IntPtr.Zero;
        if (thumbnailE.hBmpthumbnail != IntPtr.Zero)
          hBmpThumbnail = thumbnailE.hBmpthumbnail;
        else if (thumbnailE.Thumbnail != null)
        {
          hBmpThumbnail = thumbnailE.thumbnail.GetHbitmap();
          thumbnailE.thumbnail.Dispose();
        }
        else return Win32.E_FAIL;
        Marshal.WriteIntPtr(hbmpThumbnail, hBmpThumbnail);
      }
      catch (Exception ex)
      {
        Log.Warn(ex);
      }
      return 0;
    }

    int IExtractImage.Extract(IntPtr hbmpThumbnail)
    {
      return ExtractImpl(hbmpThumbnail);
    }

    int IExtractImage2.Extract(IntPtr hbmpThumbnail)
    {
      return ExtractImpl(hbmpThumbnail);
    }

    /// <summary>
    /// Returns the current time unless overridden; GetDateStamp calls it only when caching is
    /// enabled.
    /// </summary>
    public virtual DateTime GetThumbnailDateTimeStamp()
    {
      return DateTime.Now;
    }

    /// <summary>
    /// With caching off the stamp is always the current time; otherwise it is the override's time,
    /// converted to a FILETIME value.
    /// </summary>
    int IExtractImage2.GetDateStamp(ref long pDateStamp)
    {
      try
      {
        DateTime dateTime;
        if (this.GetThumbnailCachingPolicy() == CachingPolicy.None)
          dateTime = DateTime.Now;
        else
          dateTime = this.GetThumbnailDateTimeStamp();
        pDateStamp = dateTime.ToFileTime();
      }
      catch (Exception ex)
      {
        Log.Warn(ex);
        return Win32.S_FALSE;
      }
      return 0;
    }

    /// <summary>
    /// None by default, which makes GetLocationImpl clear IEIFLAG_CACHE.
    /// </summary>
    public virtual CachingPolicy GetThumbnailCachingPolicy()
    {
      return CachingPolicy.None;
    }
    public virtual void GetIconFileAndIndex(GetIconFileAndIndexEventArgs e)
    {
    }
    public virtual void GetIcons(GetIconsEventArgs e)
    {
    }
    public virtual void DragEnter(NSEDragEventArgs e)
    {
    }
    public virtual void DragLeave(EventArgs e)
    {
    }
    public virtual void DragOver(NSEDragEventArgs e)
    {
    }
    public virtual void DragDrop(NSEDragEventArgs e)
    {
    }
    public virtual FileDescriptor GetFileDescriptor()
    {
      return null;
    }

    /// <summary>
    /// Sorting order for a column. An object of exactly type NSEItem sorts after any folder, and
    /// any other type sorts before an exact NSEItem. Otherwise both values are fetched with
    /// GetColumnValueEx and compared with VarCmp under the user's locale.
    /// </summary>
    public virtual int CompareTo( NSEItem otherItem, ShellColumn column )
    {
      if( this.GetType().Equals( typeof(NSEItem) ) )
      {
        if( otherItem is NSEFolder )
          return 1; // we're last
      }
      else if( otherItem.GetType().Equals( typeof( NSEItem ) ) )
      {
        return -1; // they're last
      }

      int result = 0;

      PropertySystem.VARIANT variantMe = new PropertySystem.VARIANT();
      variantMe.vt = PropertyType.VT_EMPTY;
      PropertySystem.VARIANT variantOther = new PropertySystem.VARIANT();
      variantOther.vt = PropertyType.VT_EMPTY;

      try
      {
        if( GetColumnValueEx( ref variantMe, column ) && otherItem.GetColumnValueEx( ref variantOther, column ) )
        {
          result = Win32.VarCmp( ref variantMe, ref variantOther, Win32.LOCALE_USER_DEFAULT, 0 );
          // VarCmp returns VARCMP_LT (0), VARCMP_EQ (1) or VARCMP_GT (2), and decrementing maps
          // these to -1, 0 and 1. A negative HRESULT passes through unchanged, and if either value
          // is missing the result stays 0.
          if( result >= 0 )
            --result;
        }
      }
      finally
      {
        // Runs even if the comparison throws, freeing whatever the two variants hold.
        Win32.VariantClear( ref variantMe );
        Win32.VariantClear( ref variantOther );
      }

      return result;
    }

    public virtual bool IsValid()
    {
      return true;
    }

    public virtual NSEItemAttributes GetAttributes(NSEItemAttributes requested)
    {
      return NSEItemAttributes.None;
    }

    public virtual Stream GetStream()
    {
      return null;
    }

    public virtual bool OnChangeName(ChangeNameEventArgs e)
    {
      return false;
    }
    /// <summary>
    /// The default value for every column is the display name, so the base CompareTo sorts by name
    /// as text.
    /// </summary>
    public virtual object GetColumnValue(ShellColumn column)
    {
      return this.GetDisplayName();
    }

    /// <summary>
    /// Stores the text of the column value's ToString() in the variant. A null value returns false
    /// and leaves the variant untouched.
    /// </summary>
    public virtual bool GetColumnValueEx( ref PropertySystem.VARIANT value, ShellColumn column )
    {
      object objvalue = this.GetColumnValue(column);
      if( objvalue != null )
      {
        value.SetValue( objvalue.ToString() );
        return true;
      }
      return false;
    }

    public virtual string GetInfoTip()
    {
      return this.GetDisplayName();
    }
    public virtual void GetOverlayIcon(GetOverlayIconEventArgs e)
    {
      e.OverlayIconType = OverlayIconType.None;
    }

    public virtual string GetDisplayName()
    {
      return string.Empty;
    }

    public virtual string GetDisplayNameEx(DisplayNameFlags flags)
    {
      return GetDisplayName();
    }

    public virtual int[] GetXPTaskPaneColumnIndices()
    {
      return new int[0];
    }
    public virtual int[] GetTileViewColumnIndices()
    {
      return new int[0];
    }
    public virtual int[] GetPreviewDetailsColumnIndices()
    {
      return new int[0];
    }
    /// <summary>
    /// Unlike the other column lists, the content view shows column 0 by default.
    /// </summary>
    public virtual int[] GetContentViewColumnIndices()
    {
      return new int[1] { 0 };
    }
    public virtual void GetThumbnail(GetThumbnailEventArgs e)
    {
    }

    // Parent folder of this item
    public NSEFolder ParentFolder
    {
      get { return this.parentFolder; }
      set { this.parentFolder = value; }
    }

    // Root folder of this item
    public NSEFolder RootFolder
    {
      // Walks ParentFolder up to the topmost item and returns it only if it is a folder holding a
      // root PIDL in rootLPIFQ. Items built outside a rooted tree get null.
      get
      {
        NSEItem item = this;
        // this item (as NSEItem) is by definition rootlevel, when parentFolder property is NOT set...
        while (item.ParentFolder != null)
          item = item.ParentFolder;
        NSEFolder root = item as NSEFolder;
        // only the folder has a LPIFQ pidl...
        if (root == null)
          return null;
        if (root.rootLPIFQ == null)
          // not root level, typically returned when items are created manually...
          return null;

        return root;
      }
    }

    /// <summary>
    /// Tells the shell this item is gone, sending RMDir for folders and ArtifactDeleted otherwise,
    /// using a freshly built absolute PIDL that is freed afterwards. Failures are only logged.
    /// </summary>
    public void Delete()
    {
      IntPtr lpifq = IntPtr.Zero;
      try
      {
        lpifq = this.LPIFQ;
        Win32.SHChangeNotify(this is NSEFolder ? ShellChangeEvents.RMDir : ShellChangeEvents.ArtifactDeleted, ShellChangeFlags.Flush, lpifq, IntPtr.Zero);
      }
      catch (Exception ex)
      {
        Log.Warn(ex);
      }
      finally
      {
        if (lpifq != IntPtr.Zero)
          PIDL.Free(lpifq);
      }
    }

    internal IntPtr GetLPIFQ(NSEItem relative)
    {
      Stack items = new Stack(5);
      IntPtr itemAbs = IntPtr.Zero;
      byte[] rootPidl = null;
      NSEItem item = this;
      while (item != relative)
      {
        if (item is NSEFolder && ((NSEFolder)item).rootLPIFQ != null)
        {
          rootPidl = ((NSEFolder)item).rootLPIFQ;
        }
        else
        {
          itemAbs = item.SerializeInt();
          items.Push(itemAbs);
        }

        item = item.ParentFolder;
      }

      // With nothing to combine, no PIDL is allocated.
      if (rootPidl == null && items.Count == 0)
        return IntPtr.Zero;

      // Copied before popping, so each single-level block can be freed once PIDL.Create has used
      // it.
      object[] stuffToBeFreed = items.ToArray();
      IntPtr[] temp = null;
      int cnt = items.Count;
      if (cnt > 0)
      {
        temp = new IntPtr[items.Count];
        for (int i = 0; i < cnt; i++)
          temp[i] = (IntPtr)items.Pop();
      }
      IntPtr result = PIDL.Create(rootPidl, temp);
      foreach (object o in stuffToBeFreed)
        if ((IntPtr)o != IntPtr.Zero) PIDL.Free((IntPtr)o);
      return result;
    }

    internal IntPtr LPIFQ
    {
      get { return GetLPIFQ(null); }
    }

    internal bool IsFolder()
    {
      return this is NSEFolder;
    }

    /// <summary>
    /// BeginLabelEdit and Select need a parent folder with an open view and do nothing otherwise.
    /// They pass SelectItem a child PIDL relative to that parent, free it after the call, and
    /// release the view.
    /// </summary>
    public void BeginLabelEdit()
    {
      if (this.parentFolder == null)
        return;

      IShellView shellView = this.parentFolder.GetShellView();
      if (shellView == null)
        return;

      IntPtr pidlChildOfParentFolder = SerializeInt();
      shellView.SelectItem(pidlChildOfParentFolder, (uint)ItemSelectionCommand.RenameControl);
      PIDL.Free(pidlChildOfParentFolder);

      Marshal.ReleaseComObject(shellView);
      shellView = null;
    }

    public void Select(ItemSelectionCommand command)
    {
      if (this.parentFolder == null)
        return;

      IShellView shellView = this.parentFolder.GetShellView();
      if (shellView == null)
        return;

      IntPtr pidlChildOfParentFolder = SerializeInt();
      shellView.SelectItem(pidlChildOfParentFolder, (uint)command);
      PIDL.Free(pidlChildOfParentFolder);

      Marshal.ReleaseComObject(shellView);
      shellView = null;
    }

    /// <summary>
    /// Sends UpdateItem for this item's absolute PIDL so the shell refreshes it; errors are only
    /// logged.
    /// </summary>
    public void NotifyUpdated()
    {
      IntPtr lpifq = IntPtr.Zero;
      try
      {
        lpifq = this.LPIFQ;
        Win32.SHChangeNotify(ShellChangeEvents.UpdateItem, ShellChangeFlags.Flush, lpifq, IntPtr.Zero);
      }
      catch (Exception ex)
      {
        Log.Warn(ex);
      }
      finally
      {
        if (lpifq != IntPtr.Zero)
          PIDL.Free(lpifq);
      }
    }

    /// <summary>
    /// Each read allocates a new single-level PIDL that the caller must free.
    /// </summary>
    public IntPtr Pidl
    {
      get { return this.SerializeInt(); }
    }

    // Returns an absolute PIDL of this item (must be disposed afterwards!)
    public IntPtr PidlAbsolute
    {
      get
      {
        return LPIFQ;
      }
    }

    int IPropertyStore.GetCount()
    {
      return ItemPropertyStore?.GetCount() ?? 1;
    }

    PropertyKey IPropertyStore.GetAt(int index)
    {
      return ItemPropertyStore?.GetAt(index) ?? new PropertyKey();
    }

    int IPropertyStore.GetValue(ref PropertyKey key, LogicNP.EZNamespaceExtensions.PropertySystem.PropVariant pv)
    {
      if (ItemPropertyStore == null) return Win32.S_FALSE;

      // For the UI sync-state key, the item's current SyncStatus goes into the shared
      // MemoryPropStore. That store, wrapped in a PropVariant, is written under this key into the
      // shared ItemPropertyStore and then read back. Both stores are static, so each call
      // overwrites what the previous item stored.
      if (key.Equals(NsSyncUiStatePropKey))
      {
        SyncStatus syncStatus = this.GetSyncStatus();
        MemoryPropStore.SetValue(NsSyncStatePropKey, (uint)syncStatus);
        using (var propval = new PropVariant(MemoryPropStore))
        {
          PropertyKey uiStateKey = this.NsSyncUiStatePropKey;
          ItemPropertyStore.SetValue(ref uiStateKey, propval);
        }
        return ItemPropertyStore.GetValue(ref key, pv);
      }

      // IsPinnedToNameSpaceTree is always answered with 1, by writing that value into the store
      // before the read.
      if (key.Equals(PropertySystem.System.IsPinnedToNameSpaceTree))
      {
        using (var propval = new PropVariant(1))
        {
          PropertyKey pinnedKey = PropertySystem.System.IsPinnedToNameSpaceTree;
          ItemPropertyStore.SetValue(ref pinnedKey, propval);
        }
      }

      return ItemPropertyStore.GetValue(ref key, pv);
    }

    /// <summary>
    /// Returns UpToDate unless overridden; it is called on every query of the UI sync-state key.
    /// </summary>
    protected virtual SyncStatus GetSyncStatus()
    {
      return SyncStatus.UpToDate;
    }

    /// <summary>
    /// Writes from the shell are ignored with S_FALSE, and Commit does nothing.
    /// </summary>
    int IPropertyStore.SetValue(ref PropertyKey key, LogicNP.EZNamespaceExtensions.PropertySystem.PropVariant propvar)
    {
      return Win32.S_FALSE;
    }

    void IPropertyStore.Commit()
    {
    }
  }
}
