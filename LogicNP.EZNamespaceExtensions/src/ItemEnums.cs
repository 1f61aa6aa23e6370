using System;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// Whether the shell may cache an item's thumbnail. None clears IEIFLAG_CACHE.
	/// </summary>
	public enum CachingPolicy
	{
		None = 0,
		AvoidFileSystemCaching = 1,
	}

	/// <summary>
	/// Thumbnail request flags (the IEIFLAG_* values).
	/// </summary>
	[Flags]
	public enum ThumbnailSettings
	{
		None = 0,
		Async = 0x0001,
		Cache = 0x0002,
		Aspect = 0x0004,
		Offline = 0x0008,
		Gleam = 0x0010,
		Screen = 0x0020,
		OrigSize = 0x0040,
		NoStamp = 0x0080,
		NoBorder = 0x0100,
		Quality = 0x0200,
		Refresh = 0x0400,
	}

	/// <summary>
	/// Flags returned from GetIconLocation (the GIL_* output values).
	/// </summary>
	[Flags]
	internal enum GetIconLocationFlags : uint
	{
		GIL_SIMULATEDOC = 0x0001,
		GIL_PERINSTANCE = 0x0002,
		GIL_PERCLASS = 0x0004,
		GIL_NOTFILENAME = 0x0008,
		GIL_DONTCACHE = 0x0010,
	}

	/// <summary>
	/// SHELLEXECUTEINFO.fMask values (SEE_MASK_*).
	/// </summary>
	[Flags]
	internal enum ShellExecuteOptions : uint
	{
		ClassName = 0x00000001,
		IdList = 0x00000004,
	}

	/// <summary>
	/// Category sort flags (CATSORT_*).
	/// </summary>
	internal enum CATSORT_FLAGS
	{
		CATSORT_DEFAULT = 0,
		CATSORT_NAME = 1,
	}

	/// <summary>
	/// Category display flags (CATINFO_*).
	/// </summary>
	[Flags]
	internal enum CATEGORYINFO_FLAGS
	{
		CATINFO_NORMAL = 0,
		CATINFO_COLLAPSED = 1,
		CATINFO_HIDDEN = 2,
	}
}
