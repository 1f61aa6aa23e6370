using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions.PropertySystem
{
    public static partial class System
    {
        /// <summary>
        /// Provides access to all of the known properties in the System.Extensions Namespace.
        /// </summary>
        public static class Extensions
        {
            /// <summary>
            /// Gets the canonical name of the BlockedCount property.
            /// </summary>
            public static PropertyKey BlockedCount
            {
                // Every key in this class shares one format id, and members differ only by
                // property id, which here runs from 2 to 12.
                get { return new PropertyKey(new Guid( 0x3f5d9b45, 0x5e9f, 0x4d5c, 0x8a, 0x5e, 0x40, 0x31, 0x81, 0xbf, 0x17, 0x7b ), 5 ); }
            }
            /// <summary>
            /// Gets the canonical name of the CLSID property.
            /// </summary>
            public static PropertyKey CLSID
            {
                get { return new PropertyKey(new Guid( 0x3f5d9b45, 0x5e9f, 0x4d5c, 0x8a, 0x5e, 0x40, 0x31, 0x81, 0xbf, 0x17, 0x7b ), 6 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DateLastUsed property.
            /// </summary>
            public static PropertyKey DateLastUsed
            {
                get { return new PropertyKey(new Guid( 0x3f5d9b45, 0x5e9f, 0x4d5c, 0x8a, 0x5e, 0x40, 0x31, 0x81, 0xbf, 0x17, 0x7b ), 3 ); }
            }
            /// <summary>
            /// Gets the canonical name of the FileName property.
            /// </summary>
            public static PropertyKey FileName
            {
                // FileName and FilePath are separate properties with ids 10 and 11 in the same
                // set. Reading one does not give the other.
                get { return new PropertyKey(new Guid( 0x3f5d9b45, 0x5e9f, 0x4d5c, 0x8a, 0x5e, 0x40, 0x31, 0x81, 0xbf, 0x17, 0x7b ), 10 ); }
            }
            /// <summary>
            /// Gets the canonical name of the FilePath property.
            /// </summary>
            public static PropertyKey FilePath
            {
                get { return new PropertyKey(new Guid( 0x3f5d9b45, 0x5e9f, 0x4d5c, 0x8a, 0x5e, 0x40, 0x31, 0x81, 0xbf, 0x17, 0x7b ), 11 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Flags property.
            /// </summary>
            public static PropertyKey Flags
            {
                get { return new PropertyKey(new Guid( 0x3f5d9b45, 0x5e9f, 0x4d5c, 0x8a, 0x5e, 0x40, 0x31, 0x81, 0xbf, 0x17, 0x7b ), 12 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Status property.
            /// </summary>
            public static PropertyKey Status
            {
                get { return new PropertyKey(new Guid( 0x3f5d9b45, 0x5e9f, 0x4d5c, 0x8a, 0x5e, 0x40, 0x31, 0x81, 0xbf, 0x17, 0x7b ), 7 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Suspect property.
            /// </summary>
            public static PropertyKey Suspect
            {
                get { return new PropertyKey(new Guid( 0x3f5d9b45, 0x5e9f, 0x4d5c, 0x8a, 0x5e, 0x40, 0x31, 0x81, 0xbf, 0x17, 0x7b ), 9 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Type property.
            /// </summary>
            public static PropertyKey Type
            {
                get { return new PropertyKey(new Guid( 0x3f5d9b45, 0x5e9f, 0x4d5c, 0x8a, 0x5e, 0x40, 0x31, 0x81, 0xbf, 0x17, 0x7b ), 2 ); }
            }
            /// <summary>
            /// Gets the canonical name of the UsedCount property.
            /// </summary>
            public static PropertyKey UsedCount
            {
                // UsedCount (4) and BlockedCount (5) are separate counters with adjacent ids.
                // Swapping the numbers would report one as the other.
                get { return new PropertyKey(new Guid( 0x3f5d9b45, 0x5e9f, 0x4d5c, 0x8a, 0x5e, 0x40, 0x31, 0x81, 0xbf, 0x17, 0x7b ), 4 ); }
            }
        }
    }
}
