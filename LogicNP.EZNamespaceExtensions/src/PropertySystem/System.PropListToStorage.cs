/*
 * Exposes named shell property keys as read-only static properties, grouped into nested static
 * classes under System. Each getter builds a PropertyKey from a GUID string and an integer
 * property identifier. Nothing is stored: every read parses the GUID text with new Guid(string)
 * and constructs a fresh key, so no field needs setting up and reads can happen in any order. Many
 * members in a group reuse one GUID and differ only in the integer, so the two arguments must be
 * kept together when a key is copied or edited. Inside this namespace the name System binds to the
 * enclosing class, so Guid is reached through the using directive, and a fully qualified reference
 * would need global::System.
 */
using System;

namespace LogicNP.EZNamespaceExtensions.PropertySystem
{
	/// <summary>
	/// Summary description for System.
	/// </summary>
	public static partial class System
	{
		/// <summary>
		/// Summary description for PropList.
		/// </summary>
		public static partial class PropList
		{
			/// <summary>
			/// Fourteen of the seventeen PropList keys share the GUID
			/// C9944A21-A406-48FE-8225-AEC7E24C211B. They are told apart only by the integers 2, 3,
			/// 4, 5, 6, 8, 9, 10, 12, 14, 16, 18, 510 and 511, each used once. NonPersonal,
			/// StatusBar and XPDetailsPanel each carry a GUID of their own. A new key added under
			/// the shared GUID needs an integer outside that list, or it would pass exactly the
			/// same pair of arguments as an existing member.
			/// </summary>
			static public PropertyKey ContentViewModeForSearch // PKEY_PropList_ContentViewModeForSearch
			{
				// Each read runs the Guid string parser again before constructing the key. A
				// caller that uses one key many times can keep the returned value in a local
				// instead of reading the property repeatedly.
				get { return new PropertyKey( new Guid( "C9944A21-A406-48FE-8225-AEC7E24C211B" ), 14 ); }
			}
			/// <summary>
			/// The two DetailsPaneNullSelect keys take the adjacent integers 510 and 511, well
			/// above the 2 to 18 used by the other keys on this GUID.
			/// </summary>
			static public PropertyKey DetailsPaneNullSelect // PKEY_PropList_DetailsPaneNullSelect
			{
				get { return new PropertyKey( new Guid( "C9944A21-A406-48FE-8225-AEC7E24C211B" ), 510 ); }
			}
			static public PropertyKey DetailsPaneNullSelectTitle // PKEY_PropList_DetailsPaneNullSelectTitle
			{
				get { return new PropertyKey( new Guid( "C9944A21-A406-48FE-8225-AEC7E24C211B" ), 511 ); }
			}
			/// <summary>
			/// ExtendedTileInfo (9) and FileOperationPrompt (10) sit next to each other numerically
			/// as well as in the listing. Elsewhere in PropList, alphabetical order and numeric
			/// order do not match.
			/// </summary>
			static public PropertyKey ExtendedTileInfo // PKEY_PropList_ExtendedTileInfo
			{
				get { return new PropertyKey( new Guid( "C9944A21-A406-48FE-8225-AEC7E24C211B" ), 9 ); }
			}
			static public PropertyKey FileOperationPrompt // PKEY_PropList_FileOperationPrompt
			{
				get { return new PropertyKey( new Guid( "C9944A21-A406-48FE-8225-AEC7E24C211B" ), 10 ); }
			}
			/// <summary>
			/// FullDetails uses 2, the lowest integer on the shared PropList GUID. TileInfo uses 3
			/// and InfoTip uses 4, although they are declared far apart.
			/// </summary>
			static public PropertyKey FullDetails // PKEY_PropList_FullDetails
			{
				get { return new PropertyKey( new Guid( "C9944A21-A406-48FE-8225-AEC7E24C211B" ), 2 ); }
			}
			static public PropertyKey InfoTip // PKEY_PropList_InfoTip
			{
				get { return new PropertyKey( new Guid( "C9944A21-A406-48FE-8225-AEC7E24C211B" ), 4 ); }
			}
			/// <summary>
			/// NonPersonal is the one PropList key on 49D1091F-082E-493F-B23F-D2308AA9668C, paired
			/// with 100. Because no other member here uses that GUID, its integer cannot collide
			/// with the PropList numbering.
			/// </summary>
			static public PropertyKey NonPersonal // PKEY_PropList_NonPersonal
			{
				get { return new PropertyKey( new Guid( "49D1091F-082E-493F-B23F-D2308AA9668C" ), 100 ); }
			}
			static public PropertyKey PreviewDetails // PKEY_PropList_PreviewDetails
			{
				get { return new PropertyKey( new Guid( "C9944A21-A406-48FE-8225-AEC7E24C211B" ), 8 ); }
			}
			static public PropertyKey PreviewTitle // PKEY_PropList_PreviewTitle
			{
				get { return new PropertyKey( new Guid( "C9944A21-A406-48FE-8225-AEC7E24C211B" ), 6 ); }
			}
			/// <summary>
			/// QuickTip (5) and PreviewTitle (6) are adjacent integers on the shared GUID. Swapping
			/// them while editing would swap the keys rather than raise any error.
			/// </summary>
			static public PropertyKey QuickTip // PKEY_PropList_QuickTip
			{
				get { return new PropertyKey( new Guid( "C9944A21-A406-48FE-8225-AEC7E24C211B" ), 5 ); }
			}
			static public PropertyKey SetDefaultsFor // PKEY_PropList_SetDefaultsFor
			{
				get { return new PropertyKey( new Guid( "C9944A21-A406-48FE-8225-AEC7E24C211B" ), 12 ); }
			}
			static public PropertyKey StatusBar // PKEY_PropList_StatusBar
			{
				// StatusBar passes 4, the same integer as InfoTip, but with a different GUID, so
				// the two keys stay distinct. Code that matches keys must compare the GUID as well
				// as the integer.
				get { return new PropertyKey( new Guid( "26DC287C-6E3D-4BD3-B2B0-6A26BA2E346D" ), 4 ); }
			}
			static public PropertyKey StatusIcons // PKEY_PropList_StatusIcons
			{
				get { return new PropertyKey( new Guid( "C9944A21-A406-48FE-8225-AEC7E24C211B" ), 16 ); }
			}
			/// <summary>
			/// StatusIcons and StatusIconsDisplayFlag use 16 and 18 on the shared PropList GUID, so
			/// the two similar names map to integers that differ by two.
			/// </summary>
			static public PropertyKey StatusIconsDisplayFlag // PKEY_PropList_StatusIconsDisplayFlag
			{
				get { return new PropertyKey( new Guid( "C9944A21-A406-48FE-8225-AEC7E24C211B" ), 18 ); }
			}
			static public PropertyKey TileInfo // PKEY_PropList_TileInfo
			{
				get { return new PropertyKey( new Guid( "C9944A21-A406-48FE-8225-AEC7E24C211B" ), 3 ); }
			}
			static public PropertyKey XPDetailsPanel // PKEY_PropList_XPDetailsPanel
			{
				// XPDetailsPanel is the only key in this document built with property identifier
				// 0.
				get { return new PropertyKey( new Guid( "F2275480-F782-4291-BD94-F13693513AEC" ), 0 ); }
			}
		} // end class PropList

		/// <summary>
		/// Summary description for Protocol.
		/// </summary>
		public static class Protocol
		{
			/// <summary>
			/// Protocol holds a single key that follows the same pattern: it parses
			/// D9C22960-532C-4BC6-9876-7B12B52593D7 and pairs it with 2.
			/// </summary>
			static public PropertyKey Name // PKEY_Protocol_Name
			{
				// If this GUID string is ever edited into an invalid form, the Guid constructor
				// throws FormatException on the first read of the property, not at compile time.
				// The same holds for every getter in this class tree.
				get { return new PropertyKey( new Guid( "D9C22960-532C-4BC6-9876-7B12B52593D7" ), 2 ); }
			}
		} // end class Protocol

		/// <summary>
		/// Summary description for RecordedTV.
		/// </summary>
		public static class RecordedTV
		{
			/// <summary>
			/// Thirteen of the seventeen RecordedTV keys share
			/// 6D748DE2-8D38-4CC3-AC60-F009B057C557, with the integers 2, 3, 4, 5, 7, 10 and 12
			/// through 18, each once. NetworkAffiliation, OriginalBroadcastDate, RecordingTime and
			/// StationName each have their own GUID.
			/// </summary>
			static public PropertyKey ChannelNumber // PKEY_RecordedTV_ChannelNumber
			{
				get { return new PropertyKey( new Guid( "6D748DE2-8D38-4CC3-AC60-F009B057C557" ), 7 ); }
			}
			/// <summary>
			/// Credits (4) and StationCallSign (5) are adjacent on the shared GUID. EpisodeName
			/// takes 2 and ProgramDescription takes 3.
			/// </summary>
			static public PropertyKey Credits // PKEY_RecordedTV_Credits
			{
				get { return new PropertyKey( new Guid( "6D748DE2-8D38-4CC3-AC60-F009B057C557" ), 4 ); }
			}
			static public PropertyKey DateContentExpires // PKEY_RecordedTV_DateContentExpires
			{
				get { return new PropertyKey( new Guid( "6D748DE2-8D38-4CC3-AC60-F009B057C557" ), 15 ); }
			}
			static public PropertyKey EpisodeName // PKEY_RecordedTV_EpisodeName
			{
				get { return new PropertyKey( new Guid( "6D748DE2-8D38-4CC3-AC60-F009B057C557" ), 2 ); }
			}
			/// <summary>
			/// IsATSCContent, IsDTVContent and IsHDContent take the consecutive integers 16, 17 and
			/// 18 on the shared GUID. IsClosedCaptioningAvailable, IsRepeatBroadcast and IsSAP take
			/// 12, 13 and 14.
			/// </summary>
			static public PropertyKey IsATSCContent // PKEY_RecordedTV_IsATSCContent
			{
				get { return new PropertyKey( new Guid( "6D748DE2-8D38-4CC3-AC60-F009B057C557" ), 16 ); }
			}
			static public PropertyKey IsClosedCaptioningAvailable // PKEY_RecordedTV_IsClosedCaptioningAvailable
			{
				get { return new PropertyKey( new Guid( "6D748DE2-8D38-4CC3-AC60-F009B057C557" ), 12 ); }
			}
			static public PropertyKey IsDTVContent // PKEY_RecordedTV_IsDTVContent
			{
				get { return new PropertyKey( new Guid( "6D748DE2-8D38-4CC3-AC60-F009B057C557" ), 17 ); }
			}
			static public PropertyKey IsHDContent // PKEY_RecordedTV_IsHDContent
			{
				get { return new PropertyKey( new Guid( "6D748DE2-8D38-4CC3-AC60-F009B057C557" ), 18 ); }
			}
			static public PropertyKey IsRepeatBroadcast // PKEY_RecordedTV_IsRepeatBroadcast
			{
				get { return new PropertyKey( new Guid( "6D748DE2-8D38-4CC3-AC60-F009B057C557" ), 13 ); }
			}
			static public PropertyKey IsSAP // PKEY_RecordedTV_IsSAP
			{
				get { return new PropertyKey( new Guid( "6D748DE2-8D38-4CC3-AC60-F009B057C557" ), 14 ); }
			}
			/// <summary>
			/// The four RecordedTV keys with their own GUIDs all pass 100. Since their GUIDs
			/// differ, the repeated integer still yields four distinct keys, and the GUID string is
			/// the only thing separating them.
			/// </summary>
			static public PropertyKey NetworkAffiliation // PKEY_RecordedTV_NetworkAffiliation
			{
				get { return new PropertyKey( new Guid( "2C53C813-FB63-4E22-A1AB-0B331CA1E273" ), 100 ); }
			}
			static public PropertyKey OriginalBroadcastDate // PKEY_RecordedTV_OriginalBroadcastDate
			{
				get { return new PropertyKey( new Guid( "4684FE97-8765-4842-9C13-F006447B178C" ), 100 ); }
			}
			static public PropertyKey ProgramDescription // PKEY_RecordedTV_ProgramDescription
			{
				get { return new PropertyKey( new Guid( "6D748DE2-8D38-4CC3-AC60-F009B057C557" ), 3 ); }
			}
			static public PropertyKey RecordingTime // PKEY_RecordedTV_RecordingTime
			{
				get { return new PropertyKey( new Guid( "A5477F61-7A82-4ECA-9DDE-98B69B2479B3" ), 100 ); }
			}
			static public PropertyKey StationCallSign // PKEY_RecordedTV_StationCallSign
			{
				get { return new PropertyKey( new Guid( "6D748DE2-8D38-4CC3-AC60-F009B057C557" ), 5 ); }
			}
			static public PropertyKey StationName // PKEY_RecordedTV_StationName
			{
				get { return new PropertyKey( new Guid( "1B5439E7-EBA1-4AF8-BDD7-7AF1D4549493" ), 100 ); }
			}
			static public PropertyKey VideoQuality // PKEY_RecordedTV_VideoQuality
			{
				get { return new PropertyKey( new Guid( "6D748DE2-8D38-4CC3-AC60-F009B057C557" ), 10 ); }
			}
		} // end class RecordedTV

		/// <summary>
		/// Summary description for Recycle.
		/// </summary>
		public static class Recycle
		{
			/// <summary>
			/// Both Recycle keys share 9B174B33-40FF-11D2-A27E-00C04FC30871: DateDeleted is 3 and
			/// DeletedFrom is 2. Swapping the integers while editing would silently swap the two
			/// keys rather than fail.
			/// </summary>
			static public PropertyKey DateDeleted // PKEY_Recycle_DateDeleted
			{
				get { return new PropertyKey( new Guid( "9B174B33-40FF-11D2-A27E-00C04FC30871" ), 3 ); }
			}
			static public PropertyKey DeletedFrom // PKEY_Recycle_DeletedFrom
			{
				get { return new PropertyKey( new Guid( "9B174B33-40FF-11D2-A27E-00C04FC30871" ), 2 ); }
			}
		} // end class Recycle

		/// <summary>
		/// Summary description for SAM.
		/// </summary>
		public static class SAM
		{
			/// <summary>
			/// Of the 46 SAM keys, 42 share 705D8364-7547-468C-8C88-84860BCBED4C. Each uses a
			/// different integer from the set 2 to 26, 31, 32, 36 to 47, 50, 102 and 103.
			/// AccountIsDisabledForLogonUI, AccountName, AllowedLogon and DontEnumerateForLogon use
			/// other GUIDs. Members here are listed alphabetically, not by integer, so check the
			/// whole class before reusing a number.
			/// </summary>
			static public PropertyKey AccountIsDisabledForLogonUI // PKEY_SAM_AccountIsDisabledForLogonUI
			{
				get { return new PropertyKey( new Guid( "8BF6B9F6-B4F5-482F-A2C2-44BDAD2FCFA9" ), 51 ); }
			}
			/// <summary>
			/// AccountName passes 10, as HomeDirectory does, but under
			/// 9C1FCF74-2D97-41BA-B4AE-CB2E3661A6E4. The two keys therefore differ only in their
			/// GUID.
			/// </summary>
			static public PropertyKey AccountName // PKEY_SAM_AccountName
			{
				get { return new PropertyKey( new Guid( "9C1FCF74-2D97-41BA-B4AE-CB2E3661A6E4" ), 10 ); }
			}
			static public PropertyKey AdminComment // PKEY_SAM_AdminComment
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 14 ); }
			}
			/// <summary>
			/// AllowedLogon (2) and DontEnumerateForLogon (3) are the only pair in SAM sharing
			/// 7BA3535D-69AA-4525-A938-F3EC79485377. Their integers overlap Name (2) and Version
			/// (3) on the main GUID without clashing.
			/// </summary>
			static public PropertyKey AllowedLogon // PKEY_SAM_AllowedLogon
			{
				get { return new PropertyKey( new Guid( "7BA3535D-69AA-4525-A938-F3EC79485377" ), 2 ); }
			}
			static public PropertyKey BatchLogin // PKEY_SAM_BatchLogin
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 38 ); }
			}
			/// <summary>
			/// CodePage (22) and CountryCode (21) are adjacent integers on the main SAM GUID,
			/// declared in the reverse of their numeric order.
			/// </summary>
			static public PropertyKey CodePage // PKEY_SAM_CodePage
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 22 ); }
			}
			static public PropertyKey CountryCode // PKEY_SAM_CountryCode
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 21 ); }
			}
			static public PropertyKey DateAccountExpires // PKEY_SAM_DateAccountExpires
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 6 ); }
			}
			static public PropertyKey DateChanged // PKEY_SAM_DateChanged
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 4 ); }
			}
			/// <summary>
			/// Each of the five Deny...Login keys uses the integer of the matching ...Login key
			/// plus 5. For example, InteractiveLogin 36 pairs with DenyInteractiveLogin 41,
			/// NetworkLogin 37 with 42, BatchLogin 38 with 43, ServiceLogin 39 with 44, and
			/// RemoteInteractiveLogin 40 with 45.
			/// </summary>
			static public PropertyKey DenyBatchLogin // PKEY_SAM_DenyBatchLogin
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 43 ); }
			}
			static public PropertyKey DenyInteractiveLogin // PKEY_SAM_DenyInteractiveLogin
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 41 ); }
			}
			static public PropertyKey DenyNetworkLogin // PKEY_SAM_DenyNetworkLogin
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 42 ); }
			}
			static public PropertyKey DenyRemoteInteractiveLogin // PKEY_SAM_DenyRemoteInteractiveLogin
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 45 ); }
			}
			static public PropertyKey DenyServiceLogin // PKEY_SAM_DenyServiceLogin
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 44 ); }
			}
			static public PropertyKey Domain // PKEY_SAM_Domain
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 26 ); }
			}
			static public PropertyKey DontEnumerateForLogon // PKEY_SAM_DontEnumerateForLogon
			{
				get { return new PropertyKey( new Guid( "7BA3535D-69AA-4525-A938-F3EC79485377" ), 3 ); }
			}
			static public PropertyKey DontShowInLogonUI // PKEY_SAM_DontShowInLogonUI
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 46 ); }
			}
			static public PropertyKey FullName // PKEY_SAM_FullName
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 9 ); }
			}
			static public PropertyKey GroupMembers // PKEY_SAM_GroupMembers
			{
				// GroupMembers (102) and ResidualID (103) stand apart from the other main-GUID
				// integers, which stop at 50. This leaves the stretch from 51 to 101 unused on
				// that GUID within this class.
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 102 ); }
			}
			static public PropertyKey Groups // PKEY_SAM_Groups
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 31 ); }
			}
			static public PropertyKey HomeDirectory // PKEY_SAM_HomeDirectory
			{
				// HomeDirectory (10) and HomeDirectoryDrive (11) are consecutive. ScriptPath (12)
				// and ProfilePath (13) follow them numerically, although they are declared much
				// later.
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 10 ); }
			}
			static public PropertyKey HomeDirectoryDrive // PKEY_SAM_HomeDirectoryDrive
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 11 ); }
			}
			static public PropertyKey InteractiveLogin // PKEY_SAM_InteractiveLogin
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 36 ); }
			}
			static public PropertyKey LogonHours // PKEY_SAM_LogonHours
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 20 ); }
			}
			static public PropertyKey Name // PKEY_SAM_Name
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 2 ); }
			}
			static public PropertyKey NetworkLogin // PKEY_SAM_NetworkLogin
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 37 ); }
			}
			/// <summary>
			/// The getter holds no password value; like every member here it returns only a key
			/// built from the main SAM GUID and 17.
			/// </summary>
			static public PropertyKey Password // PKEY_SAM_Password
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 17 ); }
			}
			static public PropertyKey PasswordCanChange // PKEY_SAM_PasswordCanChange
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 7 ); }
			}
			/// <summary>
			/// The password-related keys are scattered numerically: PasswordLastSet 5,
			/// PasswordCanChange 7, PasswordMustChange 8, PasswordExpired 23, PasswordHint 25 and
			/// PasswordIsEmpty 50.
			/// </summary>
			static public PropertyKey PasswordExpired // PKEY_SAM_PasswordExpired
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 23 ); }
			}
			static public PropertyKey PasswordHint // PKEY_SAM_PasswordHint
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 25 ); }
			}
			static public PropertyKey PasswordIsEmpty // PKEY_SAM_PasswordIsEmpty
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 50 ); }
			}
			static public PropertyKey PasswordLastSet // PKEY_SAM_PasswordLastSet
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 5 ); }
			}
			static public PropertyKey PasswordMustChange // PKEY_SAM_PasswordMustChange
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 8 ); }
			}
			static public PropertyKey ProfilePath // PKEY_SAM_ProfilePath
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 13 ); }
			}
			static public PropertyKey RemoteInteractiveLogin // PKEY_SAM_RemoteInteractiveLogin
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 40 ); }
			}
			static public PropertyKey ResidualID // PKEY_SAM_ResidualID
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 103 ); }
			}
			static public PropertyKey ScriptPath // PKEY_SAM_ScriptPath
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 12 ); }
			}
			static public PropertyKey SecurityID // PKEY_SAM_SecurityID
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 18 ); }
			}
			static public PropertyKey ServiceLogin // PKEY_SAM_ServiceLogin
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 39 ); }
			}
			static public PropertyKey ShellAdminObjectProps // PKEY_SAM_ShellAdminObjectProps
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 47 ); }
			}
			/// <summary>
			/// Type passes 32 on the main GUID, next to Groups at 31.
			/// </summary>
			static public PropertyKey Type // PKEY_SAM_Type
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 32 ); }
			}
			static public PropertyKey UserAccountControl // PKEY_SAM_UserAccountControl
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 19 ); }
			}
			static public PropertyKey UserComment // PKEY_SAM_UserComment
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 16 ); }
			}
			static public PropertyKey UserPicture // PKEY_SAM_UserPicture
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 24 ); }
			}
			static public PropertyKey Version // PKEY_SAM_Version
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 3 ); }
			}
			static public PropertyKey Workstations // PKEY_SAM_Workstations
			{
				get { return new PropertyKey( new Guid( "705D8364-7547-468C-8C88-84860BCBED4C" ), 15 ); }
			}
		} // end class SAM

		/// <summary>
		/// Summary description for ScanStatus.
		/// </summary>
		public static class ScanStatus
		{
			/// <summary>
			/// ScanStatus has one key, parsing DD141766-313A-4A30-90F0-056A7C968437 and pairing it
			/// with 9.
			/// </summary>
			static public PropertyKey Profile // PKEY_ScanStatus_Profile
			{
				get { return new PropertyKey( new Guid( "DD141766-313A-4A30-90F0-056A7C968437" ), 9 ); }
			}
		} // end class ScanStatus

		/// <summary>
		/// Summary description for Search.
		/// </summary>
		public static class Search
		{
			/// <summary>
			/// Search draws its 31 keys from nine GUIDs: 0B63E350 (8, 9, 11), 0B63E343 (2, 12, 23
			/// to 27), 49691C90 (2, 3, 4, 5, 8, 15, 21, 22, 28), B725F130 (3, 9, 19, 20, 22) and
			/// 560C36C0 (2, 3, 4). ContainerHash, ContentSnippet, ProviderAttributes and Store each
			/// have a GUID of their own.
			/// </summary>
			static public PropertyKey AccessCount // PKEY_Search_AccessCount
			{
				// The GUID 0B63E350-9CCC-11D0-BCDB-00805FCCCE04 used here differs from
				// 0B63E343-9CCC-11D0-BCDB-00805FCCCE04, used by IsClosedDirectory and the Provider
				// and UrlToIndex keys, only in its first group of digits. Copying a line from one
				// set to the other changes which GUID a key uses.
				get { return new PropertyKey( new Guid( "0B63E350-9CCC-11D0-BCDB-00805FCCCE04" ), 9 ); }
			}
			static public PropertyKey AutoSummary // PKEY_Search_AutoSummary
			{
				get { return new PropertyKey( new Guid( "560C36C0-503A-11CF-BAA1-00004C752A9A" ), 2 ); }
			}
			static public PropertyKey ClassID // PKEY_Search_ClassID
			{
				get { return new PropertyKey( new Guid( "B725F130-47EF-101A-A5F1-02608C9EEBAC" ), 3 ); }
			}
			/// <summary>
			/// Completion passes 22 under 49691C90, while Scope passes 22 under B725F130. The
			/// integers match, but the keys differ.
			/// </summary>
			static public PropertyKey Completion // PKEY_Search_Completion
			{
				get { return new PropertyKey( new Guid( "49691C90-7E17-101A-A91C-08002B2ECDA9" ), 22 ); }
			}
			static public PropertyKey ContainerHash // PKEY_Search_ContainerHash
			{
				// ContainerHash and Store both pair a GUID of their own with 100, like the
				// single-GUID keys in RecordedTV.
				get { return new PropertyKey( new Guid( "BCEEE283-35DF-4D53-826A-F36A3EEFC6BE" ), 100 ); }
			}
			static public PropertyKey ContentSnippet // PKEY_Search_ContentSnippet
			{
				get { return new PropertyKey( new Guid( "0ABE4D16-9384-426B-B41A-EAC3C8E0F147" ), 2 ); }
			}
			static public PropertyKey Contents // PKEY_Search_Contents
			{
				get { return new PropertyKey( new Guid( "B725F130-47EF-101A-A5F1-02608C9EEBAC" ), 19 ); }
			}
			static public PropertyKey EntryID // PKEY_Search_EntryID
			{
				get { return new PropertyKey( new Guid( "49691C90-7E17-101A-A91C-08002B2ECDA9" ), 5 ); }
			}
			static public PropertyKey GatherTime // PKEY_Search_GatherTime
			{
				get { return new PropertyKey( new Guid( "0B63E350-9CCC-11D0-BCDB-00805FCCCE04" ), 8 ); }
			}
			static public PropertyKey HitCount // PKEY_Search_HitCount
			{
				get { return new PropertyKey( new Guid( "49691C90-7E17-101A-A91C-08002B2ECDA9" ), 4 ); }
			}
			static public PropertyKey IsClosedDirectory // PKEY_Search_IsClosedDirectory
			{
				get { return new PropertyKey( new Guid( "0B63E343-9CCC-11D0-BCDB-00805FCCCE04" ), 23 ); }
			}
			static public PropertyKey IsFullyContained // PKEY_Search_IsFullyContained
			{
				get { return new PropertyKey( new Guid( "0B63E343-9CCC-11D0-BCDB-00805FCCCE04" ), 24 ); }
			}
			/// <summary>
			/// LastChangeUSN uses 9 on B725F130, while AccessCount uses 9 on 0B63E350. Only the
			/// GUID distinguishes them.
			/// </summary>
			static public PropertyKey LastChangeUSN // PKEY_Search_LastChangeUSN
			{
				get { return new PropertyKey( new Guid( "B725F130-47EF-101A-A5F1-02608C9EEBAC" ), 9 ); }
			}
			static public PropertyKey LastIndexedTotalTime // PKEY_Search_LastIndexedTotalTime
			{
				get { return new PropertyKey( new Guid( "0B63E350-9CCC-11D0-BCDB-00805FCCCE04" ), 11 ); }
			}
			static public PropertyKey ProviderAttributes // PKEY_Search_ProviderAttributes
			{
				get { return new PropertyKey( new Guid( "AD763AC7-F1ED-4039-9FB4-B7B84EF33CEF" ), 2 ); }
			}
			/// <summary>
			/// ProviderClass 25, ProviderWebDomain 26 and ProviderResultLimit 27 continue the run
			/// on 0B63E343 that starts with IsClosedDirectory 23 and IsFullyContained 24.
			/// </summary>
			static public PropertyKey ProviderClass // PKEY_Search_ProviderClass
			{
				get { return new PropertyKey( new Guid( "0B63E343-9CCC-11D0-BCDB-00805FCCCE04" ), 25 ); }
			}
			static public PropertyKey ProviderResultLimit // PKEY_Search_ProviderResultLimit
			{
				get { return new PropertyKey( new Guid( "0B63E343-9CCC-11D0-BCDB-00805FCCCE04" ), 27 ); }
			}
			static public PropertyKey ProviderWebDomain // PKEY_Search_ProviderWebDomain
			{
				get { return new PropertyKey( new Guid( "0B63E343-9CCC-11D0-BCDB-00805FCCCE04" ), 26 ); }
			}
			/// <summary>
			/// AutoSummary, QueryFocusedSummary and QueryFocusedSummaryWithFallback take 2, 3 and 4
			/// on 560C36C0, in declaration order.
			/// </summary>
			static public PropertyKey QueryFocusedSummary // PKEY_Search_QueryFocusedSummary
			{
				get { return new PropertyKey( new Guid( "560C36C0-503A-11CF-BAA1-00004C752A9A" ), 3 ); }
			}
			static public PropertyKey QueryFocusedSummaryWithFallback // PKEY_Search_QueryFocusedSummaryWithFallback
			{
				get { return new PropertyKey( new Guid( "560C36C0-503A-11CF-BAA1-00004C752A9A" ), 4 ); }
			}
			static public PropertyKey QueryPropertyHits // PKEY_Search_QueryPropertyHits
			{
				get { return new PropertyKey( new Guid( "49691C90-7E17-101A-A91C-08002B2ECDA9" ), 21 ); }
			}
			static public PropertyKey Rank // PKEY_Search_Rank
			{
				get { return new PropertyKey( new Guid( "49691C90-7E17-101A-A91C-08002B2ECDA9" ), 3 ); }
			}
			static public PropertyKey ResultSetAggregateAttributes // PKEY_Search_ResultSetAggregateAttributes
			{
				get { return new PropertyKey( new Guid( "49691C90-7E17-101A-A91C-08002B2ECDA9" ), 28 ); }
			}
			/// <summary>
			/// ResultsRank (2) and Rank (3) share 49691C90 and have similar names. Exchanging their
			/// integers would swap the keys without any error.
			/// </summary>
			static public PropertyKey ResultsRank // PKEY_Search_ResultsRank
			{
				get { return new PropertyKey( new Guid( "49691C90-7E17-101A-A91C-08002B2ECDA9" ), 2 ); }
			}
			static public PropertyKey ReverseFileName // PKEY_Search_ReverseFileName
			{
				get { return new PropertyKey( new Guid( "49691C90-7E17-101A-A91C-08002B2ECDA9" ), 8 ); }
			}
			static public PropertyKey RowID // PKEY_Search_RowID
			{
				get { return new PropertyKey( new Guid( "49691C90-7E17-101A-A91C-08002B2ECDA9" ), 15 ); }
			}
			static public PropertyKey Scope // PKEY_Search_Scope
			{
				get { return new PropertyKey( new Guid( "B725F130-47EF-101A-A5F1-02608C9EEBAC" ), 22 ); }
			}
			static public PropertyKey ShortName // PKEY_Search_ShortName
			{
				get { return new PropertyKey( new Guid( "B725F130-47EF-101A-A5F1-02608C9EEBAC" ), 20 ); }
			}
			static public PropertyKey Store // PKEY_Search_Store
			{
				get { return new PropertyKey( new Guid( "A06992B3-8CAF-4ED7-A547-B259E32AC9FC" ), 100 ); }
			}
			/// <summary>
			/// UrlToIndex (2) and UrlToIndexWithModificationTime (12) share 0B63E343 but are ten
			/// apart numerically.
			/// </summary>
			static public PropertyKey UrlToIndex // PKEY_Search_UrlToIndex
			{
				get { return new PropertyKey( new Guid( "0B63E343-9CCC-11D0-BCDB-00805FCCCE04" ), 2 ); }
			}
			static public PropertyKey UrlToIndexWithModificationTime // PKEY_Search_UrlToIndexWithModificationTime
			{
				get { return new PropertyKey( new Guid( "0B63E343-9CCC-11D0-BCDB-00805FCCCE04" ), 12 ); }
			}
		} // end class Search

		/// <summary>
		/// Summary description for SecondaryTile.
		/// </summary>
		public static class SecondaryTile
		{
			/// <summary>
			/// SecondaryTile has one key: 09736039-456B-4219-BA3E-EC573B58CF97 with 2.
			/// </summary>
			static public PropertyKey IsUninstalled // PKEY_SecondaryTile_IsUninstalled
			{
				get { return new PropertyKey( new Guid( "09736039-456B-4219-BA3E-EC573B58CF97" ), 2 ); }
			}
		} // end class SecondaryTile

		/// <summary>
		/// Summary description for Security.
		/// </summary>
		public static class Security
		{
			/// <summary>
			/// No two of the three Security keys share a GUID. They pass 32, 34 and 25
			/// respectively.
			/// </summary>
			static public PropertyKey AllowedEnterpriseDataProtectionIdentities // PKEY_Security_AllowedEnterpriseDataProtectionIdentities
			{
				get { return new PropertyKey( new Guid( "38D43380-D418-4830-84D5-46935A81C5C6" ), 32 ); }
			}
			static public PropertyKey EncryptionOwners // PKEY_Security_EncryptionOwners
			{
				get { return new PropertyKey( new Guid( "5F5AFF6A-37E5-4780-97EA-80C7565CF535" ), 34 ); }
			}
			static public PropertyKey EncryptionOwnersDisplay // PKEY_Security_EncryptionOwnersDisplay
			{
				get { return new PropertyKey( new Guid( "DE621B8F-E125-43A3-A32D-5665446D632A" ), 25 ); }
			}
		} // end class Security

		/// <summary>
		/// Summary description for Setting.
		/// </summary>
		public static class Setting
		{
			/// <summary>
			/// The eight Setting keys all use 5AB5C75F-15E1-4D65-924A-04754567243C and take each
			/// integer from 2 through 9 exactly once: HostID 2, SettingID 3, PageID 4, GroupID 5,
			/// Condition 6, Glyph 7, GlyphRtl 8 and FontFamily 9. Another key on this GUID needs an
			/// integer outside 2 to 9.
			/// </summary>
			static public PropertyKey Condition // PKEY_Setting_Condition
			{
				get { return new PropertyKey( new Guid( "5AB5C75F-15E1-4D65-924A-04754567243C" ), 6 ); }
			}
			static public PropertyKey FontFamily // PKEY_Setting_FontFamily
			{
				get { return new PropertyKey( new Guid( "5AB5C75F-15E1-4D65-924A-04754567243C" ), 9 ); }
			}
			static public PropertyKey Glyph // PKEY_Setting_Glyph
			{
				get { return new PropertyKey( new Guid( "5AB5C75F-15E1-4D65-924A-04754567243C" ), 7 ); }
			}
			static public PropertyKey GlyphRtl // PKEY_Setting_GlyphRtl
			{
				get { return new PropertyKey( new Guid( "5AB5C75F-15E1-4D65-924A-04754567243C" ), 8 ); }
			}
			static public PropertyKey GroupID // PKEY_Setting_GroupID
			{
				get { return new PropertyKey( new Guid( "5AB5C75F-15E1-4D65-924A-04754567243C" ), 5 ); }
			}
			static public PropertyKey HostID // PKEY_Setting_HostID
			{
				get { return new PropertyKey( new Guid( "5AB5C75F-15E1-4D65-924A-04754567243C" ), 2 ); }
			}
			static public PropertyKey PageID // PKEY_Setting_PageID
			{
				get { return new PropertyKey( new Guid( "5AB5C75F-15E1-4D65-924A-04754567243C" ), 4 ); }
			}
			static public PropertyKey SettingID // PKEY_Setting_SettingID
			{
				get { return new PropertyKey( new Guid( "5AB5C75F-15E1-4D65-924A-04754567243C" ), 3 ); }
			}
		} // end class Setting

		/// <summary>
		/// Summary description for ShareTarget.
		/// </summary>
		public static class ShareTarget
		{
			/// <summary>
			/// ShareTarget has one key: 86407DB8-9DF7-48CD-B986-F999ADC19731 with 2.
			/// </summary>
			static public PropertyKey Description // PKEY_ShareTarget_Description
			{
				get { return new PropertyKey( new Guid( "86407DB8-9DF7-48CD-B986-F999ADC19731" ), 2 ); }
			}
		} // end class ShareTarget

		/// <summary>
		/// Summary description for Shell.
		/// </summary>
		public static class Shell
		{
			/// <summary>
			/// Shell's seven keys use five GUIDs. 49EB6558 carries 1 and 3, 23CDFD25 carries 1 and
			/// 2, and IsDavResource, OmitFromView and SFGAOFlagsStrings each pair a GUID of their
			/// own with 2. Because 1 and 2 recur, the GUID is what separates most of these keys.
			/// </summary>
			static public PropertyKey Exclusion // PKEY_Shell_Exclusion
			{
				get { return new PropertyKey( new Guid( "49EB6558-C09C-46DC-8668-1F848C290D0B" ), 1 ); }
			}
			static public PropertyKey IsDavResource // PKEY_Shell_IsDavResource
			{
				get { return new PropertyKey( new Guid( "0BE3FD71-3F87-40E0-AEAD-0294CF674635" ), 2 ); }
			}
			static public PropertyKey ItemOfflineStatus // PKEY_Shell_ItemOfflineStatus
			{
				get { return new PropertyKey( new Guid( "49EB6558-C09C-46DC-8668-1F848C290D0B" ), 3 ); }
			}
			/// <summary>
			/// NavPaneRootData (1) and NavPaneRootFilter (2) are the only two keys on
			/// 23CDFD25-F531-4C84-A129-488D1506820F.
			/// </summary>
			static public PropertyKey NavPaneRootData // PKEY_Shell_NavPaneRootData
			{
				get { return new PropertyKey( new Guid( "23CDFD25-F531-4C84-A129-488D1506820F" ), 1 ); }
			}
			static public PropertyKey NavPaneRootFilter // PKEY_Shell_NavPaneRootFilter
			{
				get { return new PropertyKey( new Guid( "23CDFD25-F531-4C84-A129-488D1506820F" ), 2 ); }
			}
			static public PropertyKey OmitFromView // PKEY_Shell_OmitFromView
			{
				get { return new PropertyKey( new Guid( "DE35258C-C695-4CBC-B982-38B0AD24CED0" ), 2 ); }
			}
			static public PropertyKey SFGAOFlagsStrings // PKEY_Shell_SFGAOFlagsStrings
			{
				get { return new PropertyKey( new Guid( "D6942081-D53B-443D-AD47-5E059D9CD27A" ), 2 ); }
			}
		} // end class Shell

		/// <summary>
		/// Summary description for Software.
		/// </summary>
		public static class Software
		{
			/// <summary>
			/// Nineteen of the 21 direct Software keys use 841E4F90-FF59-4D16-8947-E81BBFFAB36D and
			/// take each integer from 2 through 20 exactly once. ProductName and ProductVersion
			/// instead use 0CEF7D53-FA64-11D1-A203-0000F81FEDEE, with 7 and 8.
			/// </summary>
			static public PropertyKey AppId // PKEY_Software_AppId
			{
				get { return new PropertyKey( new Guid( "841E4F90-FF59-4D16-8947-E81BBFFAB36D" ), 5 ); }
			}
			static public PropertyKey Comments // PKEY_Software_Comments
			{
				get { return new PropertyKey( new Guid( "841E4F90-FF59-4D16-8947-E81BBFFAB36D" ), 20 ); }
			}
			static public PropertyKey DateInstalled // PKEY_Software_DateInstalled
			{
				get { return new PropertyKey( new Guid( "841E4F90-FF59-4D16-8947-E81BBFFAB36D" ), 11 ); }
			}
			static public PropertyKey DateLastUsed // PKEY_Software_DateLastUsed
			{
				get { return new PropertyKey( new Guid( "841E4F90-FF59-4D16-8947-E81BBFFAB36D" ), 16 ); }
			}
			static public PropertyKey HelpLink // PKEY_Software_HelpLink
			{
				get { return new PropertyKey( new Guid( "841E4F90-FF59-4D16-8947-E81BBFFAB36D" ), 8 ); }
			}
			static public PropertyKey InstallLocation // PKEY_Software_InstallLocation
			{
				get { return new PropertyKey( new Guid( "841E4F90-FF59-4D16-8947-E81BBFFAB36D" ), 9 ); }
			}
			static public PropertyKey InstallSource // PKEY_Software_InstallSource
			{
				get { return new PropertyKey( new Guid( "841E4F90-FF59-4D16-8947-E81BBFFAB36D" ), 10 ); }
			}
			static public PropertyKey ParentName // PKEY_Software_ParentName
			{
				get { return new PropertyKey( new Guid( "841E4F90-FF59-4D16-8947-E81BBFFAB36D" ), 18 ); }
			}
			static public PropertyKey ProductID // PKEY_Software_ProductID
			{
				get { return new PropertyKey( new Guid( "841E4F90-FF59-4D16-8947-E81BBFFAB36D" ), 19 ); }
			}
			/// <summary>
			/// ProductName passes 7, as SupportTelephone does, but on 0CEF7D53. ProductID, despite
			/// the similar name, stays on 841E4F90 with 19.
			/// </summary>
			static public PropertyKey ProductName // PKEY_Software_ProductName
			{
				get { return new PropertyKey( new Guid( "0CEF7D53-FA64-11D1-A203-0000F81FEDEE" ), 7 ); }
			}
			static public PropertyKey ProductVersion // PKEY_Software_ProductVersion
			{
				get { return new PropertyKey( new Guid( "0CEF7D53-FA64-11D1-A203-0000F81FEDEE" ), 8 ); }
			}
			static public PropertyKey Publisher // PKEY_Software_Publisher
			{
				get { return new PropertyKey( new Guid( "841E4F90-FF59-4D16-8947-E81BBFFAB36D" ), 2 ); }
			}
			static public PropertyKey ReadMeUrl // PKEY_Software_ReadMeUrl
			{
				get { return new PropertyKey( new Guid( "841E4F90-FF59-4D16-8947-E81BBFFAB36D" ), 13 ); }
			}
			static public PropertyKey RegisteredCompany // PKEY_Software_RegisteredCompany
			{
				get { return new PropertyKey( new Guid( "841E4F90-FF59-4D16-8947-E81BBFFAB36D" ), 4 ); }
			}
			/// <summary>
			/// RegisteredOwner (3) and RegisteredCompany (4) follow Publisher (2) at the bottom of
			/// the 841E4F90 range.
			/// </summary>
			static public PropertyKey RegisteredOwner // PKEY_Software_RegisteredOwner
			{
				get { return new PropertyKey( new Guid( "841E4F90-FF59-4D16-8947-E81BBFFAB36D" ), 3 ); }
			}
			static public PropertyKey SupportContactName // PKEY_Software_SupportContactName
			{
				get { return new PropertyKey( new Guid( "841E4F90-FF59-4D16-8947-E81BBFFAB36D" ), 12 ); }
			}
			static public PropertyKey SupportTelephone // PKEY_Software_SupportTelephone
			{
				get { return new PropertyKey( new Guid( "841E4F90-FF59-4D16-8947-E81BBFFAB36D" ), 7 ); }
			}
			static public PropertyKey SupportUrl // PKEY_Software_SupportUrl
			{
				get { return new PropertyKey( new Guid( "841E4F90-FF59-4D16-8947-E81BBFFAB36D" ), 6 ); }
			}
			static public PropertyKey TasksFileUrl // PKEY_Software_TasksFileUrl
			{
				get { return new PropertyKey( new Guid( "841E4F90-FF59-4D16-8947-E81BBFFAB36D" ), 17 ); }
			}
			static public PropertyKey TimesUsed // PKEY_Software_TimesUsed
			{
				get { return new PropertyKey( new Guid( "841E4F90-FF59-4D16-8947-E81BBFFAB36D" ), 15 ); }
			}
			static public PropertyKey UpdateInfoUrl // PKEY_Software_UpdateInfoUrl
			{
				get { return new PropertyKey( new Guid( "841E4F90-FF59-4D16-8947-E81BBFFAB36D" ), 14 ); }
			}

			/// <summary>
			/// Summary description for NullPreview.
			/// </summary>
			public static class NullPreview
			{
				/// <summary>
				/// NullPreview reuses the outer 841E4F90 GUID, so its integers 997, 998 and 999
				/// share one numbering space with Software's 2 through 20. A new key in either
				/// class must avoid all of them. The listing is alphabetical, so TotalSize (997)
				/// appears last.
				/// </summary>
				static public PropertyKey Subtitle // PKEY_Software_NullPreview_Subtitle
				{
					get { return new PropertyKey( new Guid( "841E4F90-FF59-4D16-8947-E81BBFFAB36D" ), 998 ); }
				}
				static public PropertyKey Title // PKEY_Software_NullPreview_Title
				{
					get { return new PropertyKey( new Guid( "841E4F90-FF59-4D16-8947-E81BBFFAB36D" ), 999 ); }
				}
				static public PropertyKey TotalSize // PKEY_Software_NullPreview_TotalSize
				{
					get { return new PropertyKey( new Guid( "841E4F90-FF59-4D16-8947-E81BBFFAB36D" ), 997 ); }
				}
			} // end class NullPreview
		} // end class Software

		/// <summary>
		/// Summary description for StartMenu.
		/// </summary>
		public static class StartMenu
		{
			/// <summary>
			/// The six StartMenu keys share 4BD13B3D-E68B-44EC-89EE-7611789D4070 and use 100 to 105
			/// once each: Group 100, RunCommand 101, Query 102, GroupItem 103, IncludeInScope 104
			/// and ResultSourceId 105.
			/// </summary>
			static public PropertyKey Group // PKEY_StartMenu_Group
			{
				get { return new PropertyKey( new Guid( "4BD13B3D-E68B-44EC-89EE-7611789D4070" ), 100 ); }
			}
			static public PropertyKey GroupItem // PKEY_StartMenu_GroupItem
			{
				get { return new PropertyKey( new Guid( "4BD13B3D-E68B-44EC-89EE-7611789D4070" ), 103 ); }
			}
			static public PropertyKey IncludeInScope // PKEY_StartMenu_IncludeInScope
			{
				get { return new PropertyKey( new Guid( "4BD13B3D-E68B-44EC-89EE-7611789D4070" ), 104 ); }
			}
			static public PropertyKey Query // PKEY_StartMenu_Query
			{
				get { return new PropertyKey( new Guid( "4BD13B3D-E68B-44EC-89EE-7611789D4070" ), 102 ); }
			}
			static public PropertyKey ResultSourceId // PKEY_StartMenu_ResultSourceId
			{
				get { return new PropertyKey( new Guid( "4BD13B3D-E68B-44EC-89EE-7611789D4070" ), 105 ); }
			}
			static public PropertyKey RunCommand // PKEY_StartMenu_RunCommand
			{
				get { return new PropertyKey( new Guid( "4BD13B3D-E68B-44EC-89EE-7611789D4070" ), 101 ); }
			}
		} // end class StartMenu

		/// <summary>
		/// Summary description for Storage.
		/// </summary>
		public static partial class Storage
		{
			/// <summary>
			/// Both Storage keys use 4D1EBEE8-0803-4774-9842-B77DB50265E9: Portable is 2 and
			/// RemovableMedia is 3.
			/// </summary>
			static public PropertyKey Portable // PKEY_Storage_Portable
			{
				get { return new PropertyKey( new Guid( "4D1EBEE8-0803-4774-9842-B77DB50265E9" ), 2 ); }
			}
			static public PropertyKey RemovableMedia // PKEY_Storage_RemovableMedia
			{
				get { return new PropertyKey( new Guid( "4D1EBEE8-0803-4774-9842-B77DB50265E9" ), 3 ); }
			}
		} // end class Storage
	} // end class System
} // end namespace LogicNP.EZNamespaceExtensions.PropertySystem
