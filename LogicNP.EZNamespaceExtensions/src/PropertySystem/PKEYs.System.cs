/*
 * Publishes a fixed catalogue of named property keys, each exposed as a static read-only property
 * whose getter builds a new PropertyKey from a GUID string and an integer. No state is stored and
 * no call order matters: each read parses the GUID text again and constructs a fresh key. Many
 * keys share one GUID and differ only in the integer, so a key is identified by the pair, never by
 * the GUID alone. The class is named System, so every Guid reference is written with the global::
 * prefix.
 */
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions.PropertySystem
{
	public static partial class System
	{
		/// <summary>
		/// Every member below has this shape: call new global::System.Guid on fixed text, then pass
		/// the result and an integer to the PropertyKey constructor. Inside a class named System,
		/// an unqualified System.Guid would be looked up as a member of this class and would not
		/// compile, hence global::. Guid(string) parses on every access, so a mistyped string would
		/// throw FormatException on the first read of that property, not when the class loads.
		/// </summary>
		public static PropertyKey DateModified { get { return new PropertyKey(new global::System.Guid("B725F130-47EF-101A-A5F1-02608C9EEBAC"), 14); } }
		/// <summary>
		/// Author shares its GUID with Keywords (5), Comment (6), ApplicationName (18) and the
		/// High, Low and Medium keyword keys (24, 25, 26). Only the integer separates them, so
		/// editing the integer silently turns one key into another.
		/// </summary>
		public static PropertyKey Author { get { return new PropertyKey(new global::System.Guid("F29F85E0-4FF9-1068-AB91-08002B27B3D9"), 4); } }
		/// <summary>
		/// ContentUrl and ItemUrl use the same GUID with 10 and 9. The two names look
		/// interchangeable, but they build different keys.
		/// </summary>
		public static PropertyKey ContentUrl { get { return new PropertyKey(new global::System.Guid("49691C90-7E17-101A-A91C-08002B2ECDA9"), 10); } }
		/// <summary>
		/// DateModified, DateCreated and DateAccessed share one GUID and take 14, 15 and 16 in that
		/// order. For example, DateCreated is the pair (that GUID, 15), which differs from
		/// DateModified only by the integer.
		/// </summary>
		public static PropertyKey DateCreated { get { return new PropertyKey(new global::System.Guid("B725F130-47EF-101A-A5F1-02608C9EEBAC"), 15); } }
		public static PropertyKey Comment { get { return new PropertyKey(new global::System.Guid("F29F85E0-4FF9-1068-AB91-08002B27B3D9"), 6); } }
		/// <summary>
		/// Category, Company, Language, ContentType and ContentStatus share this GUID with integers
		/// 2, 15, 28, 26 and 27. The integers in a shared group are not contiguous and need not be
		/// in the order the properties are declared.
		/// </summary>
		public static PropertyKey Category { get { return new PropertyKey(new global::System.Guid("D5CDD502-2E9C-101B-9397-08002B2CF9AE"), 2); } }
		public static PropertyKey Company { get { return new PropertyKey(new global::System.Guid("D5CDD502-2E9C-101B-9397-08002B2CF9AE"), 15); } }
		/// <summary>
		/// ComputerName belongs to the largest shared-GUID group in the class. Its members run from
		/// FindData at 0 and NetworkResource at 1 up to ItemSubType at 37, so an integer of 0 is a
		/// real key here and cannot stand for "no key".
		/// </summary>
		public static PropertyKey ComputerName { get { return new PropertyKey(new global::System.Guid("28636AA6-953D-11D2-B5D6-00C04FD918D0"), 5); } }
		public static PropertyKey Copyright { get { return new PropertyKey(new global::System.Guid("64440492-4C8B-11D1-8B70-080036B11A03"), 11); } }
		public static PropertyKey Keywords { get { return new PropertyKey(new global::System.Guid("F29F85E0-4FF9-1068-AB91-08002B27B3D9"), 5); } }
		public static PropertyKey DateAccessed { get { return new PropertyKey(new global::System.Guid("B725F130-47EF-101A-A5F1-02608C9EEBAC"), 16); } }
		public static PropertyKey DescriptionID { get { return new PropertyKey(new global::System.Guid("28636AA6-953D-11D2-B5D6-00C04FD918D0"), 2); } }
		/// <summary>
		/// Capacity and FreeSpace use a GUID that differs by one hex digit from the one used by
		/// FileOwner and the NewMenu keys. These are two separate GUIDs, so copying a string from a
		/// neighbouring line without checking every character produces a different key.
		/// </summary>
		public static PropertyKey Capacity { get { return new PropertyKey(new global::System.Guid("9B174B35-40FF-11D2-A27E-00C04FC30871"), 3); } }
		public static PropertyKey NetworkResource { get { return new PropertyKey(new global::System.Guid("28636AA6-953D-11D2-B5D6-00C04FD918D0"), 1); } }
		public static PropertyKey FreeSpace { get { return new PropertyKey(new global::System.Guid("9B174B35-40FF-11D2-A27E-00C04FC30871"), 2); } }
		/// <summary>
		/// ItemName pairs its own GUID with 100. Many later keys follow the same pattern of a GUID
		/// used once with 100, so for them the GUID does almost all of the identifying.
		/// </summary>
		public static PropertyKey ItemName { get { return new PropertyKey(new global::System.Guid("6B8DA074-3B5C-43BC-886F-0A2CDCE00B6F"), 100); } }
		public static PropertyKey ItemNameDisplayWithoutExtension { get { return new PropertyKey(new global::System.Guid("B725F130-47EF-101A-A5F1-02608C9EEBAC"), 24); } }
		public static PropertyKey ItemNameSortOverride { get { return new PropertyKey(new global::System.Guid("B725F130-47EF-101A-A5F1-02608C9EEBAC"), 23); } }
		/// <summary>
		/// FlagStatus (12) shares its GUID with ItemPathDisplay (7), ItemFolderPathDisplay (6),
		/// Importance (11) and IsRead (10).
		/// </summary>
		public static PropertyKey FlagStatus { get { return new PropertyKey(new global::System.Guid("E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD"), 12); } }
		/// <summary>
		/// FileDescription, FileVersion, InternalName and OriginalFileName share this GUID as 3, 4,
		/// 5 and 6.
		/// </summary>
		public static PropertyKey FileDescription { get { return new PropertyKey(new global::System.Guid("0CEF7D53-FA64-11D1-A203-0000F81FEDEE"), 3); } }
		public static PropertyKey FileCount { get { return new PropertyKey(new global::System.Guid("28636AA6-953D-11D2-B5D6-00C04FD918D0"), 12); } }
		public static PropertyKey FileName { get { return new PropertyKey(new global::System.Guid("41CF5AE0-F75A-4806-BD87-59C7D9248EB9"), 100); } }
		public static PropertyKey InternalName { get { return new PropertyKey(new global::System.Guid("0CEF7D53-FA64-11D1-A203-0000F81FEDEE"), 5); } }
		public static PropertyKey Language { get { return new PropertyKey(new global::System.Guid("D5CDD502-2E9C-101B-9397-08002B2CF9AE"), 28); } }
		/// <summary>
		/// Kind (3) is part of a shared group that also includes FilterInfo (2), FullText (6),
		/// ItemsInStack (7), ItemId (8), DelegationFlags (9), ItemSourceCLSID (10),
		/// DelegateSourceId (11), ChapterId (19) and ItemContext (25).
		/// </summary>
		public static PropertyKey Kind { get { return new PropertyKey(new global::System.Guid("1E3EE840-BC2B-476C-8237-2ACD1A839B22"), 3); } }
		public static PropertyKey MIMEType { get { return new PropertyKey(new global::System.Guid("0B63E350-9CCC-11D0-BCDB-00805FCCCE04"), 5); } }
		public static PropertyKey FlagColor { get { return new PropertyKey(new global::System.Guid("67DF94DE-0CA7-4D6F-B792-053A3E4F03CF"), 100); } }
		public static PropertyKey FlagColorText { get { return new PropertyKey(new global::System.Guid("45EAE747-8E2A-40AE-8CBF-CA52ABA6152A"), 100); } }
		public static PropertyKey FlagStatusText { get { return new PropertyKey(new global::System.Guid("DC54FD2E-189D-4871-AA01-08C2F57A4ABC"), 100); } }
		public static PropertyKey DefaultGroupOrder { get { return new PropertyKey(new global::System.Guid("83914D1A-C270-48BF-B00D-1C4E451B0150"), 100); } }
		/// <summary>
		/// The DefaultSaveLocation keys take 10 and 11 in a group shared with the IsDefault…,
		/// IsLocationSupported, IsPinnedToNameSpaceTree, IsSearchOnlyItem, OwnerSID and
		/// LibraryLocationSupportStatus keys, which use integers 2 through 9.
		/// </summary>
		public static PropertyKey DefaultSaveLocationDisplay { get { return new PropertyKey(new global::System.Guid("5D76B67F-9B3D-44BB-B6AE-25DA4F638A67"), 10); } }
		public static PropertyKey DefaultSaveLocationIconContainer { get { return new PropertyKey(new global::System.Guid("5D76B67F-9B3D-44BB-B6AE-25DA4F638A67"), 11); } }
		public static PropertyKey ForceFullText { get { return new PropertyKey(new global::System.Guid("1173F62A-2A55-4F62-AED6-8C7112E0F7A3"), 5); } }
		public static PropertyKey FileExtension { get { return new PropertyKey(new global::System.Guid("E4F10A3C-49E6-405D-8288-A23BD4EEAA6C"), 100); } }
		/// <summary>
		/// This GUID is shared by FolderKind (101), LastSyncError (107), the CachedFileUpdater keys
		/// (113, 114), LastSyncWarning (128), ContentUri (131) and ContentId (132). Its integers
		/// start at 100 and have gaps, so a new key in this group cannot be derived by incrementing
		/// a neighbour.
		/// </summary>
		public static PropertyKey FileOfflineAvailabilityStatus { get { return new PropertyKey(new global::System.Guid("FCEFF153-E839-4CF3-A9E7-EA22832094B8"), 100); } }
		/// <summary>
		/// FileOwner uses the GUID that differs by one digit from the Capacity/FreeSpace GUID.
		/// NewMenuPreferredTypes (8) and NewMenuAllowedTypes (10) share it with this key.
		/// </summary>
		public static PropertyKey FileOwner { get { return new PropertyKey(new global::System.Guid("9B174B34-40FF-11D2-A27E-00C04FC30871"), 4); } }
		public static PropertyKey FilterInfo { get { return new PropertyKey(new global::System.Guid("1E3EE840-BC2B-476C-8237-2ACD1A839B22"), 2); } }
		/// <summary>
		/// FindData is the only key here whose integer is 0.
		/// </summary>
		public static PropertyKey FindData { get { return new PropertyKey(new global::System.Guid("28636AA6-953D-11D2-B5D6-00C04FD918D0"), 0); } }
		public static PropertyKey FileAttributes { get { return new PropertyKey(new global::System.Guid("B725F130-47EF-101A-A5F1-02608C9EEBAC"), 13); } }
		public static PropertyKey FileAttributesDisplay { get { return new PropertyKey(new global::System.Guid("8D72ACA1-0716-419A-9AC1-ACB07B18DC32"), 2); } }
		/// <summary>
		/// FileFRN (21) and FileIndex (8) belong to the same group as the date keys, so the pair,
		/// not the name prefix, tells them apart.
		/// </summary>
		public static PropertyKey FileFRN { get { return new PropertyKey(new global::System.Guid("B725F130-47EF-101A-A5F1-02608C9EEBAC"), 21); } }
		public static PropertyKey FileIndex { get { return new PropertyKey(new global::System.Guid("B725F130-47EF-101A-A5F1-02608C9EEBAC"), 8); } }
		public static PropertyKey FileVersion { get { return new PropertyKey(new global::System.Guid("0CEF7D53-FA64-11D1-A203-0000F81FEDEE"), 4); } }
		public static PropertyKey FullText { get { return new PropertyKey(new global::System.Guid("1E3EE840-BC2B-476C-8237-2ACD1A839B22"), 6); } }
		public static PropertyKey FileReparsePointTag { get { return new PropertyKey(new global::System.Guid("3D75E4F5-A391-4952-81F7-C7072FE53025"), 100); } }
		public static PropertyKey FolderKind { get { return new PropertyKey(new global::System.Guid("FCEFF153-E839-4CF3-A9E7-EA22832094B8"), 101); } }
		/// <summary>
		/// FolderNameDisplay (25), ItemNameDisplayWithoutExtension (24), ItemNameSortOverride (23)
		/// and ItemNameDisplay (10) share one GUID. Names this close are easy to confuse, so check
		/// the integer when choosing one.
		/// </summary>
		public static PropertyKey FolderNameDisplay { get { return new PropertyKey(new global::System.Guid("B725F130-47EF-101A-A5F1-02608C9EEBAC"), 25); } }
		public static PropertyKey FileAllocationSize { get { return new PropertyKey(new global::System.Guid("B725F130-47EF-101A-A5F1-02608C9EEBAC"), 18); } }
		public static PropertyKey ItemNameDisplay { get { return new PropertyKey(new global::System.Guid("B725F130-47EF-101A-A5F1-02608C9EEBAC"), 10); } }
		public static PropertyKey ItemFolderNameDisplay { get { return new PropertyKey(new global::System.Guid("B725F130-47EF-101A-A5F1-02608C9EEBAC"), 2); } }
		public static PropertyKey ItemTypeText { get { return new PropertyKey(new global::System.Guid("B725F130-47EF-101A-A5F1-02608C9EEBAC"), 4); } }
		/// <summary>
		/// ItemUrl takes 9 in the GUID that ContentUrl uses with 10.
		/// </summary>
		public static PropertyKey ItemUrl { get { return new PropertyKey(new global::System.Guid("49691C90-7E17-101A-A91C-08002B2ECDA9"), 9); } }
		public static PropertyKey InfoTipText { get { return new PropertyKey(new global::System.Guid("C9944A21-A406-48FE-8225-AEC7E24C211B"), 17); } }
		public static PropertyKey ListDescription { get { return new PropertyKey(new global::System.Guid("28636AA6-953D-11D2-B5D6-00C04FD918D0"), 23); } }
		/// <summary>
		/// Similar names do not imply a shared GUID. ItemPathDisplay uses one GUID with 7,
		/// ItemPathDisplayNarrow uses another with 8, and ItemFolderPathDisplayNarrow uses a third
		/// with 100.
		/// </summary>
		public static PropertyKey ItemPathDisplay { get { return new PropertyKey(new global::System.Guid("E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD"), 7); } }
		public static PropertyKey ItemPathDisplayNarrow { get { return new PropertyKey(new global::System.Guid("28636AA6-953D-11D2-B5D6-00C04FD918D0"), 8); } }
		public static PropertyKey ItemFolderPathDisplay { get { return new PropertyKey(new global::System.Guid("E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD"), 6); } }
		public static PropertyKey ItemFolderPathDisplayNarrow { get { return new PropertyKey(new global::System.Guid("DABD30ED-0043-4789-A7F8-D013A4736622"), 100); } }
		/// <summary>
		/// HighKeywords (24), LowKeywords (25) and MediumKeywords (26) share the Author GUID. The
		/// integer order does not follow the high, medium, low order of the names.
		/// </summary>
		public static PropertyKey HighKeywords { get { return new PropertyKey(new global::System.Guid("F29F85E0-4FF9-1068-AB91-08002B27B3D9"), 24); } }
		public static PropertyKey DateAcquired { get { return new PropertyKey(new global::System.Guid("2CBAA8F5-D81F-47CA-B17A-F8D822300131"), 100); } }
		public static PropertyKey AcquisitionID { get { return new PropertyKey(new global::System.Guid("65A98875-3C80-40AB-ABBC-EFDAF77DBEE2"), 100); } }
		/// <summary>
		/// IconIndex, IconPath and IconSecondaryStreamName share one GUID with 26, 25 and 43.
		/// </summary>
		public static PropertyKey IconIndex { get { return new PropertyKey(new global::System.Guid("5CBF2787-48CF-4208-B90E-EE5E5D420294"), 26); } }
		public static PropertyKey IconPath { get { return new PropertyKey(new global::System.Guid("5CBF2787-48CF-4208-B90E-EE5E5D420294"), 25); } }
		public static PropertyKey IconSecondaryStreamName { get { return new PropertyKey(new global::System.Guid("5CBF2787-48CF-4208-B90E-EE5E5D420294"), 43); } }
		public static PropertyKey IdentityProperty { get { return new PropertyKey(new global::System.Guid("A26F4AFC-7346-4299-BE47-EB1AE613139F"), 100); } }
		public static PropertyKey ImageParsingName { get { return new PropertyKey(new global::System.Guid("D7750EE0-C6A4-48EC-B53E-B87B52E6D073"), 100); } }
		public static PropertyKey DateArchived { get { return new PropertyKey(new global::System.Guid("43F8D7B7-A444-4F87-9383-52271C9B915C"), 100); } }
		public static PropertyKey Importance { get { return new PropertyKey(new global::System.Guid("E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD"), 11); } }
		public static PropertyKey ImportanceText { get { return new PropertyKey(new global::System.Guid("A3B29791-7713-4E1D-BB40-17DB85F01831"), 100); } }
		public static PropertyKey DateCompleted { get { return new PropertyKey(new global::System.Guid("72FAB781-ACDA-43E5-B155-B2434F85E678"), 100); } }
		/// <summary>
		/// ContentType (26) and ContentStatus (27) sit in the Category group, while ContentId and
		/// ContentUri use a different GUID. A shared name prefix does not place keys in the same
		/// group.
		/// </summary>
		public static PropertyKey ContentType { get { return new PropertyKey(new global::System.Guid("D5CDD502-2E9C-101B-9397-08002B2CF9AE"), 26); } }
		public static PropertyKey ContentId { get { return new PropertyKey(new global::System.Guid("FCEFF153-E839-4CF3-A9E7-EA22832094B8"), 132); } }
		public static PropertyKey ContainedItems { get { return new PropertyKey(new global::System.Guid("28636AA6-953D-11D2-B5D6-00C04FD918D0"), 29); } }
		public static PropertyKey CachedFileUpdaterContentIdForStream { get { return new PropertyKey(new global::System.Guid("FCEFF153-E839-4CF3-A9E7-EA22832094B8"), 113); } }
		public static PropertyKey CachedFileUpdaterContentIdForConflictResolution { get { return new PropertyKey(new global::System.Guid("FCEFF153-E839-4CF3-A9E7-EA22832094B8"), 114); } }
		public static PropertyKey ContentStatus { get { return new PropertyKey(new global::System.Guid("D5CDD502-2E9C-101B-9397-08002B2CF9AE"), 27); } }
		public static PropertyKey ContentUri { get { return new PropertyKey(new global::System.Guid("FCEFF153-E839-4CF3-A9E7-EA22832094B8"), 131); } }
		public static PropertyKey LowKeywords { get { return new PropertyKey(new global::System.Guid("F29F85E0-4FF9-1068-AB91-08002B27B3D9"), 25); } }
		/// <summary>
		/// MaxStackCount (22) is in the large shared group, but ItemsInStack, whose name is
		/// similar, is in a different one.
		/// </summary>
		public static PropertyKey MaxStackCount { get { return new PropertyKey(new global::System.Guid("28636AA6-953D-11D2-B5D6-00C04FD918D0"), 22); } }
		public static PropertyKey MediumKeywords { get { return new PropertyKey(new global::System.Guid("F29F85E0-4FF9-1068-AB91-08002B27B3D9"), 26); } }
		public static PropertyKey HideOnDesktop { get { return new PropertyKey(new global::System.Guid("28636AA6-953D-11D2-B5D6-00C04FD918D0"), 34); } }
		/// <summary>
		/// The three IsDefault… keys take 5, 3 and 7 in the save-location group. Read each integer
		/// from its own line, not from the order of the declarations.
		/// </summary>
		public static PropertyKey IsDefaultNonOwnerSaveLocation { get { return new PropertyKey(new global::System.Guid("5D76B67F-9B3D-44BB-B6AE-25DA4F638A67"), 5); } }
		public static PropertyKey IsDefaultSaveLocation { get { return new PropertyKey(new global::System.Guid("5D76B67F-9B3D-44BB-B6AE-25DA4F638A67"), 3); } }
		public static PropertyKey IsDefaultSaveLocationForDisplay { get { return new PropertyKey(new global::System.Guid("5D76B67F-9B3D-44BB-B6AE-25DA4F638A67"), 7); } }
		public static PropertyKey IsDeleted { get { return new PropertyKey(new global::System.Guid("5CDA5FC8-33EE-4FF3-9094-AE7BD8868C4D"), 100); } }
		public static PropertyKey IsEncrypted { get { return new PropertyKey(new global::System.Guid("90E5E14E-648B-4826-B2AA-ACAF790E3513"), 10); } }
		/// <summary>
		/// The IsFolder through IsSimpleItem keys each pair a separate GUID with 100. IsRead and
		/// IsSendToTarget are exceptions and join existing groups with 10 and 33.
		/// </summary>
		public static PropertyKey IsFolder { get { return new PropertyKey(new global::System.Guid("09329B74-40A3-4C68-BF07-AF9A572F607C"), 100); } }
		public static PropertyKey IsFlagged { get { return new PropertyKey(new global::System.Guid("5DA84765-E3FF-4278-86B0-A27967FBDD03"), 100); } }
		public static PropertyKey IsFlaggedComplete { get { return new PropertyKey(new global::System.Guid("A6F360D2-55F9-48DE-B909-620E090A647C"), 100); } }
		public static PropertyKey IsIncomplete { get { return new PropertyKey(new global::System.Guid("346C8BD1-2E6A-4C45-89A4-61B78E8E700F"), 100); } }
		public static PropertyKey IsLocationSupported { get { return new PropertyKey(new global::System.Guid("5D76B67F-9B3D-44BB-B6AE-25DA4F638A67"), 8); } }
		public static PropertyKey IsPinnedToNameSpaceTree { get { return new PropertyKey(new global::System.Guid("5D76B67F-9B3D-44BB-B6AE-25DA4F638A67"), 2); } }
		public static PropertyKey IsRead { get { return new PropertyKey(new global::System.Guid("E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD"), 10); } }
		public static PropertyKey IsSearchOnlyItem { get { return new PropertyKey(new global::System.Guid("5D76B67F-9B3D-44BB-B6AE-25DA4F638A67"), 4); } }
		public static PropertyKey IsShared { get { return new PropertyKey(new global::System.Guid("EF884C5B-2BFE-41BB-AAE5-76EEDF4F9902"), 100); } }
		public static PropertyKey IsSendToTarget { get { return new PropertyKey(new global::System.Guid("28636AA6-953D-11D2-B5D6-00C04FD918D0"), 33); } }
		public static PropertyKey IsAttachment { get { return new PropertyKey(new global::System.Guid("F23F425C-71A1-4FA8-922F-678EA4A60408"), 100); } }
		public static PropertyKey ItemDate { get { return new PropertyKey(new global::System.Guid("F7DB74B4-4287-4103-AFBA-F1B13DCD75CF"), 100); } }
		public static PropertyKey IsGroup { get { return new PropertyKey(new global::System.Guid("C64A866E-41AE-4C8C-B3D5-DD6DBF70C9C1"), 100); } }
		public static PropertyKey IsSimpleItem { get { return new PropertyKey(new global::System.Guid("32BCB03C-7F34-4E3F-BBB2-EBE63629F5E4"), 100); } }
		/// <summary>
		/// ItemAfter uses a GUID found nowhere else in the class, yet its integer is 6, not 100. A
		/// lone GUID does not always come with 100.
		/// </summary>
		public static PropertyKey ItemAfter { get { return new PropertyKey(new global::System.Guid("B9B4B3FC-2B51-4A42-B5D8-324146AFCF25"), 6); } }
		public static PropertyKey ItemAuthors { get { return new PropertyKey(new global::System.Guid("D0A04F0A-462A-48A4-BB2F-3706E88DBD7D"), 100); } }
		public static PropertyKey ItemClassType { get { return new PropertyKey(new global::System.Guid("048658AD-2DB8-41A4-BBB6-AC1EF1207EB1"), 100); } }
		public static PropertyKey ItemContext { get { return new PropertyKey(new global::System.Guid("1E3EE840-BC2B-476C-8237-2ACD1A839B22"), 25); } }
		public static PropertyKey ItemsInStack { get { return new PropertyKey(new global::System.Guid("1E3EE840-BC2B-476C-8237-2ACD1A839B22"), 7); } }
		/// <summary>
		/// ItemSearchLocation and ItemSearchLocationHeaderType share a GUID and take 100 and 101.
		/// </summary>
		public static PropertyKey ItemSearchLocation { get { return new PropertyKey(new global::System.Guid("23620678-CCD4-47C0-9963-95A8405678A3"), 100); } }
		public static PropertyKey ItemSearchLocationHeaderType { get { return new PropertyKey(new global::System.Guid("23620678-CCD4-47C0-9963-95A8405678A3"), 101); } }
		public static PropertyKey ItemParticipants { get { return new PropertyKey(new global::System.Guid("D4D0AA16-9948-41A4-AA85-D97FF9646993"), 100); } }
		/// <summary>
		/// Both NewMenu keys use the FileOwner GUID. Here Allowed is 10 and Preferred is 8.
		/// </summary>
		public static PropertyKey NewMenuAllowedTypes { get { return new PropertyKey(new global::System.Guid("9B174B34-40FF-11D2-A27E-00C04FC30871"), 10); } }
		public static PropertyKey NewMenuPreferredTypes { get { return new PropertyKey(new global::System.Guid("9B174B34-40FF-11D2-A27E-00C04FC30871"), 8); } }
		public static PropertyKey NetworkPlacesDefaultName { get { return new PropertyKey(new global::System.Guid("28636AA6-953D-11D2-B5D6-00C04FD918D0"), 35); } }
		public static PropertyKey NetworkProvider { get { return new PropertyKey(new global::System.Guid("28636AA6-953D-11D2-B5D6-00C04FD918D0"), 31); } }
		public static PropertyKey NamespaceCLSID { get { return new PropertyKey(new global::System.Guid("28636AA6-953D-11D2-B5D6-00C04FD918D0"), 6); } }
		public static PropertyKey NotUserContent { get { return new PropertyKey(new global::System.Guid("FCFB52AA-C1E5-4CD8-88BC-F80FD7390F20"), 100); } }
		public static PropertyKey ItemSourceCLSID { get { return new PropertyKey(new global::System.Guid("1E3EE840-BC2B-476C-8237-2ACD1A839B22"), 10); } }
		public static PropertyKey ItemSubType { get { return new PropertyKey(new global::System.Guid("28636AA6-953D-11D2-B5D6-00C04FD918D0"), 37); } }
		public static PropertyKey ItemType { get { return new PropertyKey(new global::System.Guid("28636AA6-953D-11D2-B5D6-00C04FD918D0"), 11); } }
		public static PropertyKey MusicStackThumbnailCacheIds { get { return new PropertyKey(new global::System.Guid("733CB147-8B1F-4C48-9966-192FDE353C75"), 100); } }
		public static PropertyKey MileageInformation { get { return new PropertyKey(new global::System.Guid("FDF84370-031A-4ADD-9E91-0D775F1C6605"), 100); } }
		public static PropertyKey OfflineAvailability { get { return new PropertyKey(new global::System.Guid("A94688B6-7D9F-4570-A648-E3DFC0AB2B3F"), 100); } }
		public static PropertyKey OfflineStatus { get { return new PropertyKey(new global::System.Guid("6D24888F-4718-4BDA-AFED-EA0FB4386CD8"), 100); } }
		public static PropertyKey Order { get { return new PropertyKey(new global::System.Guid("28636AA6-953D-11D2-B5D6-00C04FD918D0"), 26); } }
		public static PropertyKey OriginalFileName { get { return new PropertyKey(new global::System.Guid("0CEF7D53-FA64-11D1-A203-0000F81FEDEE"), 6); } }
		/// <summary>
		/// OfflineSyncTime pairs its GUID with 2, while the other Offline… keys just above use
		/// separate GUIDs with 100.
		/// </summary>
		public static PropertyKey OfflineSyncTime { get { return new PropertyKey(new global::System.Guid("4E9CFC01-5D36-406A-83CD-4E7423923604"), 2); } }
		public static PropertyKey OwnerSID { get { return new PropertyKey(new global::System.Guid("5D76B67F-9B3D-44BB-B6AE-25DA4F638A67"), 6); } }
		public static PropertyKey ParentalRating { get { return new PropertyKey(new global::System.Guid("64440492-4C8B-11D1-8B70-080036B11A03"), 21); } }
		public static PropertyKey ParentalRatingReason { get { return new PropertyKey(new global::System.Guid("10984E0A-F9F2-4321-B7EF-BAF195AF4319"), 100); } }
		public static PropertyKey ParentalRatingsOrganization { get { return new PropertyKey(new global::System.Guid("A7FE0840-1344-46F0-8D37-52ED712A4BF9"), 100); } }
		/// <summary>
		/// AppZoneIdentifier and LastWriterPackageFamilyName share a GUID and take 102 and 101.
		/// </summary>
		public static PropertyKey AppZoneIdentifier { get { return new PropertyKey(new global::System.Guid("502CFEAB-47EB-459C-B960-E6D8728F7701"), 102); } }
		public static PropertyKey LastWriterPackageFamilyName { get { return new PropertyKey(new global::System.Guid("502CFEAB-47EB-459C-B960-E6D8728F7701"), 101); } }
		public static PropertyKey LastSyncError { get { return new PropertyKey(new global::System.Guid("FCEFF153-E839-4CF3-A9E7-EA22832094B8"), 107); } }
		public static PropertyKey LastSyncWarning { get { return new PropertyKey(new global::System.Guid("FCEFF153-E839-4CF3-A9E7-EA22832094B8"), 128); } }
		/// <summary>
		/// The integer here is 18258 rather than a small index. It goes to the constructor as
		/// written, so it must not be changed to match its neighbours.
		/// </summary>
		public static PropertyKey DateImported { get { return new PropertyKey(new global::System.Guid("14B81DA1-0135-4D31-96D9-6CBFC9671A99"), 18258); } }
		public static PropertyKey CameraRollDeduplicationId { get { return new PropertyKey(new global::System.Guid("75EE72AE-7D5F-482F-9487-F1C46CA819C1"), 100); } }
		/// <summary>
		/// CreatorOpenWithUIOptions (3) and CreatorAppId (2) share one GUID.
		/// </summary>
		public static PropertyKey CreatorOpenWithUIOptions { get { return new PropertyKey(new global::System.Guid("C2EA046E-033C-4E91-BD5B-D4942F6BBE49"), 3); } }
		public static PropertyKey CreatorAppId { get { return new PropertyKey(new global::System.Guid("C2EA046E-033C-4E91-BD5B-D4942F6BBE49"), 2); } }
		public static PropertyKey NetworkLocation { get { return new PropertyKey(new global::System.Guid("28636AA6-953D-11D2-B5D6-00C04FD918D0"), 4); } }
		public static PropertyKey FilePlaceholderStatus { get { return new PropertyKey(new global::System.Guid("B2F9B9D6-FEC4-4DD5-94D7-8957488C807B"), 2); } }
		public static PropertyKey HomeGroupSharingStatus { get { return new PropertyKey(new global::System.Guid("4AC903F8-E780-4E4B-B7B8-4D00A99804FC"), 100); } }
		public static PropertyKey InvalidPathValue { get { return new PropertyKey(new global::System.Guid("E5473742-4611-4AAF-9C49-A3417748CBC8"), 100); } }
		public static PropertyKey IsBarricadePage { get { return new PropertyKey(new global::System.Guid("98F920D1-51E2-4722-9069-3C4B5CFF5165"), 100); } }
		/// <summary>
		/// The GUID for DataObjectFormat begins like the Kind group's GUID but is a different
		/// value, so this key is not part of that group.
		/// </summary>
		public static PropertyKey DataObjectFormat { get { return new PropertyKey(new global::System.Guid("1E81A3F8-A30F-4247-B9EE-1D0368A9425C"), 2); } }
		/// <summary>
		/// DelegateSourceId, ItemId, DelegationFlags and ChapterId take 11, 8, 9 and 19 in the Kind
		/// group. DelegateIDList, although named alike, uses the large shared GUID with 32.
		/// </summary>
		public static PropertyKey DelegateSourceId { get { return new PropertyKey(new global::System.Guid("1E3EE840-BC2B-476C-8237-2ACD1A839B22"), 11); } }
		public static PropertyKey ItemId { get { return new PropertyKey(new global::System.Guid("1E3EE840-BC2B-476C-8237-2ACD1A839B22"), 8); } }
		public static PropertyKey DelegationFlags { get { return new PropertyKey(new global::System.Guid("1E3EE840-BC2B-476C-8237-2ACD1A839B22"), 9); } }
		public static PropertyKey ChapterId { get { return new PropertyKey(new global::System.Guid("1E3EE840-BC2B-476C-8237-2ACD1A839B22"), 19); } }
		public static PropertyKey DelegateIDList { get { return new PropertyKey(new global::System.Guid("28636AA6-953D-11D2-B5D6-00C04FD918D0"), 32); } }
		public static PropertyKey DueDate { get { return new PropertyKey(new global::System.Guid("3F8472B5-E0AF-4DB2-8071-C53FE76AE7CE"), 100); } }
		/// <summary>
		/// DuiControlResource pairs a GUID found nowhere else in the class with 1.
		/// </summary>
		public static PropertyKey DuiControlResource { get { return new PropertyKey(new global::System.Guid("EA810849-87FF-4B54-ABD6-5B71ADF466F8"), 1); } }
		public static PropertyKey CheckState { get { return new PropertyKey(new global::System.Guid("3F5D9B45-5E9F-4D5C-8A5E-403181BF177B"), 8); } }
		public static PropertyKey ItemNamePrefix { get { return new PropertyKey(new global::System.Guid("D7313FF1-A77A-401C-8C99-3DBDD68ADD36"), 100); } }
		/// <summary>
		/// Condition and ConditionKey share a GUID and take 100 and 101.
		/// </summary>
		public static PropertyKey Condition { get { return new PropertyKey(new global::System.Guid("F8245476-2EC6-44BE-B2F7-82EC2537FA2E"), 100); } }
		public static PropertyKey ConditionKey { get { return new PropertyKey(new global::System.Guid("F8245476-2EC6-44BE-B2F7-82EC2537FA2E"), 101); } }
		public static PropertyKey ExpandoProperties { get { return new PropertyKey(new global::System.Guid("6FA20DE6-D11C-4D9D-A154-64317628C12D"), 100); } }
		public static PropertyKey EndDate { get { return new PropertyKey(new global::System.Guid("C75FAA05-96FD-49E7-9CB4-9F601082D553"), 100); } }
		public static PropertyKey ItemQueryCondition { get { return new PropertyKey(new global::System.Guid("F50D2F5D-DDA0-48D4-8D2B-E83729FB69A4"), 100); } }
		/// <summary>
		/// ApplicationName joins the Author group with 18. ApplicationDefinedProperties, further
		/// down, uses a different GUID.
		/// </summary>
		public static PropertyKey ApplicationName { get { return new PropertyKey(new global::System.Guid("F29F85E0-4FF9-1068-AB91-08002B27B3D9"), 18); } }
		public static PropertyKey HasNoAdditionalProperties { get { return new PropertyKey(new global::System.Guid("27B381E0-61DD-449C-B739-815E0F031299"), 100); } }
		public static PropertyKey HasLeafContainers { get { return new PropertyKey(new global::System.Guid("A11C005A-FF95-4785-8617-BEAF92399C3C"), 100); } }
		public static PropertyKey HideInGrepSearch { get { return new PropertyKey(new global::System.Guid("C6F039E7-F6A4-4185-AE48-07938262C274"), 100); } }

		/// <summary>
		/// ApplicationDefinedProperties pairs a GUID found nowhere else in the class with 100.
		/// </summary>
		public static PropertyKey ApplicationDefinedProperties { get { return new PropertyKey(new global::System.Guid("CDBFC167-337E-41D8-AF7C-8C09205429C7"), 100); } }
		public static PropertyKey KindText { get { return new PropertyKey(new global::System.Guid("F04BEF95-C585-4197-A2B7-DF46FDC9EE6D"), 100); } }
		/// <summary>
		/// LibraryLocationsCount and LibraryLocationsList share a GUID and take 2 and 4.
		/// LibraryLocationSupportStatus is in the save-location group with 9 instead.
		/// </summary>
		public static PropertyKey LibraryLocationsCount { get { return new PropertyKey(new global::System.Guid("908696C7-8F87-44F2-80ED-A8C1C6894575"), 2); } }
		public static PropertyKey LibraryLocationsList { get { return new PropertyKey(new global::System.Guid("908696C7-8F87-44F2-80ED-A8C1C6894575"), 4); } }
		public static PropertyKey LibraryLocationSupportStatus { get { return new PropertyKey(new global::System.Guid("5D76B67F-9B3D-44BB-B6AE-25DA4F638A67"), 9); } }
		/// <summary>
		/// LocationEmptyString pairs a GUID found nowhere else in the class with 3. Like every
		/// member here, it returns a newly built key on each read.
		/// </summary>
		public static PropertyKey LocationEmptyString { get { return new PropertyKey(new global::System.Guid("62D2D9AB-8B64-498D-B865-402D4796F865"), 3); } }
	}
}
