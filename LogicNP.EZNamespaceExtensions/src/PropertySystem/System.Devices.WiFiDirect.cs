using System;

namespace LogicNP.EZNamespaceExtensions.PropertySystem
{
    public static partial class System
    {
        public static partial class Devices
        {
            /// <summary>
            ///  Provides access to all of the known properties in the System.Devices.WiFiDirect Namespace.
            /// </summary>
            public static partial class WiFiDirect
            {
                /// <summary>
                /// Gets the CanonicalName for the IsLegacyDevice property of a Wi-Fi Direct device
                /// </summary>
                public static PropertyKey IsLegacyDevice
                {
                    // All six Wi-Fi Direct device keys share this format id and differ only in the
                    // property id, here 7. Changing either number makes the key name a different
                    // property, or none at all.
                    get { return new PropertyKey(new Guid( 0x1506935d, 0xe3e7, 0x450f, 0x86, 0x37, 0x82, 0x23, 0x3e, 0xbe, 0x5f, 0x6e), 7 ); }
                }
                /// <summary>
                /// Gets the CanonicalName for the IsMiracastLcpSupported property of a Wi-Fi Direct device
                /// </summary>
                public static PropertyKey IsMiracastLcpSupported
                {
                    // Members are listed by name, not by property id. Ids in this set run from 6
                    // (IsVisible) to 11 (SupportedChannelList), so a new member needs an id that
                    // no member here already uses.
                    get { return new PropertyKey(new Guid( 0x1506935d, 0xe3e7, 0x450f, 0x86, 0x37, 0x82, 0x23, 0x3e, 0xbe, 0x5f, 0x6e), 9 ); }
                }
                /// <summary>
                /// Gets the CanonicalName for the IsVisible property of a Wi-Fi Direct device
                /// </summary>
                public static PropertyKey IsVisible
                {
                    get { return new PropertyKey(new Guid( 0x1506935d, 0xe3e7, 0x450f, 0x86, 0x37, 0x82, 0x23, 0x3e, 0xbe, 0x5f, 0x6e), 6 ); }
                }
                /// <summary>
                /// Gets the CanonicalName for the MiracastVersion property of a Wi-Fi Direct device
                /// </summary>
                public static PropertyKey MiracastVersion
                {
                    get { return new PropertyKey(new Guid( 0x1506935d, 0xe3e7, 0x450f, 0x86, 0x37, 0x82, 0x23, 0x3e, 0xbe, 0x5f, 0x6e), 8 ); }
                }
                /// <summary>
                /// Gets the CanonicalName for the Services property of a Wi-Fi Direct device
                /// </summary>
                public static PropertyKey Services
                {
                    // Services holds a vector, and each entry is read with the WiFiDirectServices
                    // keys. Those keys use a different format id, so id 10 here never collides
                    // with the ids there.
                    get { return new PropertyKey(new Guid( 0x1506935d, 0xe3e7, 0x450f, 0x86, 0x37, 0x82, 0x23, 0x3e, 0xbe, 0x5f, 0x6e), 10 ); }
                }
                /// <summary>
                /// Gets the CanonicalName for the SupportedChannelList property of a Wi-Fi Direct device
                /// </summary>
                public static PropertyKey SupportedChannelList
                {
                    get { return new PropertyKey(new Guid( 0x1506935d, 0xe3e7, 0x450f, 0x86, 0x37, 0x82, 0x23, 0x3e, 0xbe, 0x5f, 0x6e), 11 ); }
                }
            }
            /// <summary>
            ///  Provides access to all of the known properties in the System.Devices.WiFiDirectServices Namespace.
            /// </summary>
            public static partial class WiFiDirectServices
            {
                /// <summary>
                /// Gets the CanonicalName for the AdvertisementId property of an entry in the Services vector
                /// </summary>
                public static PropertyKey AdvertisementId
                {
                    // All six service-entry keys share this format id, with property ids 2 through
                    // 7. These ids are independent of the WiFiDirect ids, even where the numbers
                    // repeat, as 6 and 7 do.
                    get { return new PropertyKey(new Guid( 0x31b37743, 0x7c5e, 0x4005, 0x93, 0xe6, 0xe9, 0x53, 0xf9, 0x2b, 0x82, 0xe9 ), 5 ); }
                }
                /// <summary>
                /// Gets the CanonicalName for the RequestServiceInformation property of an entry in the Services vector
                /// </summary>
                public static PropertyKey RequestServiceInformation
                {
                    get { return new PropertyKey(new Guid( 0x31b37743, 0x7c5e, 0x4005, 0x93, 0xe6, 0xe9, 0x53, 0xf9, 0x2b, 0x82, 0xe9 ), 7 ); }
                }
                /// <summary>
                /// Gets the CanonicalName for the ServiceAddress property of an entry in the Services vector
                /// </summary>
                public static PropertyKey ServiceAddress
                {
                    get { return new PropertyKey(new Guid( 0x31b37743, 0x7c5e, 0x4005, 0x93, 0xe6, 0xe9, 0x53, 0xf9, 0x2b, 0x82, 0xe9 ), 2 ); }
                }
                /// <summary>
                /// Gets the CanonicalName for the ServiceConfigMethods property of an entry in the Services vector
                /// </summary>
                public static PropertyKey ServiceConfigMethods
                {
                    get { return new PropertyKey(new Guid( 0x31b37743, 0x7c5e, 0x4005, 0x93, 0xe6, 0xe9, 0x53, 0xf9, 0x2b, 0x82, 0xe9 ), 6 ); }
                }
                /// <summary>
                /// Gets the CanonicalName for the ServiceInformation property of an entry in the Services vector
                /// </summary>
                public static PropertyKey ServiceInformation
                {
                    get { return new PropertyKey(new Guid( 0x31b37743, 0x7c5e, 0x4005, 0x93, 0xe6, 0xe9, 0x53, 0xf9, 0x2b, 0x82, 0xe9 ), 4 ); }
                }
                /// <summary>
                /// Gets the CanonicalName for the ServiceName property of an entry in the Services vector
                /// </summary>
                public static PropertyKey ServiceName
                {
                    get { return new PropertyKey(new Guid( 0x31b37743, 0x7c5e, 0x4005, 0x93, 0xe6, 0xe9, 0x53, 0xf9, 0x2b, 0x82, 0xe9 ), 3 ); }
                }
            }
            /// <summary>
            ///  Provides access to all of the known properties in the System.Devices.Wwan Namespace.
            /// </summary>
            public static partial class Wwan
            {
                /// <summary>
                /// Gets the CanonicalName for the InterfaceGuid property of a WWAN Device
                /// </summary>
                public static PropertyKey InterfaceGuid
                {
                    // InterfaceGuid has its own format id, separate from both Wi-Fi Direct sets.
                    // Its property id 2 therefore does not clash with ServiceAddress, which also
                    // uses 2.
                    get { return new PropertyKey(new Guid( 0xff1167eb, 0xcbfc, 0x4341, 0xa5, 0x68, 0xa7, 0xc9, 0x1a, 0x68, 0x98, 0x2c ), 2 ); }
                }
            }
        }
    }
}
