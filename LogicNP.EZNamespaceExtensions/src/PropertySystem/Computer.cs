/*
 * Exposes the shell property keys for System.Computer as static getters, each building a new
 * PropertyKey from a GUID literal and an id. Three GUIDs are each shared by two keys: Description
 * and SimpleName (ids 27 and 10), DomainName and Workgroup (ids 1 and 2), and Processor and Memory
 * (ids 100 and 101). DecoratedFreeSpace has a GUID of its own with id 7.
 */
namespace LogicNP.EZNamespaceExtensions.PropertySystem {

    public static partial class System {

        public static class Computer
        {
            /// <summary>
            /// System.Computer.DecoratedFreeSpace (PKEY_Computer_DecoratedFreeSpace)<br/>
            /// </summary>
            public static PropertyKey DecoratedFreeSpace
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("9b174b35-40ff-11d2-a27e-00c04fc30871"), 7);
                }
            }

            /// <summary>
            /// System.Computer.Description (PKEY_Computer_Description)<br/>
            /// </summary>
            public static PropertyKey Description
            {
                get
                {
                    // Description and SimpleName share this GUID, so only ids 27 and 10 keep them
                    // apart.
                    return new PropertyKey(new global::System.Guid("28636aa6-953d-11d2-b5d6-00c04fd918d0"), 27);
                }
            }

            /// <summary>
            /// System.Computer.DomainName (PKEY_Computer_DomainName)<br/>
            /// </summary>
            public static PropertyKey DomainName
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("5cde9f0e-1de4-4453-96a9-56e8832efa3d"), 1);
                }
            }

            /// <summary>
            /// System.Computer.Memory (PKEY_Computer_Memory)<br/>
            /// </summary>
            public static PropertyKey Memory
            {
                get
                {
                    // Memory uses id 101 and Processor id 100 under the same GUID. Because the ids
                    // are adjacent, a one-digit edit would turn one key into the other.
                    return new PropertyKey(new global::System.Guid("fd9d9fc7-38ec-436d-8fc6-ec39bad301e6"), 101);
                }
            }

            /// <summary>
            /// System.Computer.Processor (PKEY_Computer_Processor)<br/>
            /// </summary>
            public static PropertyKey Processor
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("fd9d9fc7-38ec-436d-8fc6-ec39bad301e6"), 100);
                }
            }

            /// <summary>
            /// System.Computer.SimpleName (PKEY_Computer_SimpleName)<br/>
            /// </summary>
            public static PropertyKey SimpleName
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("28636aa6-953d-11d2-b5d6-00c04fd918d0"), 10);
                }
            }

            /// <summary>
            /// System.Computer.Workgroup (PKEY_Computer_Workgroup)<br/>
            /// </summary>
            public static PropertyKey Workgroup
            {
                get
                {
                    // Workgroup (id 2) and DomainName (id 1) share this GUID, so any further key
                    // under it needs an id other than 1 or 2 to stay distinct.
                    return new PropertyKey(new global::System.Guid("5cde9f0e-1de4-4453-96a9-56e8832efa3d"), 2);
                }
            }
        }
    }
}
