using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions.PropertySystem
{
    public static partial class System
    {
        /// <summary>
        /// Provides access to all of the known properties in the System.History Namespace.
        /// </summary>
        public static partial class History
        {
            /// <summary>
            /// Gets the canonical name of the CodePage property.
            /// </summary>
            public static PropertyKey CodePage
            {
                // Every History key shares this format id. Ids are spread from 6 to 42 with gaps,
                // so a new key's id must be checked against every member here, not just taken as
                // the next number.
                get { return new PropertyKey(new Guid( 0x5cbf2787, 0x48cf, 0x4208, 0xb9, 0x0e, 0xee, 0x5e, 0x5d, 0x42, 0x02, 0x94 ), 6 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DateChanged property.
            /// </summary>
            public static PropertyKey DateChanged
            {
                // DateChanged (39) and IconDate (27) are separate date properties, and reading one
                // does not give the other.
                get { return new PropertyKey(new Guid( 0x5cbf2787, 0x48cf, 0x4208, 0xb9, 0x0e, 0xee, 0x5e, 0x5d, 0x42, 0x02, 0x94 ), 39 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DownloadLocation property.
            /// </summary>
            public static PropertyKey DownloadLocation
            {
                get { return new PropertyKey(new Guid( 0x5cbf2787, 0x48cf, 0x4208, 0xb9, 0x0e, 0xee, 0x5e, 0x5d, 0x42, 0x02, 0x94 ), 10 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DownloadSize property.
            /// </summary>
            public static PropertyKey DownloadSize
            {
                // DownloadSize (11) and DownloadLocation (10) have adjacent ids, so keep them
                // distinct when copying keys.
                get { return new PropertyKey(new Guid( 0x5cbf2787, 0x48cf, 0x4208, 0xb9, 0x0e, 0xee, 0x5e, 0x5d, 0x42, 0x02, 0x94 ), 11 ); }
            }
            /// <summary>
            /// Gets the canonical name of the FavoriteIconHash property.
            /// </summary>
            public static PropertyKey FavoriteIconHash
            {
                // FavoriteIconHash (42) and FavoriteIconKey (12) are distinct properties with
                // distinct ids, even though both concern the favorite icon.
                get { return new PropertyKey(new Guid( 0x5cbf2787, 0x48cf, 0x4208, 0xb9, 0x0e, 0xee, 0x5e, 0x5d, 0x42, 0x02, 0x94 ), 42 ); }
            }
            /// <summary>
            /// Gets the canonical name of the FavoriteIconKey property.
            /// </summary>
            public static PropertyKey FavoriteIconKey
            {
                get { return new PropertyKey(new Guid( 0x5cbf2787, 0x48cf, 0x4208, 0xb9, 0x0e, 0xee, 0x5e, 0x5d, 0x42, 0x02, 0x94 ), 12 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Flags property.
            /// </summary>
            public static PropertyKey Flags
            {
                get { return new PropertyKey(new Guid( 0x5cbf2787, 0x48cf, 0x4208, 0xb9, 0x0e, 0xee, 0x5e, 0x5d, 0x42, 0x02, 0x94 ), 40 ); }
            }
            /// <summary>
            /// Gets the canonical name of the IconBits property.
            /// </summary>
            public static PropertyKey IconBits
            {
                get { return new PropertyKey(new Guid( 0x5cbf2787, 0x48cf, 0x4208, 0xb9, 0x0e, 0xee, 0x5e, 0x5d, 0x42, 0x02, 0x94 ), 24 ); }
            }
            /// <summary>
            /// Gets the canonical name of the IconDate property.
            /// </summary>
            public static PropertyKey IconDate
            {
                get { return new PropertyKey(new Guid( 0x5cbf2787, 0x48cf, 0x4208, 0xb9, 0x0e, 0xee, 0x5e, 0x5d, 0x42, 0x02, 0x94 ), 27 ); }
            }
            /// <summary>
            /// Gets the canonical name of the IsDownload property.
            /// </summary>
            public static PropertyKey IsDownload
            {
                // IsHistory, IsDownload, IsFavorite and IsFeed use ids 8, 9, 13 and 18, and each
                // is a separate property in this set.
                get { return new PropertyKey(new Guid( 0x5cbf2787, 0x48cf, 0x4208, 0xb9, 0x0e, 0xee, 0x5e, 0x5d, 0x42, 0x02, 0x94 ), 9 ); }
            }
            /// <summary>
            /// Gets the canonical name of the IsFavorite property.
            /// </summary>
            public static PropertyKey IsFavorite
            {
                get { return new PropertyKey(new Guid( 0x5cbf2787, 0x48cf, 0x4208, 0xb9, 0x0e, 0xee, 0x5e, 0x5d, 0x42, 0x02, 0x94 ), 13 ); }
            }
            /// <summary>
            /// Gets the canonical name of the IsFeed property.
            /// </summary>
            public static PropertyKey IsFeed
            {
                get { return new PropertyKey(new Guid( 0x5cbf2787, 0x48cf, 0x4208, 0xb9, 0x0e, 0xee, 0x5e, 0x5d, 0x42, 0x02, 0x94 ), 18 ); }
            }
            /// <summary>
            /// Gets the canonical name of the IsHistory property.
            /// </summary>
            public static PropertyKey IsHistory
            {
                get { return new PropertyKey(new Guid( 0x5cbf2787, 0x48cf, 0x4208, 0xb9, 0x0e, 0xee, 0x5e, 0x5d, 0x42, 0x02, 0x94 ), 8 ); }
            }
        }
    }
}
