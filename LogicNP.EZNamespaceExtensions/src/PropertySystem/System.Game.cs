using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions.PropertySystem
{
    public static partial class System
    {
        /// <summary>
        /// Provides access to all of the known properties in the System.Game Namespace.
        /// </summary>
        public static class Game
        {
            /// <summary>
            /// Gets the canonical name of the Description property.
            /// Description text for the item.
            /// </summary>
            public static PropertyKey Description
            {
                // Most Game keys share this format id and differ only by property id, which runs
                // from 18 to 58. Type, IntUpdateStatus and UpdateStatus use format ids of their
                // own.
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 18 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Developer property.
            /// Primary developer of the item, or web site URL if provided.
            /// </summary>
            public static PropertyKey Developer
            {
                // Developer may hold a web site address instead of a name. DeveloperNoLink (57)
                // holds the developer without link information, which suits plain display.
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 22 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DeveloperNoLink property.
            /// Primary developer of the item, without link information.
            /// </summary>
            public static PropertyKey DeveloperNoLink
            {
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 57 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Genre property.
            /// Game genre or genres.
            /// </summary>
            public static PropertyKey Genre
            {
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 24 ); }
            }
            /// <summary>
            /// Gets the canonical name of the HomepageTask property.
            /// Home page or main link task for the game entry.
            /// </summary>
            public static PropertyKey HomepageTask
            {
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 42 ); }
            }
            /// <summary>
            /// Gets the canonical name of the IntUpdateStatus property.
            /// Status of an update request for the item.
            /// </summary>
            public static PropertyKey IntUpdateStatus
            {
                // IntUpdateStatus uses its own format id with id 60. UpdateStatus uses another
                // format id with id 99, so the two keys are not interchangeable.
                get { return new PropertyKey(new Guid( 0xbb44403b, 0x1399, 0x4650, 0x95, 0xeb, 0x03, 0xc5, 0x3a, 0x57, 0xc2, 0xcf ), 60 ); }
            }
            /// <summary>
            /// Gets the canonical name of the LastPlayed property.
            /// Date the game was last played.
            /// </summary>
            public static PropertyKey LastPlayed
            {
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 36 ); }
            }
            /// <summary>
            /// Gets the canonical name of the NonOptionalRatingDescriptors property.
            /// Non-optional Rating Descriptors. Whether or not this game contains bad language, contains violence, contains drug references, contains horror theme, contains sexual material, contains gambling theme.
            /// </summary>
            public static PropertyKey NonOptionalRatingDescriptors
            {
                // NonOptionalRatingDescriptors (38) and OptionalRatingDescriptors (37) cover the
                // two kinds of descriptor. RatingDescriptors (31) holds the specific ones that
                // apply to this game.
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 38 ); }
            }
            /// <summary>
            /// Gets the canonical name of the OptionalRatingDescriptors property.
            /// Optional Rating Descriptors. Which optional rating descriptors are associated with this game.
            /// </summary>
            public static PropertyKey OptionalRatingDescriptors
            {
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 37 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Publisher property.
            /// Game publisher or publisher web site.
            /// </summary>
            public static PropertyKey Publisher
            {
                // Publisher may be a web site rather than a name. PublisherNoLink (58) is the
                // link-free form.
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 21 ); }
            }
            /// <summary>
            /// Gets the canonical name of the PublisherNoLink property.
            /// Game publisher, without link information.
            /// </summary>
            public static PropertyKey PublisherNoLink
            {
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 58 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Rating property.
            /// Game content rating name. For example an esrb or pegi value.
            /// </summary>
            public static PropertyKey Rating
            {
                // Rating (28), RatingLong (29) and RatingDescription (30) are three different
                // forms of the rating with adjacent ids. Mixing up the numbers returns a different
                // form without any error.
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 28 ); }
            }
            /// <summary>
            /// Gets the canonical name of the RatingDescription property.
            /// The default or short string for the rating name. For example, ESRB or PEGI.
            /// </summary>
            public static PropertyKey RatingDescription
            {
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 30 ); }
            }
            /// <summary>
            /// Gets the canonical name of the RatingDescriptors property.
            /// Specific rating descriptors. Which specific optional or non-optional descriptors apply to this game.
            /// </summary>
            public static PropertyKey RatingDescriptors
            {
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 31 ); }
            }
            /// <summary>
            /// Gets the canonical name of the RatingLong property.
            /// The rating age or rating symbol. For example, '18' or '16+'.
            /// </summary>
            public static PropertyKey RatingLong
            {
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 29 ); }
            }
            /// <summary>
            /// Gets the canonical name of the RatingProviderName property.
            /// The name of the rating provider. For example ESRB or PEGI.
            /// </summary>
            public static PropertyKey RatingProviderName
            {
                // RatingProviderName gives the provider's name, RatingResourcePath (32) the path
                // to it, and RatingUrl (35) the address to navigate to.
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 39 ); }
            }
            /// <summary>
            /// Gets the canonical name of the RatingResourceId property.
            /// The unique rating resource identifier for the given rating.
            /// </summary>
            public static PropertyKey RatingResourceId
            {
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 34 ); }
            }
            /// <summary>
            /// Gets the canonical name of the RatingResourcePath property.
            /// The path to the the rating provider's name. For example PEGI or ESRB.
            /// </summary>
            public static PropertyKey RatingResourcePath
            {
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 32 ); }
            }
            /// <summary>
            /// Gets the canonical name of the RatingResourceType property.
            /// The type of rating within the rating provider's rating resource and the rating system. For example .esrb resource and E.
            /// </summary>
            public static PropertyKey RatingResourceType
            {
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 33 ); }
            }
            /// <summary>
            /// Gets the canonical name of the RatingUrl property.
            /// The rating provider's url. Used when a URL is required when navigating to the rating provider.
            /// </summary>
            public static PropertyKey RatingUrl
            {
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 35 ); }
            }
            /// <summary>
            /// Gets the canonical name of the ReleaseDate property.
            /// Game release date, or year of release.
            /// </summary>
            public static PropertyKey ReleaseDate
            {
                // ReleaseDate may hold only a year, so callers should not count on a full date.
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 19 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Restricted property.
            /// Specifies whether the game is restricted.
            /// </summary>
            public static PropertyKey Restricted
            {
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 52 ); }
            }
            /// <summary>
            /// Gets the canonical name of the RichApplicationName property.
            /// Rich application name, derived from application manifest.
            /// </summary>
            public static PropertyKey RichApplicationName
            {
                // RichApplicationName, RichComment and RichSaveName are derived from the
                // application manifest. RichLevel (55) is described only as an embedded level
                // identifier.
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 53 ); }
            }
            /// <summary>
            /// Gets the canonical name of the RichComment property.
            /// Rich save comment, derived from application manifest.
            /// </summary>
            public static PropertyKey RichComment
            {
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 56 ); }
            }
            /// <summary>
            /// Gets the canonical name of the RichLevel property.
            /// Rich embedded level identifier.
            /// </summary>
            public static PropertyKey RichLevel
            {
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 55 ); }
            }
            /// <summary>
            /// Gets the canonical name of the RichSaveName property.
            /// Rich save name, derived from application manifest.
            /// </summary>
            public static PropertyKey RichSaveName
            {
                get { return new PropertyKey(new Guid( 0x26b8d54f, 0x371f, 0x4aeb, 0x8a, 0x84, 0x92, 0x24, 0xae, 0xa4, 0xd4, 0x0a ), 54 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Type property.
            /// Application type, as set in the app manifest.
            /// </summary>
            public static PropertyKey Type
            {
                // Game.Type uses its own format id with id 80. It has nothing to do with
                // Fonts.Type or Extensions.Type, which share the name.
                get { return new PropertyKey(new Guid( 0x6ccd0131, 0xc397, 0x4744, 0xb2, 0xd8, 0xd2, 0xc1, 0x3f, 0x45, 0x70, 0x26 ), 80 ); }
            }
            /// <summary>
            /// Gets the canonical name of the UpdateStatus property.
            /// Game update status or availability.
            /// </summary>
            public static PropertyKey UpdateStatus
            {
                get { return new PropertyKey(new Guid( 0xc9b88dba, 0x04db, 0x4887, 0xa2, 0x00, 0xcf, 0x0d, 0x3a, 0xfe, 0x11, 0x46 ), 99 ); }
            }
            /// <summary>
            /// Gets the canonical name of the WinSPRMinimum property.
            /// Minimum specification requirements for the item.
            /// </summary>
            public static PropertyKey WinSPRMinimum
            {
                // WinSPRMinimum and WinSPRRecommended each have their own format id with id 100.
                // They are two separate values, not a range held in one key.
                get { return new PropertyKey(new Guid( 0xe6c3d9ad, 0x7b32, 0x4efe, 0xa1, 0x67, 0x0a, 0x86, 0x8f, 0xfd, 0xf3, 0xaf ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the WinSPRRecommended property.
            /// Recommended specification requirements for the item.
            /// </summary>
            public static PropertyKey WinSPRRecommended
            {
                get { return new PropertyKey(new Guid( 0xb771b352, 0x8692, 0x42e6, 0xac, 0x33, 0xcc, 0x7b, 0x06, 0x2a, 0xd9, 0x50 ), 100 ); }
            }
        }
    }
}
