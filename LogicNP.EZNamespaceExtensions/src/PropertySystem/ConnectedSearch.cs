/*
 * Exposes the shell property keys for System.ConnectedSearch as static getters, each returning a
 * new PropertyKey built from a parsed GUID literal and an integer id. Most keys cluster under the
 * single format GUID that ActivationCommand uses, with ids 2 through 23 and 27 through 32. Two
 * smaller groups of three keys each share a GUID and use ids 2, 3 and 4. Twelve keys have a GUID
 * of their own and all use id 2. Members are ordered by name, so the ids within a GUID group are
 * scattered through the class.
 */
namespace LogicNP.EZNamespaceExtensions.PropertySystem {

    public static partial class System {

        /// <summary>
        /// Static class with only getters and no fields. Its 46 keys are reached through the
        /// partial System class.
        /// </summary>
        public static class ConnectedSearch
        {
            /// <summary>
            /// System.ConnectedSearch.ActivationCommand (PKEY_ConnectedSearch_ActivationCommand)<br/>
            /// </summary>
            public static PropertyKey ActivationCommand
            {
                get
                {
                    // ActivationCommand takes id 18 in the large shared group.
                    // AddOpenInBrowserCommand below takes 29, so this group's ids do not run in
                    // source order.
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 18);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.AddOpenInBrowserCommand (PKEY_ConnectedSearch_AddOpenInBrowserCommand)<br/>
            /// </summary>
            public static PropertyKey AddOpenInBrowserCommand
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 29);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.AppInstalledState (PKEY_ConnectedSearch_AppInstalledState)<br/>
            /// </summary>
            public static PropertyKey AppInstalledState
            {
                get
                {
                    // AppInstalledState (4), AppMinVersion (3) and ContractId (2) form a three-key
                    // group under this GUID. A fourth key here would need an id outside 2 through
                    // 4 to avoid matching one of them.
                    return new PropertyKey(new global::System.Guid("d76e7ba8-dfa6-48e7-9670-d62dfb07206b"), 4);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.AppMinVersion (PKEY_ConnectedSearch_AppMinVersion)<br/>
            /// </summary>
            public static PropertyKey AppMinVersion
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("d76e7ba8-dfa6-48e7-9670-d62dfb07206b"), 3);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.ApplicationSearchScope (PKEY_ConnectedSearch_ApplicationSearchScope)<br/>
            /// </summary>
            public static PropertyKey ApplicationSearchScope
            {
                get
                {
                    // ApplicationSearchScope is id 9 of the large group, with TelemetryData at 8
                    // and ParentId at 10. An off-by-one typo in either direction therefore names
                    // one of those keys instead of failing.
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 9);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.AutoComplete (PKEY_ConnectedSearch_AutoComplete)<br/>
            /// </summary>
            public static PropertyKey AutoComplete
            {
                get
                {
                    // AutoComplete has a GUID no other key uses, paired with id 2. Because id 2
                    // recurs under many GUIDs in this class, the GUID is what makes this key
                    // distinct.
                    return new PropertyKey(new global::System.Guid("916d17ac-8a97-48af-85b7-867a88fad542"), 2);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.BypassViewAction (PKEY_ConnectedSearch_BypassViewAction)<br/>
            /// </summary>
            public static PropertyKey BypassViewAction
            {
                get
                {
                    // BypassViewAction, like AutoComplete, is a single-key GUID with id 2. Adding
                    // a key by copying this getter therefore needs a fresh GUID, not just a new
                    // property name.
                    return new PropertyKey(new global::System.Guid("dce33a78-aa18-4b3d-b1df-a6621ac8bdd2"), 2);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.ChildCount (PKEY_ConnectedSearch_ChildCount)<br/>
            /// </summary>
            public static PropertyKey ChildCount
            {
                get
                {
                    // ChildCount is id 11 in the large group, sitting between ParentId (10) and
                    // TopLevelId (12).
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 11);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.ContractId (PKEY_ConnectedSearch_ContractId)<br/>
            /// </summary>
            public static PropertyKey ContractId
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("d76e7ba8-dfa6-48e7-9670-d62dfb07206b"), 2);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.CopyText (PKEY_ConnectedSearch_CopyText)<br/>
            /// </summary>
            public static PropertyKey CopyText
            {
                get
                {
                    // CopyText (28) and AddOpenInBrowserCommand (29) belong to the upper run, 27
                    // through 32. No key in this class uses ids 24 through 26 under this GUID.
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 28);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.DeferImagePrefetch (PKEY_ConnectedSearch_DeferImagePrefetch)<br/>
            /// </summary>
            public static PropertyKey DeferImagePrefetch
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("a40294ef-d2b1-40ed-9512-dd3853b431f5"), 2);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.DisambiguationId (PKEY_ConnectedSearch_DisambiguationId)<br/>
            /// </summary>
            public static PropertyKey DisambiguationId
            {
                get
                {
                    // DisambiguationId and DisambiguationText use different GUIDs, each with id 2.
                    // They are unrelated keys rather than two ids under one GUID.
                    return new PropertyKey(new global::System.Guid("f27abe3a-7111-4dda-8cb2-29222ae23566"), 2);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.DisambiguationText (PKEY_ConnectedSearch_DisambiguationText)<br/>
            /// </summary>
            public static PropertyKey DisambiguationText
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("05e932b1-7ca2-491f-bd69-99b4cb266cbb"), 2);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.FallbackTemplate (PKEY_ConnectedSearch_FallbackTemplate)<br/>
            /// </summary>
            public static PropertyKey FallbackTemplate
            {
                get
                {
                    // FallbackTemplate is id 4 and RenderingTemplate id 3 in the large group.
                    // RequireTemplate, despite the similar name, has its own GUID.
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 4);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.HistoryDescription (PKEY_ConnectedSearch_HistoryDescription)<br/>
            /// </summary>
            public static PropertyKey HistoryDescription
            {
                get
                {
                    // The history keys take ids 21 (HistoryTitle), 22 (HistoryDescription) and 23
                    // (HistoryGlyph), the top of the lower run, while IsHistoryItem is 19. A new
                    // key placed at 24 would sit just past this run.
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 22);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.HistoryGlyph (PKEY_ConnectedSearch_HistoryGlyph)<br/>
            /// </summary>
            public static PropertyKey HistoryGlyph
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 23);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.HistoryTitle (PKEY_ConnectedSearch_HistoryTitle)<br/>
            /// </summary>
            public static PropertyKey HistoryTitle
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 21);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.ImagePrefetchStage (PKEY_ConnectedSearch_ImagePrefetchStage)<br/>
            /// </summary>
            public static PropertyKey ImagePrefetchStage
            {
                get
                {
                    // ImagePrefetchStage (31) and ImageUrl (30) are in the large group, whereas
                    // DeferImagePrefetch uses a GUID of its own. Keys with related names are not
                    // grouped by GUID here.
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 31);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.ImageUrl (PKEY_ConnectedSearch_ImageUrl)<br/>
            /// </summary>
            public static PropertyKey ImageUrl
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 30);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.ImpressionId (PKEY_ConnectedSearch_ImpressionId)<br/>
            /// </summary>
            public static PropertyKey ImpressionId
            {
                get
                {
                    // ImpressionId is id 6, between TelemetryId (5) and IsVisibilityTracked (7).
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 6);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.IsActivatable (PKEY_ConnectedSearch_IsActivatable)<br/>
            /// </summary>
            public static PropertyKey IsActivatable
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 14);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.IsAppAvailable (PKEY_ConnectedSearch_IsAppAvailable)<br/>
            /// </summary>
            public static PropertyKey IsAppAvailable
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 20);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.IsHistoryItem (PKEY_ConnectedSearch_IsHistoryItem)<br/>
            /// </summary>
            public static PropertyKey IsHistoryItem
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 19);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.IsLocalItem (PKEY_ConnectedSearch_IsLocalItem)<br/>
            /// </summary>
            public static PropertyKey IsLocalItem
            {
                get
                {
                    // IsLocalItem takes id 32, the highest id in this class.
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 32);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.IsVisibilityTracked (PKEY_ConnectedSearch_IsVisibilityTracked)<br/>
            /// </summary>
            public static PropertyKey IsVisibilityTracked
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 7);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.IsVisibleByDefault (PKEY_ConnectedSearch_IsVisibleByDefault)<br/>
            /// </summary>
            public static PropertyKey IsVisibleByDefault
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 13);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.ItemSource (PKEY_ConnectedSearch_ItemSource)<br/>
            /// </summary>
            public static PropertyKey ItemSource
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 17);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.JumpList (PKEY_ConnectedSearch_JumpList)<br/>
            /// </summary>
            public static PropertyKey JumpList
            {
                get
                {
                    // JumpList (3), QsCode (2) and VoiceCommandExamples (4) share this second
                    // three-key GUID. Their ids match the ContractId group's 2 through 4, but the
                    // GUIDs differ, so the keys never coincide.
                    return new PropertyKey(new global::System.Guid("e2d40928-632c-4280-a202-e0c2ad1ea0f4"), 3);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.LinkText (PKEY_ConnectedSearch_LinkText)<br/>
            /// </summary>
            public static PropertyKey LinkText
            {
                get
                {
                    // LinkText and LocalWeights each pair a unique GUID with id 2.
                    return new PropertyKey(new global::System.Guid("12fa14f5-c6fe-4545-bce2-1ed6cb6b8422"), 2);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.LocalWeights (PKEY_ConnectedSearch_LocalWeights)<br/>
            /// </summary>
            public static PropertyKey LocalWeights
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("79486778-4c6f-4dde-bc53-cd594311af99"), 2);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.ParentId (PKEY_ConnectedSearch_ParentId)<br/>
            /// </summary>
            public static PropertyKey ParentId
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 10);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.QsCode (PKEY_ConnectedSearch_QsCode)<br/>
            /// </summary>
            public static PropertyKey QsCode
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("e2d40928-632c-4280-a202-e0c2ad1ea0f4"), 2);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.ReferrerId (PKEY_ConnectedSearch_ReferrerId)<br/>
            /// </summary>
            public static PropertyKey ReferrerId
            {
                get
                {
                    // ReferrerId sits outside the large group even though RegionId, ParentId and
                    // TopLevelId are in it. Its own GUID makes it independent of their ids.
                    return new PropertyKey(new global::System.Guid("a8a7a412-1927-4a34-b1d4-45f67cc672fb"), 2);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.RegionId (PKEY_ConnectedSearch_RegionId)<br/>
            /// </summary>
            public static PropertyKey RegionId
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 16);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.RenderingTemplate (PKEY_ConnectedSearch_RenderingTemplate)<br/>
            /// </summary>
            public static PropertyKey RenderingTemplate
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 3);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.RequireInstall (PKEY_ConnectedSearch_RequireInstall)<br/>
            /// </summary>
            public static PropertyKey RequireInstall
            {
                get
                {
                    // RequireInstall and RequireTemplate each own a GUID, while RequiresConsent
                    // belongs to the large group. The names alone do not tell which group a key is
                    // in.
                    return new PropertyKey(new global::System.Guid("cc158e89-6581-4311-9637-a8da9002f118"), 2);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.RequireTemplate (PKEY_ConnectedSearch_RequireTemplate)<br/>
            /// </summary>
            public static PropertyKey RequireTemplate
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("73389854-0b42-4ea6-bc67-847d430899fd"), 2);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.RequiresConsent (PKEY_ConnectedSearch_RequiresConsent)<br/>
            /// </summary>
            public static PropertyKey RequiresConsent
            {
                get
                {
                    // RequiresConsent is id 27, the start of the upper run in the large group.
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 27);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.SuggestionContext (PKEY_ConnectedSearch_SuggestionContext)<br/>
            /// </summary>
            public static PropertyKey SuggestionContext
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 15);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.SuggestionDetailText (PKEY_ConnectedSearch_SuggestionDetailText)<br/>
            /// </summary>
            public static PropertyKey SuggestionDetailText
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("e9641eff-af25-4db7-947b-4128929f8ef5"), 2);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.SuppressLocalHero (PKEY_ConnectedSearch_SuppressLocalHero)<br/>
            /// </summary>
            public static PropertyKey SuppressLocalHero
            {
                get
                {
                    // SuppressLocalHero is the last, in source order, of the twelve keys that each
                    // have a GUID of their own.
                    return new PropertyKey(new global::System.Guid("b769d0fe-bc33-421a-8ce6-45add82ec756"), 2);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.TelemetryData (PKEY_ConnectedSearch_TelemetryData)<br/>
            /// </summary>
            public static PropertyKey TelemetryData
            {
                get
                {
                    // TelemetryData (8) and TelemetryId (5) are both in the large group but not
                    // adjacent; ImpressionId and IsVisibilityTracked fall between them.
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 8);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.TelemetryId (PKEY_ConnectedSearch_TelemetryId)<br/>
            /// </summary>
            public static PropertyKey TelemetryId
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 5);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.TopLevelId (PKEY_ConnectedSearch_TopLevelId)<br/>
            /// </summary>
            public static PropertyKey TopLevelId
            {
                get
                {
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 12);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.Type (PKEY_ConnectedSearch_Type)<br/>
            /// </summary>
            public static PropertyKey Type
            {
                get
                {
                    // Type takes id 2, the lowest id in the large group. Id 2 under this GUID is
                    // therefore taken, even though many other GUIDs here also use 2.
                    return new PropertyKey(new global::System.Guid("e1ad4953-a752-443c-93bf-80c7525566c2"), 2);
                }
            }

            /// <summary>
            /// System.ConnectedSearch.VoiceCommandExamples (PKEY_ConnectedSearch_VoiceCommandExamples)<br/>
            /// </summary>
            public static PropertyKey VoiceCommandExamples
            {
                get
                {
                    // VoiceCommandExamples closes the second three-key group with id 4.
                    return new PropertyKey(new global::System.Guid("e2d40928-632c-4280-a202-e0c2ad1ea0f4"), 4);
                }
            }
        }
    }
}
