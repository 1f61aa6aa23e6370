/*
 * Groups property keys into nested static classes by topic, so callers can write an expression
 * like System.Message.FromName instead of repeating a GUID string and an integer. Every getter
 * here builds a new PropertyKey from a GUID parsed from braced text and an integer ID, and stores
 * nothing. No state is shared, so the getters can be read in any order. Several classes reuse the
 * same GUID for many keys, and some GUIDs recur across classes. The GUID-and-integer pair, not the
 * member name, is therefore what keeps two keys apart.
 */
namespace LogicNP.EZNamespaceExtensions.PropertySystem {
    public static partial class System {
        public static partial class History {
            /// <summary>
            /// Inside the enclosing class named System, a bare System.Guid would be looked up in
            /// that class rather than in the System namespace, which is why every key spells
            /// global::System.Guid. Reading IsOfflineFavorite builds a key from GUID
            /// 5CBF2787-48CF-4208-B90E-EE5E5D420294 and ID 14. A second read builds another key the
            /// same way rather than returning a stored one. The string is parsed on each read, so a
            /// malformed GUID would throw FormatException when the property is read, not when the
            /// class loads.
            /// </summary>
            public static PropertyKey IsOfflineFavorite { get { return new PropertyKey(new global::System.Guid("{5CBF2787-48CF-4208-B90E-EE5E5D420294}"), 14); } }
            public static PropertyKey IsPinnedFavorite { get { return new PropertyKey(new global::System.Guid("{5CBF2787-48CF-4208-B90E-EE5E5D420294}"), 15); } }
            /// <summary>
            /// Members are listed alphabetically, not by ID, so IsTopLevel with ID 17 comes before
            /// IsTypedUrl with ID 16. Reordering lines changes no key.
            /// </summary>
            public static PropertyKey IsTopLevel { get { return new PropertyKey(new global::System.Guid("{5CBF2787-48CF-4208-B90E-EE5E5D420294}"), 17); } }
            public static PropertyKey IsTypedUrl { get { return new PropertyKey(new global::System.Guid("{5CBF2787-48CF-4208-B90E-EE5E5D420294}"), 16); } }
            public static PropertyKey Keywords { get { return new PropertyKey(new global::System.Guid("{5CBF2787-48CF-4208-B90E-EE5E5D420294}"), 19); } }
            public static PropertyKey Points { get { return new PropertyKey(new global::System.Guid("{5CBF2787-48CF-4208-B90E-EE5E5D420294}"), 28); } }
            /// <summary>
            /// History does not use just one GUID. SelectionCount and TargetUrlHostName use
            /// 1CE0D6BC-536C-4600-B0DD-7E0C66B350D5 with IDs 8 and 9, while the rest use 5CBF2787
            /// with other IDs.
            /// </summary>
            public static PropertyKey SelectionCount { get { return new PropertyKey(new global::System.Guid("{1CE0D6BC-536C-4600-B0DD-7E0C66B350D5}"), 8); } }
            public static PropertyKey Sessions { get { return new PropertyKey(new global::System.Guid("{5CBF2787-48CF-4208-B90E-EE5E5D420294}"), 29); } }
            public static PropertyKey SubscriptionCookie { get { return new PropertyKey(new global::System.Guid("{5CBF2787-48CF-4208-B90E-EE5E5D420294}"), 33); } }
            /// <summary>
            /// Link.TargetUrlHostName has the same member name but a different pair (8A2F99F9…, ID
            /// 5), so the class qualifier decides which key a caller gets.
            /// </summary>
            public static PropertyKey TargetUrlHostName { get { return new PropertyKey(new global::System.Guid("{1CE0D6BC-536C-4600-B0DD-7E0C66B350D5}"), 9); } }
            public static PropertyKey Tracking { get { return new PropertyKey(new global::System.Guid("{5CBF2787-48CF-4208-B90E-EE5E5D420294}"), 34); } }
            public static PropertyKey UrlExtraInfo { get { return new PropertyKey(new global::System.Guid("{5CBF2787-48CF-4208-B90E-EE5E5D420294}"), 5); } }
            /// <summary>
            /// Under 5CBF2787-48CF-4208-B90E-EE5E5D420294, History takes IDs 1, 5, 7, 14–17, 19,
            /// 20, 22, 28, 29, 33, 34 and 41, and Link takes 2, 21, 23 and 35–38. A new key under
            /// this GUID must avoid both sets, or two names would denote the same key.
            /// </summary>
            public static PropertyKey UrlHash { get { return new PropertyKey(new global::System.Guid("{5CBF2787-48CF-4208-B90E-EE5E5D420294}"), 1); } }
            public static PropertyKey UserDescription { get { return new PropertyKey(new global::System.Guid("{5CBF2787-48CF-4208-B90E-EE5E5D420294}"), 22); } }
            public static PropertyKey UserKeywords { get { return new PropertyKey(new global::System.Guid("{5CBF2787-48CF-4208-B90E-EE5E5D420294}"), 20); } }
            public static PropertyKey VisitCount { get { return new PropertyKey(new global::System.Guid("{5CBF2787-48CF-4208-B90E-EE5E5D420294}"), 7); } }
            /// <summary>
            /// Watch carries ID 41, the highest ID used with this GUID here.
            /// </summary>
            public static PropertyKey Watch { get { return new PropertyKey(new global::System.Guid("{5CBF2787-48CF-4208-B90E-EE5E5D420294}"), 41); } }
        }
        /// <summary>
        /// Unlike History, Home is not declared partial, so all its members must sit in this
        /// declaration. All its keys share 30C8EEF4-A832-41E2-AB32-E3C3CA28FD29, with IDs 2, 3, 4
        /// and 6 here and ID 5 in the nested PropList class.
        /// </summary>
        public static class Home {
            public static PropertyKey Grouping { get { return new PropertyKey(new global::System.Guid("{30C8EEF4-A832-41E2-AB32-E3C3CA28FD29}"), 2); } }
            public static PropertyKey IsPinned { get { return new PropertyKey(new global::System.Guid("{30C8EEF4-A832-41E2-AB32-E3C3CA28FD29}"), 4); } }
            public static PropertyKey ItemFolderPathDisplay { get { return new PropertyKey(new global::System.Guid("{30C8EEF4-A832-41E2-AB32-E3C3CA28FD29}"), 6); } }
            public static PropertyKey SortOrder { get { return new PropertyKey(new global::System.Guid("{30C8EEF4-A832-41E2-AB32-E3C3CA28FD29}"), 3); } }
            /// <summary>
            /// The nested class only adds a naming level, so callers write
            /// System.Home.PropList.Sort. Its key still uses Home's GUID.
            /// </summary>
            public static class PropList {
                /// <summary>
                /// ID 5 fills the gap between SortOrder (3), IsPinned (4) and ItemFolderPathDisplay
                /// (6) under the same GUID. Giving Home a new member with ID 5 would therefore
                /// duplicate this key.
                /// </summary>
                public static PropertyKey Sort { get { return new PropertyKey(new global::System.Guid("{30C8EEF4-A832-41E2-AB32-E3C3CA28FD29}"), 5); } }
            }
        }
        /// <summary>
        /// Nearly every Identity key has its own GUID and the same ID, 100, so only the GUID tells
        /// them apart. Copying a line and changing just the name would produce a duplicate key.
        /// KeyProviderContext and KeyProviderName are the exception: they share one GUID and differ
        /// by ID.
        /// </summary>
        public static class Identity {
            public static PropertyKey Blob { get { return new PropertyKey(new global::System.Guid("{8C3B93A4-BAED-1A83-9A32-102EE313F6EB}"), 100); } }
            public static PropertyKey DisplayName { get { return new PropertyKey(new global::System.Guid("{7D683FC9-D155-45A8-BB1F-89D19BCB792F}"), 100); } }
            public static PropertyKey InternetSid { get { return new PropertyKey(new global::System.Guid("{6D6D5D49-265D-4688-9F4E-1FDD33E7CC83}"), 100); } }
            public static PropertyKey IsMeIdentity { get { return new PropertyKey(new global::System.Guid("{A4108708-09DF-4377-9DFC-6D99986D5A67}"), 100); } }
            /// <summary>
            /// Listed alphabetically, so ID 17 appears before KeyProviderName's ID 16 on the shared
            /// GUID A26F4AFC-7346-4299-BE47-EB1AE613139F.
            /// </summary>
            public static PropertyKey KeyProviderContext { get { return new PropertyKey(new global::System.Guid("{A26F4AFC-7346-4299-BE47-EB1AE613139F}"), 17); } }
            public static PropertyKey KeyProviderName { get { return new PropertyKey(new global::System.Guid("{A26F4AFC-7346-4299-BE47-EB1AE613139F}"), 16); } }
            public static PropertyKey LogonStatusString { get { return new PropertyKey(new global::System.Guid("{F18DEDF3-337F-42C0-9E03-CEE08708A8C3}"), 100); } }
            public static PropertyKey PrimaryEmailAddress { get { return new PropertyKey(new global::System.Guid("{FCC16823-BAED-4F24-9B32-A0982117F7FA}"), 100); } }
            public static PropertyKey PrimarySid { get { return new PropertyKey(new global::System.Guid("{2B1B801E-C0C1-4987-9EC5-72FA89814787}"), 100); } }
            public static PropertyKey ProviderData { get { return new PropertyKey(new global::System.Guid("{A8A74B92-361B-4E9A-B722-7C4A7330A312}"), 100); } }
            public static PropertyKey ProviderID { get { return new PropertyKey(new global::System.Guid("{74A7DE49-FA11-4D3D-A006-DB7E08675916}"), 100); } }
            public static PropertyKey QualifiedUserName { get { return new PropertyKey(new global::System.Guid("{DA520E51-F4E9-4739-AC82-02E0A95C9030}"), 100); } }
            public static PropertyKey UniqueID { get { return new PropertyKey(new global::System.Guid("{E55FC3B0-2B60-4220-918E-B21E8BF16016}"), 100); } }
            public static PropertyKey UserName { get { return new PropertyKey(new global::System.Guid("{C4322503-78CA-49C6-9ACC-A68E2AFD7B6B}"), 100); } }
        }
        /// <summary>
        /// Both keys use ID 100 with separate GUIDs, following the same pattern as most of
        /// Identity.
        /// </summary>
        public static class IdentityProvider {
            public static PropertyKey Name { get { return new PropertyKey(new global::System.Guid("{B96EFF7B-35CA-4A35-8607-29E3A54C46EA}"), 100); } }
            public static PropertyKey Picture { get { return new PropertyKey(new global::System.Guid("{2425166F-5642-4864-992F-98FD98F294C3}"), 100); } }
        }
        /// <summary>
        /// Image draws on three kinds of key. 6444048F-4C8B-11D1-8B70-080036B11A03 carries IDs 3–7
        /// and 13, 14B81DA1-0135-4D31-96D9-6CBFC9671A99 carries IDs 259, 33432, 40096 and 40961,
        /// and the others pair a separate GUID with ID 100. Media.FrameCount also uses the 6444048F
        /// GUID, with ID 12.
        /// </summary>
        public static class Image {
            public static PropertyKey BitDepth { get { return new PropertyKey(new global::System.Guid("{6444048F-4C8B-11D1-8B70-080036B11A03}"), 7); } }
            /// <summary>
            /// IDs on this GUID are large but well within int range and are passed unchanged to the
            /// PropertyKey constructor.
            /// </summary>
            public static PropertyKey ColorSpace { get { return new PropertyKey(new global::System.Guid("{14B81DA1-0135-4D31-96D9-6CBFC9671A99}"), 40961); } }
            /// <summary>
            /// CompressedBitsPerPixel and its Numerator and Denominator are three unrelated keys
            /// with three different GUIDs. Nothing here computes one from the others.
            /// </summary>
            public static PropertyKey CompressedBitsPerPixel { get { return new PropertyKey(new global::System.Guid("{364B6FA9-37AB-482A-BE2B-AE02F60D4318}"), 100); } }
            public static PropertyKey CompressedBitsPerPixelDenominator { get { return new PropertyKey(new global::System.Guid("{1F8844E1-24AD-4508-9DFD-5326A415CE02}"), 100); } }
            public static PropertyKey CompressedBitsPerPixelNumerator { get { return new PropertyKey(new global::System.Guid("{D21A7148-D32C-4624-8900-277210F79C0F}"), 100); } }
            public static PropertyKey Compression { get { return new PropertyKey(new global::System.Guid("{14B81DA1-0135-4D31-96D9-6CBFC9671A99}"), 259); } }
            public static PropertyKey CompressionText { get { return new PropertyKey(new global::System.Guid("{3F08E66F-2F44-4BB9-A682-AC35D2562322}"), 100); } }
            public static PropertyKey Copyright { get { return new PropertyKey(new global::System.Guid("{14B81DA1-0135-4D31-96D9-6CBFC9671A99}"), 33432); } }
            /// <summary>
            /// Dimensions (ID 13) is a key of its own. It is not derived from HorizontalSize (ID 3)
            /// or VerticalSize (ID 4), which share its GUID.
            /// </summary>
            public static PropertyKey Dimensions { get { return new PropertyKey(new global::System.Guid("{6444048F-4C8B-11D1-8B70-080036B11A03}"), 13); } }
            public static PropertyKey HorizontalResolution { get { return new PropertyKey(new global::System.Guid("{6444048F-4C8B-11D1-8B70-080036B11A03}"), 5); } }
            public static PropertyKey HorizontalSize { get { return new PropertyKey(new global::System.Guid("{6444048F-4C8B-11D1-8B70-080036B11A03}"), 3); } }
            public static PropertyKey ImageID { get { return new PropertyKey(new global::System.Guid("{10DABE05-32AA-4C29-BF1A-63E2D220587F}"), 100); } }
            public static PropertyKey PropertyBag { get { return new PropertyKey(new global::System.Guid("{14B81DA1-0135-4D31-96D9-6CBFC9671A99}"), 40096); } }
            public static PropertyKey ResolutionUnit { get { return new PropertyKey(new global::System.Guid("{19B51FA6-1F92-4A5C-AB48-7DF0ABD67444}"), 100); } }
            public static PropertyKey VerticalResolution { get { return new PropertyKey(new global::System.Guid("{6444048F-4C8B-11D1-8B70-080036B11A03}"), 6); } }
            public static PropertyKey VerticalSize { get { return new PropertyKey(new global::System.Guid("{6444048F-4C8B-11D1-8B70-080036B11A03}"), 4); } }
        }
        /// <summary>
        /// All three keys share FCEFF153-E839-4CF3-A9E7-EA22832094B8 with IDs 121–123, listed by
        /// name, so IconReferences (123) comes first.
        /// </summary>
        public static class ItemCustomState {
            public static PropertyKey IconReferences { get { return new PropertyKey(new global::System.Guid("{FCEFF153-E839-4CF3-A9E7-EA22832094B8}"), 123); } }
            public static PropertyKey StateList { get { return new PropertyKey(new global::System.Guid("{FCEFF153-E839-4CF3-A9E7-EA22832094B8}"), 121); } }
            public static PropertyKey Values { get { return new PropertyKey(new global::System.Guid("{FCEFF153-E839-4CF3-A9E7-EA22832094B8}"), 122); } }
        }
        /// <summary>
        /// Two keys, each with its own GUID and ID 100.
        /// </summary>
        public static class Journal {
            public static PropertyKey Contacts { get { return new PropertyKey(new global::System.Guid("{DEA7C82C-1D89-4A66-9427-A4E3DEBABCB1}"), 100); } }
            public static PropertyKey EntryType { get { return new PropertyKey(new global::System.Guid("{95BEB1FC-326D-4644-B396-CD3ED90E6DDF}"), 100); } }
        }
        /// <summary>
        /// All ten LOGON keys share 705D8364-7547-468C-8C88-84860BCBED4C and use each ID from 200
        /// to 209 exactly once, for example LUID 200, AuthenticationPackage 201 and Status 209.
        /// </summary>
        public static class LOGON {
            public static PropertyKey AuthenticationPackage { get { return new PropertyKey(new global::System.Guid("{705D8364-7547-468C-8C88-84860BCBED4C}"), 201); } }
            public static PropertyKey ClientName { get { return new PropertyKey(new global::System.Guid("{705D8364-7547-468C-8C88-84860BCBED4C}"), 207); } }
            public static PropertyKey DnsDomainName { get { return new PropertyKey(new global::System.Guid("{705D8364-7547-468C-8C88-84860BCBED4C}"), 205); } }
            public static PropertyKey LUID { get { return new PropertyKey(new global::System.Guid("{705D8364-7547-468C-8C88-84860BCBED4C}"), 200); } }
            public static PropertyKey LogonServer { get { return new PropertyKey(new global::System.Guid("{705D8364-7547-468C-8C88-84860BCBED4C}"), 204); } }
            public static PropertyKey LogonTime { get { return new PropertyKey(new global::System.Guid("{705D8364-7547-468C-8C88-84860BCBED4C}"), 203); } }
            /// <summary>
            /// LOGON.Status, Link.Status and Media.Status have the same name but three different
            /// GUID-and-ID pairs. A caller picks among them only through the enclosing class.
            /// </summary>
            public static PropertyKey Status { get { return new PropertyKey(new global::System.Guid("{705D8364-7547-468C-8C88-84860BCBED4C}"), 209); } }
            public static PropertyKey TSSession { get { return new PropertyKey(new global::System.Guid("{705D8364-7547-468C-8C88-84860BCBED4C}"), 202); } }
            public static PropertyKey UPN { get { return new PropertyKey(new global::System.Guid("{705D8364-7547-468C-8C88-84860BCBED4C}"), 206); } }
            public static PropertyKey WinStationName { get { return new PropertyKey(new global::System.Guid("{705D8364-7547-468C-8C88-84860BCBED4C}"), 208); } }
        }
        /// <summary>
        /// Launcher keys share 0DED77B3-C614-456C-AE5B-285B38D7B01B with IDs 2, 3, 6, 7, 8, 10 and
        /// 21. The gaps are not used by any member here.
        /// </summary>
        public static class Launcher {
            public static PropertyKey AppState { get { return new PropertyKey(new global::System.Guid("{0DED77B3-C614-456C-AE5B-285B38D7B01B}"), 7); } }
            public static PropertyKey GroupID { get { return new PropertyKey(new global::System.Guid("{0DED77B3-C614-456C-AE5B-285B38D7B01B}"), 3); } }
            public static PropertyKey Order { get { return new PropertyKey(new global::System.Guid("{0DED77B3-C614-456C-AE5B-285B38D7B01B}"), 2); } }
            public static PropertyKey SplashScreenImagePath { get { return new PropertyKey(new global::System.Guid("{0DED77B3-C614-456C-AE5B-285B38D7B01B}"), 10); } }
            public static PropertyKey TileSize { get { return new PropertyKey(new global::System.Guid("{0DED77B3-C614-456C-AE5B-285B38D7B01B}"), 8); } }
            public static PropertyKey ViewID { get { return new PropertyKey(new global::System.Guid("{0DED77B3-C614-456C-AE5B-285B38D7B01B}"), 6); } }
            public static PropertyKey WinStoreCategoryId { get { return new PropertyKey(new global::System.Guid("{0DED77B3-C614-456C-AE5B-285B38D7B01B}"), 21); } }
        }
        /// <summary>
        /// The five keys share C9944A21-A406-48FE-8225-AEC7E24C211B with IDs 500–504. Group (504)
        /// appears mid-list only because of alphabetical order.
        /// </summary>
        public static class LayoutPattern {
            public static PropertyKey ContentViewModeForBrowse { get { return new PropertyKey(new global::System.Guid("{C9944A21-A406-48FE-8225-AEC7E24C211B}"), 500); } }
            public static PropertyKey ContentViewModeForSearch { get { return new PropertyKey(new global::System.Guid("{C9944A21-A406-48FE-8225-AEC7E24C211B}"), 501); } }
            public static PropertyKey Group { get { return new PropertyKey(new global::System.Guid("{C9944A21-A406-48FE-8225-AEC7E24C211B}"), 504); } }
            public static PropertyKey PlaceHolder { get { return new PropertyKey(new global::System.Guid("{C9944A21-A406-48FE-8225-AEC7E24C211B}"), 502); } }
            public static PropertyKey TilesViewMode { get { return new PropertyKey(new global::System.Guid("{C9944A21-A406-48FE-8225-AEC7E24C211B}"), 503); } }
        }
        /// <summary>
        /// Link mixes six GUIDs. ID 2 alone appears under four of them: TargetParsingPath
        /// (B9B4B3FC…), FeedItemLocalId (8A2F99F9…), TargetExtension (7A7D76F4…) and TargetUrl
        /// (5CBF2787…). The ID therefore never identifies a key without its GUID.
        /// </summary>
        public static class Link {
            public static PropertyKey Arguments { get { return new PropertyKey(new global::System.Guid("{436F2667-14E2-4FEB-B30A-146C53B5B674}"), 100); } }
            public static PropertyKey Comment { get { return new PropertyKey(new global::System.Guid("{B9B4B3FC-2B51-4A42-B5D8-324146AFCF25}"), 5); } }
            /// <summary>
            /// DateVisited, Description, HotKey, ShowCmd, TargetUrl, WhatsNew and WorkingFolderPath
            /// share History's 5CBF2787 GUID. Their IDs must stay clear of those History uses.
            /// </summary>
            public static PropertyKey DateVisited { get { return new PropertyKey(new global::System.Guid("{5CBF2787-48CF-4208-B90E-EE5E5D420294}"), 23); } }
            public static PropertyKey Description { get { return new PropertyKey(new global::System.Guid("{5CBF2787-48CF-4208-B90E-EE5E5D420294}"), 21); } }
            public static PropertyKey FeedItemLocalId { get { return new PropertyKey(new global::System.Guid("{8A2F99F9-3C37-465D-A8D7-69777A246D0C}"), 2); } }
            public static PropertyKey HotKey { get { return new PropertyKey(new global::System.Guid("{5CBF2787-48CF-4208-B90E-EE5E5D420294}"), 36); } }
            public static PropertyKey ShowCmd { get { return new PropertyKey(new global::System.Guid("{5CBF2787-48CF-4208-B90E-EE5E5D420294}"), 37); } }
            public static PropertyKey Status { get { return new PropertyKey(new global::System.Guid("{B9B4B3FC-2B51-4A42-B5D8-324146AFCF25}"), 3); } }
            public static PropertyKey TargetExtension { get { return new PropertyKey(new global::System.Guid("{7A7D76F4-B630-4BD7-95FF-37CC51A975C9}"), 2); } }
            public static PropertyKey TargetParsingPath { get { return new PropertyKey(new global::System.Guid("{B9B4B3FC-2B51-4A42-B5D8-324146AFCF25}"), 2); } }
            /// <summary>
            /// TargetSFGAOFlags (B9B4B3FC…, ID 8) and TargetSFGAOFlagsStrings (D6942081…, ID 3) are
            /// independent keys. No conversion between them happens here.
            /// </summary>
            public static PropertyKey TargetSFGAOFlags { get { return new PropertyKey(new global::System.Guid("{B9B4B3FC-2B51-4A42-B5D8-324146AFCF25}"), 8); } }
            public static PropertyKey TargetSFGAOFlagsStrings { get { return new PropertyKey(new global::System.Guid("{D6942081-D53B-443D-AD47-5E059D9CD27A}"), 3); } }
            public static PropertyKey TargetUrl { get { return new PropertyKey(new global::System.Guid("{5CBF2787-48CF-4208-B90E-EE5E5D420294}"), 2); } }
            /// <summary>
            /// TargetUrlHostName and TargetUrlPath share FeedItemLocalId's GUID
            /// 8A2F99F9-3C37-465D-A8D7-69777A246D0C, taking IDs 5 and 6 beside its 2.
            /// </summary>
            public static PropertyKey TargetUrlHostName { get { return new PropertyKey(new global::System.Guid("{8A2F99F9-3C37-465D-A8D7-69777A246D0C}"), 5); } }
            public static PropertyKey TargetUrlPath { get { return new PropertyKey(new global::System.Guid("{8A2F99F9-3C37-465D-A8D7-69777A246D0C}"), 6); } }
            public static PropertyKey WhatsNew { get { return new PropertyKey(new global::System.Guid("{5CBF2787-48CF-4208-B90E-EE5E5D420294}"), 38); } }
            public static PropertyKey WorkingFolderPath { get { return new PropertyKey(new global::System.Guid("{5CBF2787-48CF-4208-B90E-EE5E5D420294}"), 35); } }
        }
        /// <summary>
        /// The four keys share 4F289A46-2BBB-4AE8-9EDA-E5E034707A71 with IDs 2–5. CompressedSize
        /// (2) comes after CRC16 (3) because of alphabetical order.
        /// </summary>
        public static class LzhFolder {
            public static PropertyKey CRC16 { get { return new PropertyKey(new global::System.Guid("{4F289A46-2BBB-4AE8-9EDA-E5E034707A71}"), 3); } }
            public static PropertyKey CompressedSize { get { return new PropertyKey(new global::System.Guid("{4F289A46-2BBB-4AE8-9EDA-E5E034707A71}"), 2); } }
            public static PropertyKey Method { get { return new PropertyKey(new global::System.Guid("{4F289A46-2BBB-4AE8-9EDA-E5E034707A71}"), 4); } }
            /// <summary>
            /// Ratio is a key of its own. Nothing here computes it from CompressedSize.
            /// </summary>
            public static PropertyKey Ratio { get { return new PropertyKey(new global::System.Guid("{4F289A46-2BBB-4AE8-9EDA-E5E034707A71}"), 5); } }
        }
        /// <summary>
        /// Most Media keys use 64440492-4C8B-11D1-8B70-080036B11A03, with IDs scattered between 7
        /// and 50 plus 100 and 101. Duration, FrameCount, SubTitle, Year and a few ID-100 keys use
        /// other GUIDs. The GUID has to be copied exactly when adding a member.
        /// </summary>
        public static class Media {
            public static PropertyKey AuthorUrl { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 32); } }
            public static PropertyKey AverageLevel { get { return new PropertyKey(new global::System.Guid("{09EDD5B6-B301-43C5-9990-D00302EFFD46}"), 100); } }
            public static PropertyKey ClassPrimaryID { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 13); } }
            public static PropertyKey ClassSecondaryID { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 14); } }
            public static PropertyKey CollectionGroupID { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 24); } }
            public static PropertyKey CollectionID { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 25); } }
            public static PropertyKey ContentDistributor { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 18); } }
            public static PropertyKey ContentID { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 26); } }
            public static PropertyKey CreatorApplication { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 27); } }
            public static PropertyKey CreatorApplicationVersion { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 28); } }
            public static PropertyKey DVDID { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 15); } }
            public static PropertyKey DateEncoded { get { return new PropertyKey(new global::System.Guid("{2E4B640D-5019-46D8-8881-55414CC5CAA0}"), 100); } }
            public static PropertyKey DateReleased { get { return new PropertyKey(new global::System.Guid("{DE41CC29-6971-4290-B472-F59F2E2F31E2}"), 100); } }
            public static PropertyKey DlnaProfileID { get { return new PropertyKey(new global::System.Guid("{CFA31B45-525D-4998-BB44-3F7D81542FA4}"), 100); } }
            /// <summary>
            /// The GUID here begins 64440490, not 64440492 like its neighbours. It is a different
            /// format GUID, so changing that digit would turn Duration into a different key.
            /// </summary>
            public static PropertyKey Duration { get { return new PropertyKey(new global::System.Guid("{64440490-4C8B-11D1-8B70-080036B11A03}"), 3); } }
            public static PropertyKey EncodedBy { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 36); } }
            public static PropertyKey EncodingSettings { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 37); } }
            /// <summary>
            /// EpisodeNumber (100) and SeasonNumber (101) sit on the common Media GUID, outside the
            /// 7–50 band the other members on it use.
            /// </summary>
            public static PropertyKey EpisodeNumber { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 100); } }
            /// <summary>
            /// FrameCount borrows Image's 6444048F GUID with ID 12, which no Image member uses.
            /// </summary>
            public static PropertyKey FrameCount { get { return new PropertyKey(new global::System.Guid("{6444048F-4C8B-11D1-8B70-080036B11A03}"), 12); } }
            public static PropertyKey MCDI { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 16); } }
            public static PropertyKey MetadataContentProvider { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 17); } }
            public static PropertyKey Producer { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 22); } }
            public static PropertyKey PromotionUrl { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 33); } }
            public static PropertyKey ProtectionType { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 38); } }
            public static PropertyKey ProviderRating { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 39); } }
            public static PropertyKey ProviderStyle { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 40); } }
            public static PropertyKey Publisher { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 30); } }
            public static PropertyKey SeasonNumber { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 101); } }
            public static PropertyKey SeriesName { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 42); } }
            public static PropertyKey Status { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 7); } }
            /// <summary>
            /// ID 38 also appears on ProtectionType, but with the 64440492 GUID. Here it pairs with
            /// 56A3372E-CE9C-11D2-9F0E-006097C686F6, so the two keys differ.
            /// </summary>
            public static PropertyKey SubTitle { get { return new PropertyKey(new global::System.Guid("{56A3372E-CE9C-11D2-9F0E-006097C686F6}"), 38); } }
            public static PropertyKey SubscriptionContentId { get { return new PropertyKey(new global::System.Guid("{9AEBAE7A-9644-487D-A92C-657585ED751A}"), 100); } }
            /// <summary>
            /// The four thumbnail keys take consecutive IDs 47–50 on the common GUID, each a
            /// separate key. The Path and Uri variants are not derived from each other here.
            /// </summary>
            public static PropertyKey ThumbnailLargePath { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 47); } }
            public static PropertyKey ThumbnailLargeUri { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 48); } }
            public static PropertyKey ThumbnailSmallPath { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 49); } }
            public static PropertyKey ThumbnailSmallUri { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 50); } }
            public static PropertyKey UniqueFileIdentifier { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 35); } }
            public static PropertyKey UserNoAutoInfo { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 41); } }
            public static PropertyKey UserWebUrl { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 34); } }
            public static PropertyKey Writer { get { return new PropertyKey(new global::System.Guid("{64440492-4C8B-11D1-8B70-080036B11A03}"), 23); } }
            /// <summary>
            /// Year shares SubTitle's 56A3372E GUID, with ID 5 instead of 38.
            /// </summary>
            public static PropertyKey Year { get { return new PropertyKey(new global::System.Guid("{56A3372E-CE9C-11D2-9F0E-006097C686F6}"), 5); } }
        }
        public static partial class Message {
            /// <summary>
            /// AttachmentContents has its own GUID and ID 100. AttachmentNames sits on the shared
            /// E3E0584C GUID with ID 21, so the two are unrelated keys despite the similar names.
            /// </summary>
            public static PropertyKey AttachmentContents { get { return new PropertyKey(new global::System.Guid("{3143BF7C-80A8-4854-8880-E2E40189BDD0}"), 100); } }
            public static PropertyKey AttachmentNames { get { return new PropertyKey(new global::System.Guid("{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}"), 21); } }
            /// <summary>
            /// On E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD the address and name keys come in adjacent
            /// ID pairs: BccAddress 2 and BccName 3, CcAddress 4 and CcName 5, FromAddress 13 and
            /// FromName 14.
            /// </summary>
            public static PropertyKey BccAddress { get { return new PropertyKey(new global::System.Guid("{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}"), 2); } }
            public static PropertyKey BccName { get { return new PropertyKey(new global::System.Guid("{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}"), 3); } }
            public static PropertyKey CcAddress { get { return new PropertyKey(new global::System.Guid("{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}"), 4); } }
            public static PropertyKey CcName { get { return new PropertyKey(new global::System.Guid("{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}"), 5); } }
            /// <summary>
            /// ConversationID (100) and ConversationIndex (101) share
            /// DC8F80BD-AF1E-4289-85B6-3DFC1B493992 and differ only by ID.
            /// </summary>
            public static PropertyKey ConversationID { get { return new PropertyKey(new global::System.Guid("{DC8F80BD-AF1E-4289-85B6-3DFC1B493992}"), 100); } }
            public static PropertyKey ConversationIndex { get { return new PropertyKey(new global::System.Guid("{DC8F80BD-AF1E-4289-85B6-3DFC1B493992}"), 101); } }
            /// <summary>
            /// DateReceived has ID 20 and DateSent has ID 19. Alphabetical listing reverses their
            /// numeric order.
            /// </summary>
            public static PropertyKey DateReceived { get { return new PropertyKey(new global::System.Guid("{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}"), 20); } }
            public static PropertyKey DateSent { get { return new PropertyKey(new global::System.Guid("{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}"), 19); } }
            public static PropertyKey Flags { get { return new PropertyKey(new global::System.Guid("{A82D9EE7-CA67-4312-965E-226BCEA85023}"), 100); } }
            public static PropertyKey FromAddress { get { return new PropertyKey(new global::System.Guid("{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}"), 13); } }
            public static PropertyKey FromName { get { return new PropertyKey(new global::System.Guid("{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}"), 14); } }
            /// <summary>
            /// HasAttachments (ID 8) and Received (ID 17) share
            /// 9C1FCF74-2D97-41BA-B4AE-CB2E3661A6E4, not the E3E0584C GUID that most Message keys
            /// use.
            /// </summary>
            public static PropertyKey HasAttachments { get { return new PropertyKey(new global::System.Guid("{9C1FCF74-2D97-41BA-B4AE-CB2E3661A6E4}"), 8); } }
            public static PropertyKey IsFwdOrReply { get { return new PropertyKey(new global::System.Guid("{9A9BC088-4F6D-469E-9919-E705412040F9}"), 100); } }
            public static PropertyKey MessageClass { get { return new PropertyKey(new global::System.Guid("{CD9ED458-08CE-418F-A70E-F912C7BB9C5C}"), 103); } }
            public static PropertyKey Participants { get { return new PropertyKey(new global::System.Guid("{1A9BA605-8E7C-4D11-AD7D-A50ADA18BA1B}"), 2); } }
            public static PropertyKey ProofInProgress { get { return new PropertyKey(new global::System.Guid("{9098F33C-9A7D-48A8-8DE5-2E1227A64E91}"), 100); } }
            public static PropertyKey Received { get { return new PropertyKey(new global::System.Guid("{9C1FCF74-2D97-41BA-B4AE-CB2E3661A6E4}"), 17); } }
            /// <summary>
            /// SenderAddress and SenderName each have their own GUID with ID 100. They are distinct
            /// from FromAddress and FromName, which live on the E3E0584C GUID.
            /// </summary>
            public static PropertyKey SenderAddress { get { return new PropertyKey(new global::System.Guid("{0BE1C8E7-1981-4676-AE14-FDD78F05A6E7}"), 100); } }
            public static PropertyKey SenderName { get { return new PropertyKey(new global::System.Guid("{0DA41CFA-D224-4A18-AE2F-596158DB4B3A}"), 100); } }
            public static PropertyKey Store { get { return new PropertyKey(new global::System.Guid("{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}"), 15); } }
            /// <summary>
            /// ToAddress takes ID 16 on the shared E3E0584C GUID, after Store at 15. Message is
            /// partial, so keys declared elsewhere in it must also avoid the IDs taken here.
            /// </summary>
            public static PropertyKey ToAddress { get { return new PropertyKey(new global::System.Guid("{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}"), 16); } }
        }
    }
}
