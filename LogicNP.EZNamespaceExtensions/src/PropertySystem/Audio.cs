/*
 * Exposes the shell property keys for System.Audio as read-only static getters. Each getter parses
 * a fixed GUID string into a Guid, pairs it with an integer property id and returns a new
 * PropertyKey; nothing is cached between calls. Eight of the ten keys share one format GUID and
 * differ only by id. IsVariableBitRate and PeakValue each have a GUID of their own and both use id
 * 100.
 */
namespace LogicNP.EZNamespaceExtensions.PropertySystem {

    public static partial class System {

        /// <summary>
        /// A plain static class nested in the partial System class, so callers in this namespace
        /// reach these keys as System.Audio followed by the member name.
        /// </summary>
        public static class Audio
        {
            /// <summary>
            /// System.Audio.ChannelCount (PKEY_Audio_ChannelCount)<br/>
            /// </summary>
            public static PropertyKey ChannelCount
            {
                get
                {
                    // The shared format GUID here carries ids 2 and 4 through 10, one property
                    // each. A new key under this GUID that reuses any of those ids would be the
                    // same GUID-and-id pair as an existing entry.
                    return new PropertyKey(new global::System.Guid("64440490-4c8b-11d1-8b70-080036b11a03"), 7);
                }
            }

            /// <summary>
            /// System.Audio.Compression (PKEY_Audio_Compression)<br/>
            /// </summary>
            public static PropertyKey Compression
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("64440490-4c8b-11d1-8b70-080036b11a03"), 10);
                }
            }

            /// <summary>
            /// System.Audio.EncodingBitrate (PKEY_Audio_EncodingBitrate)<br/>
            /// </summary>
            public static PropertyKey EncodingBitrate
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("64440490-4c8b-11d1-8b70-080036b11a03"), 4);
                }
            }

            /// <summary>
            /// System.Audio.Format (PKEY_Audio_Format)<br/>
            /// </summary>
            public static PropertyKey Format
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("64440490-4c8b-11d1-8b70-080036b11a03"), 2);
                }
            }

            /// <summary>
            /// System.Audio.IsVariableBitRate (PKEY_Audio_IsVariableBitRate)<br/>
            /// </summary>
            public static PropertyKey IsVariableBitRate
            {
                get
                {
                    // This key and PeakValue both use id 100 but with different GUIDs, so the GUID
                    // alone tells them apart.
                    return new PropertyKey(new global::System.Guid("e6822fee-8c17-4d62-823c-8e9cfcbd1d5c"), 100);
                }
            }

            /// <summary>
            /// System.Audio.PeakValue (PKEY_Audio_PeakValue)<br/>
            /// </summary>
            public static PropertyKey PeakValue
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("2579e5d0-1116-4084-bd9a-9b4f7cb4df5e"), 100);
                }
            }

            /// <summary>
            /// System.Audio.SampleRate (PKEY_Audio_SampleRate)<br/>
            /// </summary>
            public static PropertyKey SampleRate
            {
                get
                {
                    // SampleRate (id 5) and SampleSize (id 6) share this GUID and differ by one in
                    // the id. Swapping the two literals would silently hand back the other
                    // property's key.
                    return new PropertyKey(new global::System.Guid("64440490-4c8b-11d1-8b70-080036b11a03"), 5);
                }
            }

            /// <summary>
            /// System.Audio.SampleSize (PKEY_Audio_SampleSize)<br/>
            /// </summary>
            public static PropertyKey SampleSize
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("64440490-4c8b-11d1-8b70-080036b11a03"), 6);
                }
            }

            /// <summary>
            /// System.Audio.StreamName (PKEY_Audio_StreamName)<br/>
            /// </summary>
            public static PropertyKey StreamName
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("64440490-4c8b-11d1-8b70-080036b11a03"), 9);
                }
            }

            /// <summary>
            /// System.Audio.StreamNumber (PKEY_Audio_StreamNumber)<br/>
            /// </summary>
            public static PropertyKey StreamNumber
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("64440490-4c8b-11d1-8b70-080036b11a03"), 8);
                }
            }
        }
    }
}
