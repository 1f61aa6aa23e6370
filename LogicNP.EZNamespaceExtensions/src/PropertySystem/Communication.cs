/*
 * Exposes the shell property keys for System.Communication as read-only static getters. Each
 * getter builds a new PropertyKey from a parsed GUID literal and an integer id on every call. All
 * twelve GUIDs here are distinct. Ten keys use id 100, while AccountName uses 9 and NewsgroupName
 * uses 7.
 */
namespace LogicNP.EZNamespaceExtensions.PropertySystem {

    public static partial class System {

        /// <summary>
        /// Nested static class reached through the partial System class. It holds no fields, so
        /// there is no state to initialize or share.
        /// </summary>
        public static class Communication
        {
            /// <summary>
            /// System.Communication.AccountName (PKEY_Communication_AccountName)<br/>
            /// </summary>
            public static PropertyKey AccountName
            {
                get
                {
                    // AccountName is one of the two keys in this class whose id is not 100. This
                    // GUID and id 9 must stay together, since neither value alone identifies the
                    // property.
                    return new PropertyKey(new global::System.Guid("e3e0584c-b788-4a5a-bb20-7f5a44c9acdd"), 9);
                }
            }

            /// <summary>
            /// System.Communication.DateItemExpires (PKEY_Communication_DateItemExpires)<br/>
            /// </summary>
            public static PropertyKey DateItemExpires
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("428040ac-a177-4c8a-9760-f6f761227f9a"), 100);
                }
            }

            /// <summary>
            /// System.Communication.Direction (PKEY_Communication_Direction)<br/>
            /// </summary>
            public static PropertyKey Direction
            {
                get
                {
                    // Like most keys here, Direction relies on its unique GUID; its id of 100
                    // matches nine other properties in this class.
                    return new PropertyKey(new global::System.Guid("8e531030-b960-4346-ae0d-66bc9a86fb94"), 100);
                }
            }

            /// <summary>
            /// System.Communication.DirectoryServer (PKEY_Communication_DirectoryServer)<br/>
            /// </summary>
            public static PropertyKey DirectoryServer
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("12ea418f-d8cd-4cdf-9b23-457eaac7ff0d"), 100);
                }
            }

            /// <summary>
            /// System.Communication.FollowupIconIndex (PKEY_Communication_FollowupIconIndex)<br/>
            /// </summary>
            public static PropertyKey FollowupIconIndex
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("83a6347e-6fe4-4f40-ba9c-c4865240d1f4"), 100);
                }
            }

            /// <summary>
            /// System.Communication.HeaderItem (PKEY_Communication_HeaderItem)<br/>
            /// </summary>
            public static PropertyKey HeaderItem
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("c9c34f84-2241-4401-b607-bd20ed75ae7f"), 100);
                }
            }

            /// <summary>
            /// System.Communication.NewsgroupName (PKEY_Communication_NewsgroupName)<br/>
            /// </summary>
            public static PropertyKey NewsgroupName
            {
                get
                {
                    // NewsgroupName pairs its own GUID with id 7. Changing the id to 100 to match
                    // its neighbours would produce a different key.
                    return new PropertyKey(new global::System.Guid("9c1fcf74-2d97-41ba-b4ae-cb2e3661a6e4"), 7);
                }
            }

            /// <summary>
            /// System.Communication.PolicyTag (PKEY_Communication_PolicyTag)<br/>
            /// </summary>
            public static PropertyKey PolicyTag
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("ec0b4191-ab0b-4c66-90b6-c6637cdebbab"), 100);
                }
            }

            /// <summary>
            /// System.Communication.SecurityFlags (PKEY_Communication_SecurityFlags)<br/>
            /// </summary>
            public static PropertyKey SecurityFlags
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("8619a4b6-9f4d-4429-8c0f-b996ca59e335"), 100);
                }
            }

            /// <summary>
            /// System.Communication.Suffix (PKEY_Communication_Suffix)<br/>
            /// </summary>
            public static PropertyKey Suffix
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("807b653a-9e91-43ef-8f97-11ce04ee20c5"), 100);
                }
            }

            /// <summary>
            /// System.Communication.TaskStatus (PKEY_Communication_TaskStatus)<br/>
            /// </summary>
            public static PropertyKey TaskStatus
            {
                get
                {
                    // TaskStatus and TaskStatusText have unrelated GUIDs, so the text key cannot
                    // be computed from the status key; each comes only from its own getter.
                    return new PropertyKey(new global::System.Guid("be1a72c6-9a1d-46b7-afe7-afaf8cef4999"), 100);
                }
            }

            /// <summary>
            /// System.Communication.TaskStatusText (PKEY_Communication_TaskStatusText)<br/>
            /// </summary>
            public static PropertyKey TaskStatusText
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("a6744477-c237-475b-a075-54f34498292a"), 100);
                }
            }
        }
    }
}
