/*
 * Supplies named property keys as static read-only properties, each built from a hyphenated GUID
 * string and an integer identifier, with related keys grouped into nested static classes. No field
 * or cache is involved: every getter parses its GUID literal and builds a fresh PropertyKey on
 * each read, so keys can be read in any order with no setup call. Many keys share one GUID and
 * differ only in the integer, and many others share the integer 100 and differ only in the GUID,
 * so only the pair tells two keys apart.
 */
using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions.PropertySystem
{
    public static partial class System
    {
        /// <summary>
        /// Inside this namespace, a qualified name that starts with System. binds to this class
        /// before the System namespace, so System.Guid would look for a member named Guid here; the
        /// file reaches Guid through the using directive and the simple name instead.
        /// </summary>
        public static PropertyKey ParsingBindContext { get { return new PropertyKey(new Guid("dfb9a04d-362f-4ca3-b30b-0254b17b5b84"), 100); } }
        /// <summary>
        /// ParsingName and ParsingPath share one GUID and differ only by 24 and 30. That GUID comes
        /// back later with other integers (PerceivedType, SFGAOFlags, StorageSystemType,
        /// TotalFileSize, WhichFolder), so editing just the integer quietly turns a key into a
        /// different member of that family.
        /// </summary>
        public static PropertyKey ParsingName { get { return new PropertyKey(new Guid("28636aa6-953d-11d2-b5d6-00c04fd918d0"), 24); } }
        public static PropertyKey ParsingPath { get { return new PropertyKey(new Guid("28636aa6-953d-11d2-b5d6-00c04fd918d0"), 30); } }

        public static PropertyKey PerceivedType { get { return new PropertyKey(new Guid("28636aa6-953d-11d2-b5d6-00c04fd918d0"), 9); } }
        /// <summary>
        /// Guid's string constructor throws FormatException for a malformed literal. Because the
        /// parse happens inside each getter, a typo in one of these strings shows up only when that
        /// property is read, not when the class is first used.
        /// </summary>
        public static PropertyKey PercentFull { get { return new PropertyKey(new Guid("9b174b35-40ff-11d2-a27e-00c04fc30871"), 5); } }
        /// <summary>
        /// Platform (11) and Trademarks (9) are the two keys here on this GUID. They sit far apart
        /// because entries are ordered by name, not by GUID or identifier.
        /// </summary>
        public static PropertyKey Platform { get { return new PropertyKey(new Guid("0cef7d53-fa64-11d1-a203-0000f81fedee"), 11); } }
        public static PropertyKey Priority { get { return new PropertyKey(new Guid("9c1fcf74-2d97-41ba-b4ae-cb2e3661a6e4"), 5); } }
        /// <summary>
        /// Priority and PriorityText have different GUIDs even though the names pair up.
        /// PriorityText, like Project, ProviderItemID and many others, uses identifier 100, so for
        /// those keys the GUID alone separates them. Copying a line and changing only the name
        /// would give an existing key a second name.
        /// </summary>
        public static PropertyKey PriorityText { get { return new PropertyKey(new Guid("d98be98b-b86b-4095-bf52-9d23b2e0a752"), 100); } }
        public static PropertyKey Project { get { return new PropertyKey(new Guid("39a7f922-477c-48de-8bc8-b28441e342e3"), 100); } }
        public static PropertyKey ProviderItemID { get { return new PropertyKey(new Guid("f21d9941-81f0-471a-adee-4e74b49217ed"), 100); } }
        /// <summary>
        /// Rating (9) and ShareUserRating (12) share this GUID, while RatingText and SimpleRating
        /// each use their own GUID with 100. A similar name says nothing about which GUID a key
        /// uses.
        /// </summary>
        public static PropertyKey Rating { get { return new PropertyKey(new Guid("64440492-4c8b-11d1-8b70-080036b11a03"), 9); } }
        public static PropertyKey RatingText { get { return new PropertyKey(new Guid("90197ca7-fd8f-4e8c-9da3-b57e1e609295"), 100); } }
        /// <summary>
        /// RemoteConflictingFile opens the largest GUID family in the class. It shares this GUID
        /// with many StorageProvider keys, the three Sync keys, and TransferOrder, TransferPosition
        /// and TransferSize. Their identifiers lie between 103 and 130 and each appears once in
        /// this listing; for example, SyncTransferStatus is 103 and TransferPosition is 104.
        /// </summary>
        public static PropertyKey RemoteConflictingFile { get { return new PropertyKey(new Guid("fceff153-e839-4cf3-a9e7-ea22832094b8"), 115); } }
        /// <summary>
        /// ResultSourceId (17), ResultType (20), WebPreviewUrl (23), ThumbnailCacheIdParts (24) and
        /// WordWheel (5) all use this GUID.
        /// </summary>
        public static PropertyKey ResultSourceId { get { return new PropertyKey(new Guid("1e3ee840-bc2b-476c-8237-2acd1a839b22"), 17); } }
        public static PropertyKey ResultType { get { return new PropertyKey(new Guid("1e3ee840-bc2b-476c-8237-2acd1a839b22"), 20); } }
        /// <summary>
        /// SDID carries a negative identifier written as a plain signed int literal, so the
        /// constructor's integer argument accepts values below zero. It shares its GUID with Size,
        /// whose identifier is 12.
        /// </summary>
        public static PropertyKey SDID { get { return new PropertyKey(new Guid("b725f130-47ef-101a-a5f1-02608c9eebac"), -2147483646); } }
        public static PropertyKey SFGAOFlags { get { return new PropertyKey(new Guid("28636aa6-953d-11d2-b5d6-00c04fd918d0"), 25); } }
        /// <summary>
        /// Names are ordered ordinally, with upper case before lower case. That is why SDID and
        /// SFGAOFlags come before SearchScope, and ShareScope and ShareUserRating before
        /// SharedWith; keeping that order makes a duplicate name easy to spot.
        /// </summary>
        public static PropertyKey SearchScope { get { return new PropertyKey(new Guid("cf5751fd-f4b3-443d-b31c-9a34740759ec"), 100); } }
        public static PropertyKey Sensitivity { get { return new PropertyKey(new Guid("f8d3f6ac-4874-42cb-be59-ab454b30716a"), 100); } }
        public static PropertyKey SensitivityText { get { return new PropertyKey(new Guid("d0c7f054-3f72-4725-8527-129a577cb269"), 100); } }
        /// <summary>
        /// ShareScope, SharedWith and SharingStatus share one GUID with identifiers 400, 200 and
        /// 300, spaced by hundreds rather than consecutive.
        /// </summary>
        public static PropertyKey ShareScope { get { return new PropertyKey(new Guid("ef884c5b-2bfe-41bb-aae5-76eedf4f9902"), 400); } }
        public static PropertyKey ShareUserRating { get { return new PropertyKey(new Guid("64440492-4c8b-11d1-8b70-080036b11a03"), 12); } }
        public static PropertyKey SharedWith { get { return new PropertyKey(new Guid("ef884c5b-2bfe-41bb-aae5-76eedf4f9902"), 200); } }
        public static PropertyKey SharingStatus { get { return new PropertyKey(new Guid("ef884c5b-2bfe-41bb-aae5-76eedf4f9902"), 300); } }
        public static PropertyKey SimpleRating { get { return new PropertyKey(new Guid("a09f084e-ad41-489f-8076-aa5be3082bca"), 100); } }
        /// <summary>
        /// Size pairs identifier 12 with the same GUID as SDID, so the two keys differ only in
        /// their integers.
        /// </summary>
        public static PropertyKey Size { get { return new PropertyKey(new Guid("b725f130-47ef-101a-a5f1-02608c9eebac"), 12); } }
        public static PropertyKey SoftwareUsed { get { return new PropertyKey(new Guid("14b81da1-0135-4d31-96d9-6cbfc9671a99"), 305); } }
        public static PropertyKey SourceItem { get { return new PropertyKey(new Guid("668cdfa5-7a1b-4323-ae4b-e527393a1d81"), 100); } }
        public static PropertyKey SourcePackageFamilyName { get { return new PropertyKey(new Guid("ffae9db7-1c8d-43ff-818c-84403aa3732d"), 100); } }
        public static PropertyKey StackThumbnailCacheIds { get { return new PropertyKey(new Guid("4596208c-32fa-41d2-9695-af0cb9e8dcfe"), 100); } }
        public static PropertyKey StartDate { get { return new PropertyKey(new Guid("48fd6ec8-8a12-4cdf-a03e-4ec5a511edde"), 100); } }
        /// <summary>
        /// Status is the only key in this listing that uses this GUID.
        /// </summary>
        public static PropertyKey Status { get { return new PropertyKey(new Guid("000214a1-0000-0000-c000-000000000046"), 9); } }
        /// <summary>
        /// The StatusBar keys share a GUID with identifiers 5, 3, 6 and 2. Name order does not
        /// follow numeric order here, so check the whole group before choosing a new identifier.
        /// </summary>
        public static PropertyKey StatusBarItemAvailability { get { return new PropertyKey(new Guid("26dc287c-6e3d-4bd3-b2b0-6a26ba2e346d"), 5); } }
        public static PropertyKey StatusBarSelectedItemCount { get { return new PropertyKey(new Guid("26dc287c-6e3d-4bd3-b2b0-6a26ba2e346d"), 3); } }
        public static PropertyKey StatusBarStorageProviderError { get { return new PropertyKey(new Guid("26dc287c-6e3d-4bd3-b2b0-6a26ba2e346d"), 6); } }
        public static PropertyKey StatusBarViewItemCount { get { return new PropertyKey(new Guid("26dc287c-6e3d-4bd3-b2b0-6a26ba2e346d"), 2); } }
        public static PropertyKey StatusIcons { get { return new PropertyKey(new Guid("7a55582b-bd8c-4475-b94c-b87a388a7899"), 100); } }
        /// <summary>
        /// AggregatedCustomStates (124) and CustomStates (120) belong to the large GUID family
        /// opened by RemoteConflictingFile rather than having a GUID of their own.
        /// </summary>
        public static PropertyKey StorageProviderAggregatedCustomStates { get { return new PropertyKey(new Guid("fceff153-e839-4cf3-a9e7-ea22832094b8"), 124); } }
        /// <summary>
        /// StorageProviderCallerVersionInformation belongs to a second StorageProvider GUID, used
        /// with identifiers 3 to 8: FileIdentifier 3, FileVersion 4, FileChecksum 5,
        /// FileVersionWaterline 6, this key 7 and FileFlags 8.
        /// </summary>
        public static PropertyKey StorageProviderCallerVersionInformation { get { return new PropertyKey(new Guid("b2f9b9d6-fec4-4dd5-94d7-8957488c807b"), 7); } }
        public static PropertyKey StorageProviderCustomStates { get { return new PropertyKey(new Guid("fceff153-e839-4cf3-a9e7-ea22832094b8"), 120); } }
        public static PropertyKey StorageProviderDescendantSharingStatus { get { return new PropertyKey(new Guid("fceff153-e839-4cf3-a9e7-ea22832094b8"), 118); } }
        public static PropertyKey StorageProviderError { get { return new PropertyKey(new Guid("fceff153-e839-4cf3-a9e7-ea22832094b8"), 109); } }
        public static PropertyKey StorageProviderFileChecksum { get { return new PropertyKey(new Guid("b2f9b9d6-fec4-4dd5-94d7-8957488c807b"), 5); } }
        public static PropertyKey StorageProviderFileFlags { get { return new PropertyKey(new Guid("b2f9b9d6-fec4-4dd5-94d7-8957488c807b"), 8); } }
        public static PropertyKey StorageProviderFileIdentifier { get { return new PropertyKey(new Guid("b2f9b9d6-fec4-4dd5-94d7-8957488c807b"), 3); } }
        public static PropertyKey StorageProviderFileRemoteUri { get { return new PropertyKey(new Guid("fceff153-e839-4cf3-a9e7-ea22832094b8"), 112); } }
        public static PropertyKey StorageProviderFileVersion { get { return new PropertyKey(new Guid("b2f9b9d6-fec4-4dd5-94d7-8957488c807b"), 4); } }
        public static PropertyKey StorageProviderFileVersionWaterline { get { return new PropertyKey(new Guid("b2f9b9d6-fec4-4dd5-94d7-8957488c807b"), 6); } }
        public static PropertyKey StorageProviderFullyQualifiedId { get { return new PropertyKey(new Guid("fceff153-e839-4cf3-a9e7-ea22832094b8"), 119); } }
        public static PropertyKey StorageProviderId { get { return new PropertyKey(new Guid("fceff153-e839-4cf3-a9e7-ea22832094b8"), 108); } }
        public static PropertyKey StorageProviderNetworkConnected { get { return new PropertyKey(new Guid("fceff153-e839-4cf3-a9e7-ea22832094b8"), 125); } }
        public static PropertyKey StorageProviderProtectionMode { get { return new PropertyKey(new Guid("fceff153-e839-4cf3-a9e7-ea22832094b8"), 127); } }
        public static PropertyKey StorageProviderShareStatuses { get { return new PropertyKey(new Guid("fceff153-e839-4cf3-a9e7-ea22832094b8"), 111); } }
        public static PropertyKey StorageProviderSharingStatus { get { return new PropertyKey(new Guid("fceff153-e839-4cf3-a9e7-ea22832094b8"), 117); } }
        /// <summary>
        /// StorageProviderState, StorageProviderTransferProgress and StorageProviderUIStatus form a
        /// third StorageProvider GUID group, with identifiers 3, 4 and 2.
        /// </summary>
        public static PropertyKey StorageProviderState { get { return new PropertyKey(new Guid("e77e90df-6271-4f5b-834f-2dd1f245dda4"), 3); } }
        public static PropertyKey StorageProviderStatus { get { return new PropertyKey(new Guid("fceff153-e839-4cf3-a9e7-ea22832094b8"), 110); } }
        public static PropertyKey StorageProviderThumbnailDimensions { get { return new PropertyKey(new Guid("fceff153-e839-4cf3-a9e7-ea22832094b8"), 116); } }
        public static PropertyKey StorageProviderTransferProgress { get { return new PropertyKey(new Guid("e77e90df-6271-4f5b-834f-2dd1f245dda4"), 4); } }
        public static PropertyKey StorageProviderUIStatus { get { return new PropertyKey(new Guid("e77e90df-6271-4f5b-834f-2dd1f245dda4"), 2); } }
        public static PropertyKey StorageProviderWarningErrorState { get { return new PropertyKey(new Guid("fceff153-e839-4cf3-a9e7-ea22832094b8"), 126); } }
        /// <summary>
        /// StorageSystemType returns to the GUID of ParsingName, here with identifier 36.
        /// </summary>
        public static PropertyKey StorageSystemType { get { return new PropertyKey(new Guid("28636aa6-953d-11d2-b5d6-00c04fd918d0"), 36); } }
        /// <summary>
        /// Title (2), Subject (3), Thumbnail (17) and ThumbnailStream (27) share this GUID.
        /// </summary>
        public static PropertyKey Subject { get { return new PropertyKey(new Guid("f29f85e0-4ff9-1068-ab91-08002b27b3d9"), 3); } }
        public static PropertyKey SyncAvailabilityFlags { get { return new PropertyKey(new Guid("fceff153-e839-4cf3-a9e7-ea22832094b8"), 130); } }
        public static PropertyKey SyncTransferStatus { get { return new PropertyKey(new Guid("fceff153-e839-4cf3-a9e7-ea22832094b8"), 103); } }
        public static PropertyKey SyncTransferStatusFlags { get { return new PropertyKey(new Guid("fceff153-e839-4cf3-a9e7-ea22832094b8"), 129); } }
        public static PropertyKey Thumbnail { get { return new PropertyKey(new Guid("f29f85e0-4ff9-1068-ab91-08002b27b3d9"), 17); } }
        /// <summary>
        /// ThumbnailCacheId (100), VolumeId (104) and TooltipThumbnailStream (105) share a GUID.
        /// ThumbnailCacheIdParts, next in the list, uses the ResultType GUID instead, despite its
        /// name.
        /// </summary>
        public static PropertyKey ThumbnailCacheId { get { return new PropertyKey(new Guid("446d16b1-8dad-4870-a748-402ea43d788c"), 100); } }
        public static PropertyKey ThumbnailCacheIdParts { get { return new PropertyKey(new Guid("1e3ee840-bc2b-476c-8237-2acd1a839b22"), 24); } }
        public static PropertyKey ThumbnailStream { get { return new PropertyKey(new Guid("f29f85e0-4ff9-1068-ab91-08002b27b3d9"), 27); } }
        public static PropertyKey Title { get { return new PropertyKey(new Guid("f29f85e0-4ff9-1068-ab91-08002b27b3d9"), 2); } }
        public static PropertyKey TitleSortOverride { get { return new PropertyKey(new Guid("f0f7984d-222e-4ad2-82ab-1dd8ea40e57e"), 300); } }
        public static PropertyKey TooltipThumbnailStream { get { return new PropertyKey(new Guid("446d16b1-8dad-4870-a748-402ea43d788c"), 105); } }
        /// <summary>
        /// TotalFileSize (14) and WhichFolder (3) also belong to the ParsingName GUID family.
        /// </summary>
        public static PropertyKey TotalFileSize { get { return new PropertyKey(new Guid("28636aa6-953d-11d2-b5d6-00c04fd918d0"), 14); } }
        public static PropertyKey Trademarks { get { return new PropertyKey(new Guid("0cef7d53-fa64-11d1-a203-0000f81fedee"), 9); } }
        public static PropertyKey TransferOrder { get { return new PropertyKey(new Guid("fceff153-e839-4cf3-a9e7-ea22832094b8"), 106); } }
        /// <summary>
        /// TransferPath uses its own GUID with 100, unlike TransferOrder, TransferPosition and
        /// TransferSize around it.
        /// </summary>
        public static PropertyKey TransferPath { get { return new PropertyKey(new Guid("cebf9b37-26ae-466b-9fe9-c7550c4b0ce8"), 100); } }
        public static PropertyKey TransferPosition { get { return new PropertyKey(new Guid("fceff153-e839-4cf3-a9e7-ea22832094b8"), 104); } }
        public static PropertyKey TransferSize { get { return new PropertyKey(new Guid("fceff153-e839-4cf3-a9e7-ea22832094b8"), 105); } }
        /// <summary>
        /// UrlHostName (4) and UrlScheme (3) share one GUID.
        /// </summary>
        public static PropertyKey UrlHostName { get { return new PropertyKey(new Guid("5cbf2787-48cf-4208-b90e-ee5e5d420294"), 4); } }
        public static PropertyKey UrlScheme { get { return new PropertyKey(new Guid("5cbf2787-48cf-4208-b90e-ee5e5d420294"), 3); } }
        /// <summary>
        /// UserName (2), UserDisplayName (3) and UserProfilePath (5) share a GUID.
        /// </summary>
        public static PropertyKey UserDisplayName { get { return new PropertyKey(new Guid("54b3a473-59aa-445b-aecd-77541ba8b7c9"), 3); } }
        public static PropertyKey UserName { get { return new PropertyKey(new Guid("54b3a473-59aa-445b-aecd-77541ba8b7c9"), 2); } }
        public static PropertyKey UserProfilePath { get { return new PropertyKey(new Guid("54b3a473-59aa-445b-aecd-77541ba8b7c9"), 5); } }
        public static PropertyKey VelocityFeatureId { get { return new PropertyKey(new Guid("5567bf77-2be2-4222-befa-d0c9c9cc4b6e"), 2); } }
        public static PropertyKey VerbRestrictions { get { return new PropertyKey(new Guid("705ccb0f-5a0d-41ea-b2ca-2c9b5cc7db41"), 100); } }
        public static PropertyKey VolumeId { get { return new PropertyKey(new Guid("446d16b1-8dad-4870-a748-402ea43d788c"), 104); } }
        public static PropertyKey WebDavPath { get { return new PropertyKey(new Guid("1804d1fb-9fa4-441d-a536-76468ac43307"), 100); } }
        public static PropertyKey WebPreviewUrl { get { return new PropertyKey(new Guid("1e3ee840-bc2b-476c-8237-2acd1a839b22"), 23); } }
        public static PropertyKey WhichFolder { get { return new PropertyKey(new Guid("28636aa6-953d-11d2-b5d6-00c04fd918d0"), 3); } }
        public static PropertyKey WordWheel { get { return new PropertyKey(new Guid("1e3ee840-bc2b-476c-8237-2acd1a839b22"), 5); } }
        /// <summary>
        /// ZoneIdentifier closes the top-level keys. The nested classes below are reached through a
        /// qualifying class name, such as Actions.ActionName.
        /// </summary>
        public static PropertyKey ZoneIdentifier { get { return new PropertyKey(new Guid("502cfeab-47eb-459c-b960-e6d8728f7701"), 100); } }

        /// <summary>
        /// Actions holds two keys on one GUID, identifiers 2 and 3. Its ActivationContext is a
        /// different key from AppUserModel.ActivationContext because the GUIDs differ, so callers
        /// must pick the right nested class.
        /// </summary>
        public static class Actions
        {
            public static PropertyKey ActionName { get { return new PropertyKey(new Guid("720eb626-dbe4-4113-835c-9315e1e2ff77"), 2); } }
            public static PropertyKey ActivationContext { get { return new PropertyKey(new Guid("720eb626-dbe4-4113-835c-9315e1e2ff77"), 3); } }
        }

        /// <summary>
        /// Activity and ActivityHistory draw on one GUID and split its identifiers between them.
        /// Activity uses 600 to 606, 619, 620, 623 to 626, 634 and 635, so an identifier added to
        /// either class must be checked against both.
        /// </summary>
        public static class Activity
        {
            public static PropertyKey AccountId { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 626); } }
            public static PropertyKey ActivityId { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 620); } }
            public static PropertyKey AppDisplayName { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 600); } }
            public static PropertyKey AppIdKind { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 619); } }
            public static PropertyKey AppIdList { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 635); } }
            public static PropertyKey AppImageUri { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 601); } }
            public static PropertyKey AttributionName { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 623); } }
            public static PropertyKey BackgroundColor { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 602); } }
            public static PropertyKey ContentImageUri { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 603); } }
            public static PropertyKey ContentUri { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 604); } }
            public static PropertyKey ContentVisualPropertiesHash { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 624); } }
            public static PropertyKey Description { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 605); } }
            public static PropertyKey DisplayText { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 606); } }
            public static PropertyKey HasAdaptiveContent { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 625); } }
            public static PropertyKey SetId { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 634); } }
        }

        /// <summary>
        /// ActivityHistory uses 608, 609, 611 to 614, 616 to 618, 621, 622, 627 to 633 and 636 on
        /// the Activity GUID. Neighbouring values alternate between the classes: LocalEndTime here
        /// is 622, while Activity.AttributionName is 623.
        /// </summary>
        public static class ActivityHistory
        {
            public static PropertyKey ActiveDays { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 608); } }
            public static PropertyKey ActiveDuration { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 609); } }
            public static PropertyKey AnchorStatus { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 636); } }
            public static PropertyKey AppActivityId { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 611); } }
            public static PropertyKey AppId { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 612); } }
            public static PropertyKey DaysActive { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 627); } }
            public static PropertyKey DeviceId { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 614); } }
            public static PropertyKey DeviceMake { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 632); } }
            public static PropertyKey DeviceModel { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 633); } }
            public static PropertyKey DeviceName { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 613); } }
            public static PropertyKey DeviceType { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 631); } }
            public static PropertyKey EndTime { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 616); } }
            public static PropertyKey HoursActive { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 628); } }
            public static PropertyKey Id { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 617); } }
            public static PropertyKey IsLocal { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 630); } }
            public static PropertyKey LocalEndTime { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 622); } }
            public static PropertyKey LocalStartTime { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 621); } }
            public static PropertyKey LocationActivityId { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 629); } }
            public static PropertyKey StartTime { get { return new PropertyKey(new Guid("c5043536-932e-219e-5fb9-1c2807d7b03e"), 618); } }
        }

        /// <summary>
        /// Address keys share one GUID with consecutive identifiers 100 to 104, in the same order
        /// as their names.
        /// </summary>
        public static class Address
        {
            public static PropertyKey Country { get { return new PropertyKey(new Guid("c07b4199-e1df-4493-b1e1-de5946fb58f8"), 100); } }
            public static PropertyKey CountryCode { get { return new PropertyKey(new Guid("c07b4199-e1df-4493-b1e1-de5946fb58f8"), 101); } }
            public static PropertyKey Region { get { return new PropertyKey(new Guid("c07b4199-e1df-4493-b1e1-de5946fb58f8"), 102); } }
            public static PropertyKey RegionCode { get { return new PropertyKey(new Guid("c07b4199-e1df-4493-b1e1-de5946fb58f8"), 103); } }
            public static PropertyKey Town { get { return new PropertyKey(new Guid("c07b4199-e1df-4493-b1e1-de5946fb58f8"), 104); } }
        }

        /// <summary>
        /// AppContract keys share one GUID with identifiers 2 to 7, each used once.
        /// AppContract.Relevance (5) is a different key from AppUserModel.Relevance.
        /// </summary>
        public static class AppContract
        {
            public static PropertyKey Category { get { return new PropertyKey(new Guid("f3c9b698-be85-47ce-888f-83874d9abcb4"), 6); } }
            public static PropertyKey Hidden { get { return new PropertyKey(new Guid("f3c9b698-be85-47ce-888f-83874d9abcb4"), 3); } }
            public static PropertyKey Pinned { get { return new PropertyKey(new Guid("f3c9b698-be85-47ce-888f-83874d9abcb4"), 2); } }
            public static PropertyKey PinnedOrder { get { return new PropertyKey(new Guid("f3c9b698-be85-47ce-888f-83874d9abcb4"), 4); } }
            public static PropertyKey Relevance { get { return new PropertyKey(new Guid("f3c9b698-be85-47ce-888f-83874d9abcb4"), 5); } }
            public static PropertyKey SupportedFileTypes { get { return new PropertyKey(new Guid("f3c9b698-be85-47ce-888f-83874d9abcb4"), 7); } }
        }

        public static partial class AppUserModel
        {
            /// <summary>
            /// Every AppUserModel key here uses one GUID, with identifiers between 2 and 30;
            /// ActivationContext, for example, is 20. Because this class is partial, another
            /// declaration may add keys on the same GUID, so check all parts before reusing an
            /// identifier.
            /// </summary>
            public static PropertyKey ActivationContext { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 20); } }
            public static PropertyKey BestShortcut { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 10); } }
            public static PropertyKey DestListLogoUri { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 29); } }
            public static PropertyKey DestListProvidedDescription { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 28); } }
            public static PropertyKey DestListProvidedGroupName { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 30); } }
            public static PropertyKey DestListProvidedTitle { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 27); } }
            public static PropertyKey ExcludeFromShowInNewInstall { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 8); } }
            public static PropertyKey ExcludedFromLauncher { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 23); } }
            public static PropertyKey HostEnvironment { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 14); } }
            /// <summary>
            /// ID takes identifier 5. The integers follow no name order: ID sits between
            /// HostEnvironment (14) and InstalledBy (18).
            /// </summary>
            public static PropertyKey ID { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 5); } }
            public static PropertyKey InstalledBy { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 18); } }
            public static PropertyKey IsDestListLink { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 7); } }
            public static PropertyKey IsDestListSeparator { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 6); } }
            public static PropertyKey IsDualMode { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 11); } }
            public static PropertyKey PackageFamilyName { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 17); } }
            public static PropertyKey PackageFullName { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 21); } }
            public static PropertyKey PackageInstallPath { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 15); } }
            public static PropertyKey PackageRelativeApplicationID { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 22); } }
            public static PropertyKey ParentID { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 19); } }
            public static PropertyKey PreventPinning { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 9); } }
            public static PropertyKey RecordState { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 16); } }
            /// <summary>
            /// RelaunchCommand (2), RelaunchIconResource (3) and RelaunchDisplayNameResource (4)
            /// hold the lowest identifiers in this class but appear near the end because of name
            /// ordering.
            /// </summary>
            public static PropertyKey RelaunchCommand { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 2); } }
            public static PropertyKey RelaunchDisplayNameResource { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 4); } }
            public static PropertyKey RelaunchIconResource { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 3); } }
            public static PropertyKey Relevance { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 13); } }
            /// <summary>
            /// RunFlags, identifier 25, is the last key in this declaration of AppUserModel.
            /// </summary>
            public static PropertyKey RunFlags { get { return new PropertyKey(new Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 25); } }
        }
    }
}
