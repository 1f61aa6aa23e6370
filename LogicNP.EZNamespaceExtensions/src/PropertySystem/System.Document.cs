using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions.PropertySystem
{
    public static partial class System
    {
        /// <summary>
        /// Provides access to all of the known properties in the System.Document Namespace.
        /// Document File is the master collection for document file descriptions.
        /// </summary>
        public static class Document
        {
            /// <summary>
            /// Gets the canonical name of the ByteCount property.
            /// The number of bytes in the document file.
            /// </summary>
            public static PropertyKey ByteCount
            {
                // This class draws on two shared format ids. One is this one, also used by
                // LineCount, ParagraphCount, SlideCount and others. The other begins 0xf29f85e0
                // and is used by CharacterCount, the dates, LastAuthor and PageCount. A property
                // id means something only together with its format id.
                get { return new PropertyKey(new Guid( 0xd5cdd502, 0x2e9c, 0x101b, 0x93, 0x97, 0x08, 0x00, 0x2b, 0x2c, 0xf9, 0xae ), 4 ); }
            }
            /// <summary>
            /// Gets the canonical name of the CharacterCount property.
            /// The number of characters in the document file.
            /// </summary>
            public static PropertyKey CharacterCount
            {
                // Id 16 here and id 16 in LinksDirty name two unrelated properties, because their
                // format ids differ. Compare both numbers, never the id alone.
                get { return new PropertyKey(new Guid( 0xf29f85e0, 0x4ff9, 0x1068, 0xab, 0x91, 0x08, 0x00, 0x2b, 0x27, 0xb3, 0xd9 ), 16 ); }
            }
            /// <summary>
            /// Gets the canonical name of the ClientID property.
            /// </summary>
            public static PropertyKey ClientID
            {
                // ClientID, Contributor, Division and DocumentID each have a format id of their
                // own and all use property id 100. Only the GUID tells them apart.
                get { return new PropertyKey(new Guid( 0x276d7bb0, 0x5b34, 0x4fb0, 0xaa, 0x4b, 0x15, 0x8e, 0xd1, 0x2a, 0x18, 0x09 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Contributor property.
            /// The person who modified the resource.
            /// </summary>
            public static PropertyKey Contributor
            {
                get { return new PropertyKey(new Guid( 0xf334115e, 0xda1b, 0x4509, 0x9b, 0x3d, 0x11, 0x95, 0x04, 0xdc, 0x7a, 0xbb ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DateCreated property.
            /// The date and time that the document was created.
            /// </summary>
            public static PropertyKey DateCreated
            {
                // The three date keys use ids 11 (printed), 12 (created) and 13 (saved) in the
                // same set. Swapping any two numbers would read the wrong date without any error.
                get { return new PropertyKey(new Guid( 0xf29f85e0, 0x4ff9, 0x1068, 0xab, 0x91, 0x08, 0x00, 0x2b, 0x27, 0xb3, 0xd9 ), 12 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DatePrinted property.
            /// The date and time that the document was last printed.
            /// </summary>
            public static PropertyKey DatePrinted
            {
                get { return new PropertyKey(new Guid( 0xf29f85e0, 0x4ff9, 0x1068, 0xab, 0x91, 0x08, 0x00, 0x2b, 0x27, 0xb3, 0xd9 ), 11 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DateSaved property.
            /// The date and time that the document was last saved.
            /// </summary>
            public static PropertyKey DateSaved
            {
                get { return new PropertyKey(new Guid( 0xf29f85e0, 0x4ff9, 0x1068, 0xab, 0x91, 0x08, 0x00, 0x2b, 0x27, 0xb3, 0xd9 ), 13 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Division property.
            /// The corporate division responsible for the resource.
            /// </summary>
            public static PropertyKey Division
            {
                get { return new PropertyKey(new Guid( 0x1e005ee6, 0xbf27, 0x428b, 0xb0, 0x1c, 0x79, 0x67, 0x6a, 0xcd, 0x28, 0x70 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DocumentID property.
            /// The unique ID of this resource.
            /// </summary>
            public static PropertyKey DocumentID
            {
                get { return new PropertyKey(new Guid( 0xe08805c8, 0xe395, 0x40df, 0x80, 0xd2, 0x54, 0xf0, 0xd6, 0xc4, 0x31, 0x54 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the HiddenSlideCount property.
            /// The number of presentation slides that are hidden.
            /// </summary>
            public static PropertyKey HiddenSlideCount
            {
                // HiddenSlideCount counts a subset of the slides counted by SlideCount (id 7), so
                // for one document its value should not exceed SlideCount.
                get { return new PropertyKey(new Guid( 0xd5cdd502, 0x2e9c, 0x101b, 0x93, 0x97, 0x08, 0x00, 0x2b, 0x2c, 0xf9, 0xae ), 9 ); }
            }
            /// <summary>
            /// Gets the canonical name of the LastAuthor property.
            /// The person who last saved the document.
            /// </summary>
            public static PropertyKey LastAuthor
            {
                get { return new PropertyKey(new Guid( 0xf29f85e0, 0x4ff9, 0x1068, 0xab, 0x91, 0x08, 0x00, 0x2b, 0x27, 0xb3, 0xd9 ), 8 ); }
            }
            /// <summary>
            /// Gets the canonical name of the LineCount property.
            /// The number of lines in the document file.
            /// </summary>
            public static PropertyKey LineCount
            {
                get { return new PropertyKey(new Guid( 0xd5cdd502, 0x2e9c, 0x101b, 0x93, 0x97, 0x08, 0x00, 0x2b, 0x2c, 0xf9, 0xae ), 5 ); }
            }
            /// <summary>
            /// Gets the canonical name of the LinksDirty property.
            /// Specifies whether any OLE links in the file are not up to date with the currently saved values. The definition of this property is identical to the VT_BOOL LinksDirty property from the OLE set of properties (PIDDSI_LINKSDIRTY = 16).
            /// </summary>
            public static PropertyKey LinksDirty
            {
                // Id 16 matches the PIDDSI_LINKSDIRTY value named in the summary, so the value
                // read through this key is a VT_BOOL.
                get { return new PropertyKey(new Guid( 0xd5cdd502, 0x2e9c, 0x101b, 0x93, 0x97, 0x08, 0x00, 0x2b, 0x2c, 0xf9, 0xae ), 16 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Manager property.
            /// The person who oversaw the creation of the content.
            /// </summary>
            public static PropertyKey Manager
            {
                get { return new PropertyKey(new Guid( 0xd5cdd502, 0x2e9c, 0x101b, 0x93, 0x97, 0x08, 0x00, 0x2b, 0x2c, 0xf9, 0xae ), 14 ); }
            }
            /// <summary>
            /// Gets the canonical name of the MultimediaClipCount property.
            /// The number of multimedia clips in the presentation.
            /// </summary>
            public static PropertyKey MultimediaClipCount
            {
                get { return new PropertyKey(new Guid( 0xd5cdd502, 0x2e9c, 0x101b, 0x93, 0x97, 0x08, 0x00, 0x2b, 0x2c, 0xf9, 0xae ), 10 ); }
            }
            /// <summary>
            /// Gets the canonical name of the NoteCount property.
            /// The number of Notes on the presentation slides.
            /// </summary>
            public static PropertyKey NoteCount
            {
                get { return new PropertyKey(new Guid( 0xd5cdd502, 0x2e9c, 0x101b, 0x93, 0x97, 0x08, 0x00, 0x2b, 0x2c, 0xf9, 0xae ), 8 ); }
            }
            /// <summary>
            /// Gets the canonical name of the PageCount property.
            /// The number of pages in the document file.
            /// </summary>
            public static PropertyKey PageCount
            {
                get { return new PropertyKey(new Guid( 0xf29f85e0, 0x4ff9, 0x1068, 0xab, 0x91, 0x08, 0x00, 0x2b, 0x27, 0xb3, 0xd9 ), 14 ); }
            }
            /// <summary>
            /// Gets the canonical name of the ParagraphCount property.
            /// The number of paragraphs in the document file.
            /// </summary>
            public static PropertyKey ParagraphCount
            {
                get { return new PropertyKey(new Guid( 0xd5cdd502, 0x2e9c, 0x101b, 0x93, 0x97, 0x08, 0x00, 0x2b, 0x2c, 0xf9, 0xae ), 6 ); }
            }
            /// <summary>
            /// Gets the canonical name of the PresentationFormat property.
            /// The intended format for the presentation.
            /// </summary>
            public static PropertyKey PresentationFormat
            {
                get { return new PropertyKey(new Guid( 0xd5cdd502, 0x2e9c, 0x101b, 0x93, 0x97, 0x08, 0x00, 0x2b, 0x2c, 0xf9, 0xae ), 3 ); }
            }
            /// <summary>
            /// Gets the canonical name of the RevisionNumber property.
            /// The revision number of the document.
            /// </summary>
            public static PropertyKey RevisionNumber
            {
                get { return new PropertyKey(new Guid( 0xf29f85e0, 0x4ff9, 0x1068, 0xab, 0x91, 0x08, 0x00, 0x2b, 0x27, 0xb3, 0xd9 ), 9 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Scale property.
            /// Specifies whether the Thumbnail value is cropped or not.
            /// </summary>
            public static PropertyKey Scale
            {
                // Scale uses id 11 in the 0xd5cdd502 set, while DatePrinted uses 11 in the
                // 0xf29f85e0 set. They are unrelated properties.
                get { return new PropertyKey(new Guid( 0xd5cdd502, 0x2e9c, 0x101b, 0x93, 0x97, 0x08, 0x00, 0x2b, 0x2c, 0xf9, 0xae ), 11 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Security property.
            /// Indicates the file’s recommended level of access for the current user.
            /// </summary>
            public static PropertyKey Security
            {
                get { return new PropertyKey(new Guid( 0xf29f85e0, 0x4ff9, 0x1068, 0xab, 0x91, 0x08, 0x00, 0x2b, 0x27, 0xb3, 0xd9 ), 19 ); }
            }
            /// <summary>
            /// Gets the canonical name of the SlideCount property.
            /// The number of presentation slides in the presentation.
            /// </summary>
            public static PropertyKey SlideCount
            {
                get { return new PropertyKey(new Guid( 0xd5cdd502, 0x2e9c, 0x101b, 0x93, 0x97, 0x08, 0x00, 0x2b, 0x2c, 0xf9, 0xae ), 7 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Template property.
            /// The template used to create the document.
            /// </summary>
            public static PropertyKey Template
            {
                get { return new PropertyKey(new Guid( 0xf29f85e0, 0x4ff9, 0x1068, 0xab, 0x91, 0x08, 0x00, 0x2b, 0x27, 0xb3, 0xd9 ), 7 ); }
            }
            /// <summary>
            /// Gets the canonical name of the TotalEditingTime property.
            /// The total editing time for the presentation.
            /// </summary>
            public static PropertyKey TotalEditingTime
            {
                // TotalEditingTime holds a span of time rather than a point in time, even though
                // it sits in the same set as the three date keys.
                get { return new PropertyKey(new Guid( 0xf29f85e0, 0x4ff9, 0x1068, 0xab, 0x91, 0x08, 0x00, 0x2b, 0x27, 0xb3, 0xd9 ), 10 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Version property.
            /// The version of a document file.
            /// </summary>
            public static PropertyKey Version
            {
                // Version takes id 29, well above the other ids this set uses here (3 to 16). Ids
                // are not contiguous, so a gap cannot be taken as free.
                get { return new PropertyKey(new Guid( 0xd5cdd502, 0x2e9c, 0x101b, 0x93, 0x97, 0x08, 0x00, 0x2b, 0x2c, 0xf9, 0xae ), 29 ); }
            }
            /// <summary>
            /// Gets the canonical name of the WordCount property.
            /// The number of words in the document file.
            /// </summary>
            public static PropertyKey WordCount
            {
                get { return new PropertyKey(new Guid( 0xf29f85e0, 0x4ff9, 0x1068, 0xab, 0x91, 0x08, 0x00, 0x2b, 0x27, 0xb3, 0xd9 ), 15 ); }
            }
        }
    }
}
