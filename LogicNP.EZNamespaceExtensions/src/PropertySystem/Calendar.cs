/*
 * Exposes the shell property keys for System.Calendar, one read-only static getter per key. Every
 * getter here uses id 100 with a GUID that no other key in this class shares, so the GUID is the
 * only thing that separates one calendar key from another. Each read parses the GUID literal and
 * constructs a fresh PropertyKey; nothing is stored between calls.
 */
namespace LogicNP.EZNamespaceExtensions.PropertySystem {

    public static partial class System {

        /// <summary>
        /// Non-partial static class nested in the partial System class. It has no fields, only
        /// stateless getters, so every read yields the same GUID and id no matter who calls it or
        /// when.
        /// </summary>
        public static class Calendar
        {
            /// <summary>
            /// System.Calendar.Duration (PKEY_Calendar_Duration)<br/>
            /// </summary>
            public static PropertyKey Duration
            {
                get
                {
                    // Because the string is parsed inside the getter, a malformed literal would
                    // not fail when the type loads. Instead the Guid constructor would throw
                    // FormatException on every read of Duration.
                    return new PropertyKey(new global::System.Guid("293ca35a-09aa-4dd2-b180-1fe245728a52"), 100);
                }
            }

            /// <summary>
            /// System.Calendar.IsOnline (PKEY_Calendar_IsOnline)<br/>
            /// </summary>
            public static PropertyKey IsOnline
            {
                get
                {
                    // IsOnline and IsRecurring share id 100 with Duration. Editing only the GUID
                    // of one of them is enough to change which property it names.
                    return new PropertyKey(new global::System.Guid("bfee9149-e3e2-49a7-a862-c05988145cec"), 100);
                }
            }

            /// <summary>
            /// System.Calendar.IsRecurring (PKEY_Calendar_IsRecurring)<br/>
            /// </summary>
            public static PropertyKey IsRecurring
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("315b9c8d-80a9-4ef9-ae16-8e746da51d70"), 100);
                }
            }

            /// <summary>
            /// System.Calendar.Location (PKEY_Calendar_Location)<br/>
            /// </summary>
            public static PropertyKey Location
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("f6272d18-cecc-40b1-b26a-3911717aa7bd"), 100);
                }
            }

            /// <summary>
            /// System.Calendar.OptionalAttendeeAddresses (PKEY_Calendar_OptionalAttendeeAddresses)<br/>
            /// </summary>
            public static PropertyKey OptionalAttendeeAddresses
            {
                get
                {
                    // OptionalAttendeeAddresses and OptionalAttendeeNames sit under separate
                    // GUIDs, so they are distinct keys despite the identical id.
                    return new PropertyKey(new global::System.Guid("d55bae5a-3892-417a-a649-c6ac5aaaeab3"), 100);
                }
            }

            /// <summary>
            /// System.Calendar.OptionalAttendeeNames (PKEY_Calendar_OptionalAttendeeNames)<br/>
            /// </summary>
            public static PropertyKey OptionalAttendeeNames
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("09429607-582d-437f-84c3-de93a2b24c3c"), 100);
                }
            }

            /// <summary>
            /// System.Calendar.OrganizerAddress (PKEY_Calendar_OrganizerAddress)<br/>
            /// </summary>
            public static PropertyKey OrganizerAddress
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("744c8242-4df5-456c-ab9e-014efb9021e3"), 100);
                }
            }

            /// <summary>
            /// System.Calendar.OrganizerName (PKEY_Calendar_OrganizerName)<br/>
            /// </summary>
            public static PropertyKey OrganizerName
            {
                get
                {
                    // With id 100 fixed across this class, adding a key by copying a getter means
                    // changing the GUID, not the id. A pasted GUID left unchanged would make two
                    // properties return the same key.
                    return new PropertyKey(new global::System.Guid("aaa660f9-9865-458e-b484-01bc7fe3973e"), 100);
                }
            }

            /// <summary>
            /// System.Calendar.ReminderTime (PKEY_Calendar_ReminderTime)<br/>
            /// </summary>
            public static PropertyKey ReminderTime
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("72fc5ba4-24f9-4011-9f3f-add27afad818"), 100);
                }
            }

            /// <summary>
            /// System.Calendar.RequiredAttendeeAddresses (PKEY_Calendar_RequiredAttendeeAddresses)<br/>
            /// </summary>
            public static PropertyKey RequiredAttendeeAddresses
            {
                get
                {
                    // RequiredAttendeeAddresses and RequiredAttendeeNames mirror the
                    // optional-attendee pair above and are again separated only by their GUIDs.
                    return new PropertyKey(new global::System.Guid("0ba7d6c3-568d-4159-ab91-781a91fb71e5"), 100);
                }
            }

            /// <summary>
            /// System.Calendar.RequiredAttendeeNames (PKEY_Calendar_RequiredAttendeeNames)<br/>
            /// </summary>
            public static PropertyKey RequiredAttendeeNames
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("b33af30b-f552-4584-936c-cb93e5cda29f"), 100);
                }
            }

            /// <summary>
            /// System.Calendar.Resources (PKEY_Calendar_Resources)<br/>
            /// </summary>
            public static PropertyKey Resources
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("00f58a38-c54b-4c40-8696-97235980eae1"), 100);
                }
            }

            /// <summary>
            /// System.Calendar.ResponseStatus (PKEY_Calendar_ResponseStatus)<br/>
            /// </summary>
            public static PropertyKey ResponseStatus
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("188c1f91-3c40-4132-9ec5-d8b03b72a8a2"), 100);
                }
            }

            /// <summary>
            /// System.Calendar.ShowTimeAs (PKEY_Calendar_ShowTimeAs)<br/>
            /// </summary>
            public static PropertyKey ShowTimeAs
            {
                get
                {
                    // ShowTimeAs and ShowTimeAsText are separate keys with unrelated GUIDs.
                    // Nothing here derives the text key from the other one at runtime.
                    return new PropertyKey(new global::System.Guid("5bf396d4-5eb2-466f-bde9-2fb3f2361d6e"), 100);
                }
            }

            /// <summary>
            /// System.Calendar.ShowTimeAsText (PKEY_Calendar_ShowTimeAsText)<br/>
            /// </summary>
            public static PropertyKey ShowTimeAsText
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("53da57cf-62c0-45c4-81de-7610bcefd7f5"), 100);
                }
            }
        }
    }
}
