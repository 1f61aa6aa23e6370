using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions.PropertySystem
{
    public static partial class System
    {
        /// <summary>
        /// Provides access to all of the known properties in the System.Fonts Namespace.
        /// </summary>
        public static class Fonts
        {
            /// <summary>
            /// Gets the canonical name of the ActiveStatus property.
            /// Identifies if a font is active or inactive.
            /// </summary>
            public static PropertyKey ActiveStatus
            {
                // Most font keys have their own format id with property id 100, so the GUID alone
                // tells them apart.
                get { return new PropertyKey(new Guid( 0xd6cf9145, 0xd365, 0x471b, 0xbc, 0xb8, 0xf0, 0xb4, 0xa9, 0x6b, 0x89, 0x1c ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Category property.
            /// The general classification of the font.
            /// </summary>
            public static PropertyKey Category
            {
                get { return new PropertyKey(new Guid( 0x4b486401, 0x5468, 0x4381, 0x9b, 0x5a, 0x42, 0xdf, 0x4c, 0xb4, 0x9f, 0x53 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the CollectionName property.
            /// The name of a font collection. This property is written to font metadata as part of a font collection (.ttc) file. It is used to enable get-by-collection searches.
            /// </summary>
            public static PropertyKey CollectionName
            {
                // This value is written into a .ttc collection file's metadata and backs
                // get-by-collection searches.
                get { return new PropertyKey(new Guid( 0xf3aecac4, 0x5b8d, 0x436a, 0xad, 0x0c, 0x64, 0xab, 0x19, 0x4f, 0xda, 0xf3 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Description property.
            /// Description of a font.
            /// </summary>
            public static PropertyKey Description
            {
                get { return new PropertyKey(new Guid( 0x3d658d4d, 0xbc38, 0x464a, 0xb5, 0x55, 0x41, 0x8d, 0x55, 0x4a, 0x8d, 0xf8 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DesignedFor property.
            /// The operating system and shell version with which a font must be used.
            /// </summary>
            public static PropertyKey DesignedFor
            {
                get { return new PropertyKey(new Guid( 0x5741cf9c, 0x56fe, 0x485b, 0x89, 0x01, 0x47, 0x86, 0x44, 0x9e, 0x18, 0x8d ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the FamilyName property.
            /// Family name of a font.
            /// </summary>
            public static PropertyKey FamilyName
            {
                get { return new PropertyKey(new Guid( 0xde9e220b, 0x41d4, 0x4690, 0x8b, 0x6b, 0x3d, 0x89, 0xe2, 0x31, 0xee, 0xf1 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the FileNames property.
            /// File names of the font files that constitute a font.
            /// </summary>
            public static PropertyKey FileNames
            {
                // FileNames, FontEmbeddability and Type share one format id, with ids 7, 2 and 5.
                // FileNames can list several files, since one font may be made of more than one.
                get { return new PropertyKey(new Guid( 0x4530d076, 0xb598, 0x4a81, 0x88, 0x13, 0x9b, 0x11, 0x28, 0x6e, 0xf6, 0xea ), 7 ); }
            }
            /// <summary>
            /// Gets the canonical name of the FontEmbeddability property.
            /// Term used to describe embedding strength.
            /// </summary>
            public static PropertyKey FontEmbeddability
            {
                get { return new PropertyKey(new Guid( 0x4530d076, 0xb598, 0x4a81, 0x88, 0x13, 0x9b, 0x11, 0x28, 0x6e, 0xf6, 0xea ), 2 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Styles property.
            /// Style variants in a font family.
            /// </summary>
            public static PropertyKey Styles
            {
                get { return new PropertyKey(new Guid( 0x596fd41b, 0xaf9b, 0x4ba8, 0x9b, 0x49, 0x33, 0xb1, 0x6f, 0x16, 0x67, 0x8c ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Type property.
            /// Underlying font technology.
            /// </summary>
            public static PropertyKey Type
            {
                // Fonts.Type differs from Game.Type and Extensions.Type in both format id and
                // property id. Refer to each through its class so the shared name does not mix
                // them up.
                get { return new PropertyKey(new Guid( 0x4530d076, 0xb598, 0x4a81, 0x88, 0x13, 0x9b, 0x11, 0x28, 0x6e, 0xf6, 0xea ), 5 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Vendors property.
            /// The designer(s) of a font.
            /// </summary>
            public static PropertyKey Vendors
            {
                get { return new PropertyKey(new Guid( 0x49753869, 0x849c, 0x4323, 0xa4, 0x1f, 0x26, 0xd7, 0x3f, 0x28, 0xb5, 0x3b ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Version property.
            /// Version of a font.
            /// </summary>
            public static PropertyKey Version
            {
                // Fonts.Version is unrelated to Document.Version, because both the format id and
                // the property id differ.
                get { return new PropertyKey(new Guid( 0xfec7952b, 0x4bf0, 0x4c03, 0xb6, 0xe1, 0x27, 0x96, 0x81, 0x8b, 0x7c, 0xa9 ), 100 ); }
            }
        }
    }
}
