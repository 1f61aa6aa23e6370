/*
 * Exposes the shell property keys for System.Contact as static getters, each building a new
 * PropertyKey from a parsed GUID literal and an integer id on every read. Many keys pair a GUID of
 * their own with id 100. Three small groups share a GUID: the account pictures (ids 2 to 4),
 * Birthday and GivenName (47 and 70), and Gender and GenderValue (100 and 101). The numbered home
 * and business address parts all share one GUID, with ids laid out in blocks of five per address.
 */
namespace LogicNP.EZNamespaceExtensions.PropertySystem {

    public static partial class System {

        public static partial class Contact
        {
            /// <summary>
            /// System.Contact.AccountPictureDynamicVideo (PKEY_Contact_AccountPictureDynamicVideo)<br/>
            /// </summary>
            public static PropertyKey AccountPictureDynamicVideo
            {
                get
                {
                    // AccountPictureDynamicVideo, AccountPictureLarge and AccountPictureSmall
                    // share this GUID with ids 2, 3 and 4, so each differs from the other two only
                    // in its id.
                    return new PropertyKey(new global::System.Guid("0b8bb018-2725-4b44-92ba-7933aeb2dde7"), 2);
                }
            }

            /// <summary>
            /// System.Contact.AccountPictureLarge (PKEY_Contact_AccountPictureLarge)<br/>
            /// </summary>
            public static PropertyKey AccountPictureLarge
            {
                get
                {
                    // Large is id 3 and Small is id 4. Swapping these two literals would make each
                    // getter return the other picture's key without any error.
                    return new PropertyKey(new global::System.Guid("0b8bb018-2725-4b44-92ba-7933aeb2dde7"), 3);
                }
            }

            /// <summary>
            /// System.Contact.AccountPictureSmall (PKEY_Contact_AccountPictureSmall)<br/>
            /// </summary>
            public static PropertyKey AccountPictureSmall
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("0b8bb018-2725-4b44-92ba-7933aeb2dde7"), 4);
                }
            }

            /// <summary>
            /// System.Contact.Anniversary (PKEY_Contact_Anniversary)<br/>
            /// </summary>
            public static PropertyKey Anniversary
            {
                get
                {
                    // Anniversary starts the run of keys that each own a GUID and use id 100. For
                    // these keys the GUID literal alone decides which property is meant.
                    return new PropertyKey(new global::System.Guid("9ad5badb-cea7-4470-a03d-b84e51b9949e"), 100);
                }
            }

            /// <summary>
            /// System.Contact.AssistantName (PKEY_Contact_AssistantName)<br/>
            /// </summary>
            public static PropertyKey AssistantName
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("cd102c9c-5540-4a88-a6f6-64e4981c8cd1"), 100);
                }
            }

            /// <summary>
            /// System.Contact.AssistantTelephone (PKEY_Contact_AssistantTelephone)<br/>
            /// </summary>
            public static PropertyKey AssistantTelephone
            {
                get
                {
                    // AssistantName and AssistantTelephone have unrelated GUIDs, so nothing ties
                    // the two keys together beyond their names.
                    return new PropertyKey(new global::System.Guid("9a93244d-a7ad-4ff8-9b99-45ee4cc09af6"), 100);
                }
            }

            /// <summary>
            /// System.Contact.Birthday (PKEY_Contact_Birthday)<br/>
            /// </summary>
            public static PropertyKey Birthday
            {
                get
                {
                    // Birthday uses id 47 under a GUID that GivenName also uses, with id 70. These
                    // are the only two keys in this class under that GUID.
                    return new PropertyKey(new global::System.Guid("176dc63c-2688-4e89-8143-a347800f25e9"), 47);
                }
            }

            /// <summary>
            /// System.Contact.BusinessAddress (PKEY_Contact_BusinessAddress)<br/>
            /// </summary>
            public static PropertyKey BusinessAddress
            {
                get
                {
                    // BusinessAddress has a unique GUID and id 100. It is separate from both the
                    // numbered BusinessAddress1/2/3 keys and the unnumbered
                    // BusinessAddressCity-style keys further down.
                    return new PropertyKey(new global::System.Guid("730fb6dd-cf7c-426b-a03f-bd166cc9ee24"), 100);
                }
            }

            /// <summary>
            /// System.Contact.BusinessAddress1Country (PKEY_Contact_BusinessAddress1Country)<br/>
            /// </summary>
            public static PropertyKey BusinessAddress1Country
            {
                get
                {
                    // The numbered address parts share one GUID and use blocks of five ids. Street
                    // is at the block base, then Locality at +1, Region at +2, Country at +3 and
                    // PostalCode at +4. BusinessAddress1 starts at 116, so Country is 116 + 3 =
                    // 119, as here. Members are listed by name, so this getter comes before
                    // Locality (117) even though its id is higher.
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 119);
                }
            }

            /// <summary>
            /// System.Contact.BusinessAddress1Locality (PKEY_Contact_BusinessAddress1Locality)<br/>
            /// </summary>
            public static PropertyKey BusinessAddress1Locality
            {
                get
                {
                    // Locality is base + 1, so 116 + 1 = 117 for the first business address.
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 117);
                }
            }

            /// <summary>
            /// System.Contact.BusinessAddress1PostalCode (PKEY_Contact_BusinessAddress1PostalCode)<br/>
            /// </summary>
            public static PropertyKey BusinessAddress1PostalCode
            {
                get
                {
                    // PostalCode is base + 4, the last id of the block: 116 + 4 = 120. The next
                    // block starts at 121.
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 120);
                }
            }

            /// <summary>
            /// System.Contact.BusinessAddress1Region (PKEY_Contact_BusinessAddress1Region)<br/>
            /// </summary>
            public static PropertyKey BusinessAddress1Region
            {
                get
                {
                    // Region is base + 2, giving 116 + 2 = 118.
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 118);
                }
            }

            /// <summary>
            /// System.Contact.BusinessAddress1Street (PKEY_Contact_BusinessAddress1Street)<br/>
            /// </summary>
            public static PropertyKey BusinessAddress1Street
            {
                get
                {
                    // Street is the block base itself, 116. The three business blocks start at
                    // 116, 121 and 126.
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 116);
                }
            }

            /// <summary>
            /// System.Contact.BusinessAddress2Country (PKEY_Contact_BusinessAddress2Country)<br/>
            /// </summary>
            public static PropertyKey BusinessAddress2Country
            {
                get
                {
                    // BusinessAddress2 uses base 121, so Country is 121 + 3 = 124.
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 124);
                }
            }

            /// <summary>
            /// System.Contact.BusinessAddress2Locality (PKEY_Contact_BusinessAddress2Locality)<br/>
            /// </summary>
            public static PropertyKey BusinessAddress2Locality
            {
                get
                {
                    // Locality for the second business address is 121 + 1 = 122.
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 122);
                }
            }

            /// <summary>
            /// System.Contact.BusinessAddress2PostalCode (PKEY_Contact_BusinessAddress2PostalCode)<br/>
            /// </summary>
            public static PropertyKey BusinessAddress2PostalCode
            {
                get
                {
                    // PostalCode is 121 + 4 = 125, which closes the second business block.
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 125);
                }
            }

            /// <summary>
            /// System.Contact.BusinessAddress2Region (PKEY_Contact_BusinessAddress2Region)<br/>
            /// </summary>
            public static PropertyKey BusinessAddress2Region
            {
                get
                {
                    // Region for the second business address is 121 + 2 = 123.
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 123);
                }
            }

            /// <summary>
            /// System.Contact.BusinessAddress2Street (PKEY_Contact_BusinessAddress2Street)<br/>
            /// </summary>
            public static PropertyKey BusinessAddress2Street
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 121);
                }
            }

            /// <summary>
            /// System.Contact.BusinessAddress3Country (PKEY_Contact_BusinessAddress3Country)<br/>
            /// </summary>
            public static PropertyKey BusinessAddress3Country
            {
                get
                {
                    // BusinessAddress3 uses base 126, so Country is 126 + 3 = 129.
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 129);
                }
            }

            /// <summary>
            /// System.Contact.BusinessAddress3Locality (PKEY_Contact_BusinessAddress3Locality)<br/>
            /// </summary>
            public static PropertyKey BusinessAddress3Locality
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 127);
                }
            }

            /// <summary>
            /// System.Contact.BusinessAddress3PostalCode (PKEY_Contact_BusinessAddress3PostalCode)<br/>
            /// </summary>
            public static PropertyKey BusinessAddress3PostalCode
            {
                get
                {
                    // PostalCode is 126 + 4 = 130, the highest id in this class.
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 130);
                }
            }

            /// <summary>
            /// System.Contact.BusinessAddress3Region (PKEY_Contact_BusinessAddress3Region)<br/>
            /// </summary>
            public static PropertyKey BusinessAddress3Region
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 128);
                }
            }

            /// <summary>
            /// System.Contact.BusinessAddress3Street (PKEY_Contact_BusinessAddress3Street)<br/>
            /// </summary>
            public static PropertyKey BusinessAddress3Street
            {
                get
                {
                    // Street for the third business address is the block base, 126.
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 126);
                }
            }

            /// <summary>
            /// System.Contact.BusinessAddressCity (PKEY_Contact_BusinessAddressCity)<br/>
            /// </summary>
            public static PropertyKey BusinessAddressCity
            {
                get
                {
                    // BusinessAddressCity and the other unnumbered BusinessAddress keys each use
                    // their own GUID with id 100. This differs from the numbered keys above, which
                    // share one GUID.
                    return new PropertyKey(new global::System.Guid("402b5934-ec5a-48c3-93e6-85e86a2d934e"), 100);
                }
            }

            /// <summary>
            /// System.Contact.BusinessAddressCountry (PKEY_Contact_BusinessAddressCountry)<br/>
            /// </summary>
            public static PropertyKey BusinessAddressCountry
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("b0b87314-fcf6-4feb-8dff-a50da6af561c"), 100);
                }
            }

            /// <summary>
            /// System.Contact.BusinessAddressPostOfficeBox (PKEY_Contact_BusinessAddressPostOfficeBox)<br/>
            /// </summary>
            public static PropertyKey BusinessAddressPostOfficeBox
            {
                get
                {
                    // The post office box has a key only in this unnumbered set. The five-id
                    // numbered blocks have no slot for it.
                    return new PropertyKey(new global::System.Guid("bc4e71ce-17f9-48d5-bee9-021df0ea5409"), 100);
                }
            }

            /// <summary>
            /// System.Contact.BusinessAddressPostalCode (PKEY_Contact_BusinessAddressPostalCode)<br/>
            /// </summary>
            public static PropertyKey BusinessAddressPostalCode
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("e1d4a09e-d758-4cd1-b6ec-34a8b5a73f80"), 100);
                }
            }

            /// <summary>
            /// System.Contact.BusinessAddressState (PKEY_Contact_BusinessAddressState)<br/>
            /// </summary>
            public static PropertyKey BusinessAddressState
            {
                get
                {
                    // Each unnumbered business-address key has an unrelated GUID, so editing the
                    // literal in one getter cannot change what another returns.
                    return new PropertyKey(new global::System.Guid("446f787f-10c4-41cb-a6c4-4d0343551597"), 100);
                }
            }

            /// <summary>
            /// System.Contact.BusinessAddressStreet (PKEY_Contact_BusinessAddressStreet)<br/>
            /// </summary>
            public static PropertyKey BusinessAddressStreet
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("ddd1460f-c0bf-4553-8ce4-10433c908fb0"), 100);
                }
            }

            /// <summary>
            /// System.Contact.BusinessEmailAddresses (PKEY_Contact_BusinessEmailAddresses)<br/>
            /// </summary>
            public static PropertyKey BusinessEmailAddresses
            {
                get
                {
                    // BusinessEmailAddresses is its own key. It is not built from EmailAddress,
                    // EmailAddress2 or EmailAddress3.
                    return new PropertyKey(new global::System.Guid("f271c659-7e5e-471f-ba25-7f77b286f836"), 100);
                }
            }

            /// <summary>
            /// System.Contact.BusinessFaxNumber (PKEY_Contact_BusinessFaxNumber)<br/>
            /// </summary>
            public static PropertyKey BusinessFaxNumber
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("91eff6f3-2e27-42ca-933e-7c999fbe310b"), 100);
                }
            }

            /// <summary>
            /// System.Contact.BusinessHomePage (PKEY_Contact_BusinessHomePage)<br/>
            /// </summary>
            public static PropertyKey BusinessHomePage
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("56310920-2491-4919-99ce-eadb06fafdb2"), 100);
                }
            }

            /// <summary>
            /// System.Contact.BusinessTelephone (PKEY_Contact_BusinessTelephone)<br/>
            /// </summary>
            public static PropertyKey BusinessTelephone
            {
                get
                {
                    // The single-number telephone keys each use a distinct GUID with id 100. These
                    // are AssistantTelephone, BusinessTelephone, CallbackTelephone, CarTelephone
                    // and CompanyMainTelephone.
                    return new PropertyKey(new global::System.Guid("6a15e5a0-0a1e-4cd7-bb8c-d2f1b0c929bc"), 100);
                }
            }

            /// <summary>
            /// System.Contact.CallbackTelephone (PKEY_Contact_CallbackTelephone)<br/>
            /// </summary>
            public static PropertyKey CallbackTelephone
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("bf53d1c3-49e0-4f7f-8567-5a821d8ac542"), 100);
                }
            }

            /// <summary>
            /// System.Contact.CarTelephone (PKEY_Contact_CarTelephone)<br/>
            /// </summary>
            public static PropertyKey CarTelephone
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("8fdc6dea-b929-412b-ba90-397a257465fe"), 100);
                }
            }

            /// <summary>
            /// System.Contact.Children (PKEY_Contact_Children)<br/>
            /// </summary>
            public static PropertyKey Children
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("d4729704-8ef1-43ef-9024-2bd381187fd5"), 100);
                }
            }

            /// <summary>
            /// System.Contact.CompanyMainTelephone (PKEY_Contact_CompanyMainTelephone)<br/>
            /// </summary>
            public static PropertyKey CompanyMainTelephone
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("8589e481-6040-473d-b171-7fa89c2708ed"), 100);
                }
            }

            /// <summary>
            /// System.Contact.ConnectedServiceDisplayName (PKEY_Contact_ConnectedServiceDisplayName)<br/>
            /// </summary>
            public static PropertyKey ConnectedServiceDisplayName
            {
                get
                {
                    // The four ConnectedService keys do not share a GUID, so each getter stands
                    // alone.
                    return new PropertyKey(new global::System.Guid("39b77f4f-a104-4863-b395-2db2ad8f7bc1"), 100);
                }
            }

            /// <summary>
            /// System.Contact.ConnectedServiceIdentities (PKEY_Contact_ConnectedServiceIdentities)<br/>
            /// </summary>
            public static PropertyKey ConnectedServiceIdentities
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("80f41eb8-afc4-4208-aa5f-cce21a627281"), 100);
                }
            }

            /// <summary>
            /// System.Contact.ConnectedServiceName (PKEY_Contact_ConnectedServiceName)<br/>
            /// </summary>
            public static PropertyKey ConnectedServiceName
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("b5c84c9e-5927-46b5-a3cc-933c21b78469"), 100);
                }
            }

            /// <summary>
            /// System.Contact.ConnectedServiceSupportedActions (PKEY_Contact_ConnectedServiceSupportedActions)<br/>
            /// </summary>
            public static PropertyKey ConnectedServiceSupportedActions
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("a19fb7a9-024b-4371-a8bf-4d29c3e4e9c9"), 100);
                }
            }

            /// <summary>
            /// System.Contact.DataSuppliers (PKEY_Contact_DataSuppliers)<br/>
            /// </summary>
            public static PropertyKey DataSuppliers
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("9660c283-fc3a-4a08-a096-eed3aac46da2"), 100);
                }
            }

            /// <summary>
            /// System.Contact.Department (PKEY_Contact_Department)<br/>
            /// </summary>
            public static PropertyKey Department
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("fc9f7306-ff8f-4d49-9fb6-3ffe5c0951ec"), 100);
                }
            }

            /// <summary>
            /// System.Contact.DisplayBusinessPhoneNumbers (PKEY_Contact_DisplayBusinessPhoneNumbers)<br/>
            /// </summary>
            public static PropertyKey DisplayBusinessPhoneNumbers
            {
                get
                {
                    // The four Display*PhoneNumbers keys each have their own GUID with id 100.
                    // They are separate from the single-number telephone keys above.
                    return new PropertyKey(new global::System.Guid("364028da-d895-41fe-a584-302b1bb70a76"), 100);
                }
            }

            /// <summary>
            /// System.Contact.DisplayHomePhoneNumbers (PKEY_Contact_DisplayHomePhoneNumbers)<br/>
            /// </summary>
            public static PropertyKey DisplayHomePhoneNumbers
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("5068bcdf-d697-4d85-8c53-1f1cdab01763"), 100);
                }
            }

            /// <summary>
            /// System.Contact.DisplayMobilePhoneNumbers (PKEY_Contact_DisplayMobilePhoneNumbers)<br/>
            /// </summary>
            public static PropertyKey DisplayMobilePhoneNumbers
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("9cb0c358-9d7a-46b1-b466-dcc6f1a3d93d"), 100);
                }
            }

            /// <summary>
            /// System.Contact.DisplayOtherPhoneNumbers (PKEY_Contact_DisplayOtherPhoneNumbers)<br/>
            /// </summary>
            public static PropertyKey DisplayOtherPhoneNumbers
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("03089873-8ee8-4191-bd60-d31f72b7900b"), 100);
                }
            }

            /// <summary>
            /// System.Contact.EmailAddress (PKEY_Contact_EmailAddress)<br/>
            /// </summary>
            public static PropertyKey EmailAddress
            {
                get
                {
                    // EmailAddress, EmailAddress2, EmailAddress3 and EmailAddresses are four
                    // independent keys with four GUIDs. The numeric suffixes do not map to ids,
                    // which are all 100.
                    return new PropertyKey(new global::System.Guid("f8fa7fa3-d12b-4785-8a4e-691a94f7a3e7"), 100);
                }
            }

            /// <summary>
            /// System.Contact.EmailAddress2 (PKEY_Contact_EmailAddress2)<br/>
            /// </summary>
            public static PropertyKey EmailAddress2
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("38965063-edc8-4268-8491-b7723172cf29"), 100);
                }
            }

            /// <summary>
            /// System.Contact.EmailAddress3 (PKEY_Contact_EmailAddress3)<br/>
            /// </summary>
            public static PropertyKey EmailAddress3
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("644d37b4-e1b3-4bad-b099-7e7c04966aca"), 100);
                }
            }

            /// <summary>
            /// System.Contact.EmailAddresses (PKEY_Contact_EmailAddresses)<br/>
            /// </summary>
            public static PropertyKey EmailAddresses
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("84d8f337-981d-44b3-9615-c7596dba17e3"), 100);
                }
            }

            /// <summary>
            /// System.Contact.EmailName (PKEY_Contact_EmailName)<br/>
            /// </summary>
            public static PropertyKey EmailName
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("cc6f4f24-6083-4bd4-8754-674d0de87ab8"), 100);
                }
            }

            /// <summary>
            /// System.Contact.FileAsName (PKEY_Contact_FileAsName)<br/>
            /// </summary>
            public static PropertyKey FileAsName
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("f1a24aa7-9ca7-40f6-89ec-97def9ffe8db"), 100);
                }
            }

            /// <summary>
            /// System.Contact.FirstName (PKEY_Contact_FirstName)<br/>
            /// </summary>
            public static PropertyKey FirstName
            {
                get
                {
                    // FirstName (own GUID, id 100) and GivenName (shared GUID, id 70) are
                    // different keys. Writing one and reading the other touches two distinct
                    // properties.
                    return new PropertyKey(new global::System.Guid("14977844-6b49-4aad-a714-a4513bf60460"), 100);
                }
            }

            /// <summary>
            /// System.Contact.FullName (PKEY_Contact_FullName)<br/>
            /// </summary>
            public static PropertyKey FullName
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("635e9051-50a5-4ba2-b9db-4ed056c77296"), 100);
                }
            }

            /// <summary>
            /// System.Contact.Gender (PKEY_Contact_Gender)<br/>
            /// </summary>
            public static PropertyKey Gender
            {
                get
                {
                    // Gender (id 100) and GenderValue (id 101) share this GUID and differ by one
                    // in the id.
                    return new PropertyKey(new global::System.Guid("3c8cee58-d4f0-4cf9-b756-4e5d24447bcd"), 100);
                }
            }

            /// <summary>
            /// System.Contact.GenderValue (PKEY_Contact_GenderValue)<br/>
            /// </summary>
            public static PropertyKey GenderValue
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("3c8cee58-d4f0-4cf9-b756-4e5d24447bcd"), 101);
                }
            }

            /// <summary>
            /// System.Contact.GivenName (PKEY_Contact_GivenName)<br/>
            /// </summary>
            public static PropertyKey GivenName
            {
                get
                {
                    // GivenName is id 70 under the GUID that Birthday uses with 47. Both ids must
                    // stay as they are for the pair to remain distinct.
                    return new PropertyKey(new global::System.Guid("176dc63c-2688-4e89-8143-a347800f25e9"), 70);
                }
            }

            /// <summary>
            /// System.Contact.Hobbies (PKEY_Contact_Hobbies)<br/>
            /// </summary>
            public static PropertyKey Hobbies
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("5dc2253f-5e11-4adf-9cfe-910dd01e3e70"), 100);
                }
            }

            /// <summary>
            /// System.Contact.HomeAddress (PKEY_Contact_HomeAddress)<br/>
            /// </summary>
            public static PropertyKey HomeAddress
            {
                get
                {
                    // HomeAddress, like BusinessAddress, is a single key with its own GUID and id
                    // 100. It is separate from the numbered home blocks.
                    return new PropertyKey(new global::System.Guid("98f98354-617a-46b8-8560-5b1b64bf1f89"), 100);
                }
            }

            /// <summary>
            /// System.Contact.HomeAddress1Country (PKEY_Contact_HomeAddress1Country)<br/>
            /// </summary>
            public static PropertyKey HomeAddress1Country
            {
                get
                {
                    // HomeAddress1 is the first block under the shared address GUID, with base
                    // 101, so Country is 101 + 3 = 104.
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 104);
                }
            }

            /// <summary>
            /// System.Contact.HomeAddress1Locality (PKEY_Contact_HomeAddress1Locality)<br/>
            /// </summary>
            public static PropertyKey HomeAddress1Locality
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 102);
                }
            }

            /// <summary>
            /// System.Contact.HomeAddress1PostalCode (PKEY_Contact_HomeAddress1PostalCode)<br/>
            /// </summary>
            public static PropertyKey HomeAddress1PostalCode
            {
                get
                {
                    // PostalCode for the first home address is 101 + 4 = 105.
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 105);
                }
            }

            /// <summary>
            /// System.Contact.HomeAddress1Region (PKEY_Contact_HomeAddress1Region)<br/>
            /// </summary>
            public static PropertyKey HomeAddress1Region
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 103);
                }
            }

            /// <summary>
            /// System.Contact.HomeAddress1Street (PKEY_Contact_HomeAddress1Street)<br/>
            /// </summary>
            public static PropertyKey HomeAddress1Street
            {
                get
                {
                    // Street is the base, 101. The home blocks use bases 101 and 106, and the
                    // business blocks follow from 116.
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 101);
                }
            }

            /// <summary>
            /// System.Contact.HomeAddress2Country (PKEY_Contact_HomeAddress2Country)<br/>
            /// </summary>
            public static PropertyKey HomeAddress2Country
            {
                get
                {
                    // HomeAddress2 uses base 106, so Country is 106 + 3 = 109.
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 109);
                }
            }

            /// <summary>
            /// System.Contact.HomeAddress2Locality (PKEY_Contact_HomeAddress2Locality)<br/>
            /// </summary>
            public static PropertyKey HomeAddress2Locality
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 107);
                }
            }

            /// <summary>
            /// System.Contact.HomeAddress2PostalCode (PKEY_Contact_HomeAddress2PostalCode)<br/>
            /// </summary>
            public static PropertyKey HomeAddress2PostalCode
            {
                get
                {
                    // PostalCode 106 + 4 = 110 ends the second home block.
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 110);
                }
            }

            /// <summary>
            /// System.Contact.HomeAddress2Region (PKEY_Contact_HomeAddress2Region)<br/>
            /// </summary>
            public static PropertyKey HomeAddress2Region
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 108);
                }
            }

            /// <summary>
            /// System.Contact.HomeAddress2Street (PKEY_Contact_HomeAddress2Street)<br/>
            /// </summary>
            public static PropertyKey HomeAddress2Street
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 106);
                }
            }

            /// <summary>
            /// System.Contact.HomeAddress3Country (PKEY_Contact_HomeAddress3Country)<br/>
            /// </summary>
            public static PropertyKey HomeAddress3Country
            {
                get
                {
                    // HomeAddress3Country is 114, which fits a third home block based at 111 (111
                    // + 3). The business blocks begin at 116, so home and business ids do not
                    // overlap.
                    return new PropertyKey(new global::System.Guid("a7b6f596-d678-4bc1-b05f-0203d27e8aa1"), 114);
                }
            }
        }
    }
}
