/*
 * Exposes two Windows shell property keys under System.AppUserModel. Both getters pair one shared
 * format GUID with a different property id, 12 or 26, and build a new PropertyKey on every read.
 */
namespace LogicNP.EZNamespaceExtensions.PropertySystem {

    public static partial class System {

        public static partial class AppUserModel
        {
            /// <summary>
            /// System.AppUserModel.StartPinOption (PKEY_AppUserModel_StartPinOption)<br/>
            /// </summary>
            public static PropertyKey StartPinOption
            {
                get
                {
                    // The global:: prefix is required here. Inside this namespace the name System
                    // binds to the enclosing System class, so plain System.Guid would not resolve
                    // to the framework type.
                    return new PropertyKey(new global::System.Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 12);
                }
            }

            /// <summary>
            /// System.AppUserModel.ToastActivatorCLSID (PKEY_AppUserModel_ToastActivatorCLSID)<br/>
            /// </summary>
            public static PropertyKey ToastActivatorCLSID
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("9f4c2855-9f79-4b39-a8d0-e1d42de1d5f3"), 26);
                }
            }
        }
    }
}
