using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions.PropertySystem
{
    public static partial class System
    {
        /// <summary>
        /// Provides access to all of the known properties in the System.GPS Namespace.
        /// </summary>
        public static class GPS
        {
            /// <summary>
            /// Gets the canonical name of the Altitude property.
            /// Indicates the altitude based on the reference in GPSAltitudeRef.
            /// </summary>
            public static PropertyKey Altitude
            {
                // Every GPS key has its own format id and uses property id 100. Altitude is the
                // combined value, and its two parts are held under the separate AltitudeNumerator
                // and AltitudeDenominator keys. Whether it lies above or below sea level is read
                // from AltitudeRef.
                get { return new PropertyKey(new Guid( 0x827edb4f, 0x5b73, 0x44a7, 0x89, 0x1d, 0xfd, 0xff, 0xab, 0xea, 0x35, 0xca ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the AltitudeDenominator property.
            /// (See AltitudePropertyKey) The denominator for the rational number, indicating the altitude above or below sea level in meters.
            /// </summary>
            public static PropertyKey AltitudeDenominator
            {
                // Altitude in meters is AltitudeNumerator divided by this value; for example,
                // 12345 over 100 gives 123.45 m. A denominator of 0 gives no meaningful altitude.
                get { return new PropertyKey(new Guid( 0x78342dcb, 0xe358, 0x4145, 0xae, 0x9a, 0x6b, 0xfe, 0x4e, 0x0f, 0x9f, 0x51 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the AltitudeNumerator property.
            /// (See AltitudePropertyKey) The numerator for the rational number, indicating the altitude above or below sea level in meters.
            /// </summary>
            public static PropertyKey AltitudeNumerator
            {
                // The numerator alone is a distance in meters only when the denominator is 1.
                get { return new PropertyKey(new Guid( 0x2dad1eb7, 0x816d, 0x40d3, 0x9e, 0xc3, 0xc9, 0x77, 0x3b, 0xe2, 0xaa, 0xde ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the AltitudeRef property.
            /// Indicates the reference for the altitude stored in GPSAltitude.
            /// </summary>
            public static PropertyKey AltitudeRef
            {
                get { return new PropertyKey(new Guid( 0x46ac629d, 0x75ea, 0x4515, 0x86, 0x7f, 0x6d, 0xc4, 0x32, 0x1c, 0x58, 0x44 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the AreaInformation property.
            /// A character string recording the name of the GPS area.
            /// </summary>
            public static PropertyKey AreaInformation
            {
                get { return new PropertyKey(new Guid( 0x972e333e, 0xac7e, 0x49f1, 0x8a, 0xdf, 0xa7, 0x0d, 0x07, 0xa9, 0xbc, 0xab ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DOP property.
            /// The GPS DOP (data degree of precision).
            /// </summary>
            public static PropertyKey DOP
            {
                // DOP is the quotient of DOPNumerator and DOPDenominator; for example, 25 over 10
                // gives 2.5.
                get { return new PropertyKey(new Guid( 0x0cf8fb02, 0x1837, 0x42f1, 0xa6, 0x97, 0xa7, 0x01, 0x7a, 0xa2, 0x89, 0xb9 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DOPDenominator property.
            /// The denominator for the rational number GPSDOPProperty.
            /// </summary>
            public static PropertyKey DOPDenominator
            {
                get { return new PropertyKey(new Guid( 0xa0be94c5, 0x50ba, 0x487b, 0xbd, 0x35, 0x06, 0x54, 0xbe, 0x88, 0x81, 0xed ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DOPNumerator property.
            /// The numerator for the rational number GPSDOPProperty.
            /// </summary>
            public static PropertyKey DOPNumerator
            {
                get { return new PropertyKey(new Guid( 0x47166b16, 0x364f, 0x4aa0, 0x9f, 0x31, 0xe2, 0xab, 0x3d, 0xf4, 0x49, 0xc3 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Date property.
            /// A character string recording date and time information relative to UTC (Coordinated Universal Time). The format is "YYYY/MM/DD hh:mm:ss".
            /// </summary>
            public static PropertyKey Date
            {
                // Stored as text in the fixed "YYYY/MM/DD hh:mm:ss" form and relative to UTC.
                // Local times must be converted before writing, and the value must be parsed with
                // that exact pattern when read.
                get { return new PropertyKey(new Guid( 0x3602c812, 0x0f3b, 0x45f0, 0x85, 0xad, 0x60, 0x34, 0x68, 0xd6, 0x94, 0x23 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DestBearing property.
            /// Indicates the bearing to the destination point: 0 to less than 360.
            /// </summary>
            public static PropertyKey DestBearing
            {
                // The range is 0 up to, but not including, 360, so a full turn is stored as 0,
                // never 360. The reference for the angle comes from DestBearingRef.
                get { return new PropertyKey(new Guid( 0xc66d4b3c, 0xe888, 0x47cc, 0xb9, 0x9f, 0x9d, 0xca, 0x3e, 0xe3, 0x4d, 0xea ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DestBearingDenominator property.
            /// The denominator for the rational number from GPSDestBearing.
            /// </summary>
            public static PropertyKey DestBearingDenominator
            {
                // DestBearing is DestBearingNumerator divided by this value; for example, 9050
                // over 100 gives 90.5 degrees.
                get { return new PropertyKey(new Guid( 0x7abcf4f8, 0x7c3f, 0x4988, 0xac, 0x91, 0x8d, 0x2c, 0x2e, 0x97, 0xec, 0xa5 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DestBearingNumerator property.
            /// The numerator for the rational number from GPSDestBearing.
            /// </summary>
            public static PropertyKey DestBearingNumerator
            {
                get { return new PropertyKey(new Guid( 0xba3b1da9, 0x86ee, 0x4b5d, 0xa2, 0xa4, 0xa2, 0x71, 0xa4, 0x29, 0xf0, 0xcf ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DestBearingRef property.
            /// Indicates the reference used for giving the bearing to the destination point.
            /// </summary>
            public static PropertyKey DestBearingRef
            {
                get { return new PropertyKey(new Guid( 0x9ab84393, 0x2a0f, 0x4b75, 0xbb, 0x22, 0x72, 0x79, 0x78, 0x69, 0x77, 0xcb ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DestDistance property.
            /// Indicates the distance to the destination point.
            /// </summary>
            public static PropertyKey DestDistance
            {
                // DestDistance takes its unit from DestDistanceRef, so the number alone carries no
                // unit.
                get { return new PropertyKey(new Guid( 0xa93eae04, 0x6804, 0x4f24, 0xac, 0x81, 0x09, 0xb2, 0x66, 0x45, 0x21, 0x18 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DestDistanceDenominator property.
            /// The denominator for the rational number GPSDestDistance.
            /// </summary>
            public static PropertyKey DestDistanceDenominator
            {
                // DestDistance is DestDistanceNumerator divided by this value, in the unit given
                // by DestDistanceRef.
                get { return new PropertyKey(new Guid( 0x9bc2c99b, 0xac71, 0x4127, 0x9d, 0x1c, 0x25, 0x96, 0xd0, 0xd7, 0xdc, 0xb7 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DestDistanceNumerator property.
            /// The numerator for the rational number GPSDestDistance.
            /// </summary>
            public static PropertyKey DestDistanceNumerator
            {
                get { return new PropertyKey(new Guid( 0x2bda47da, 0x08c6, 0x4fe1, 0x80, 0xbc, 0xa7, 0x2f, 0xc5, 0x17, 0xc5, 0xd0 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DestDistanceRef property.
            /// Indicates the unit used to express the distance to the destination point.
            /// </summary>
            public static PropertyKey DestDistanceRef
            {
                get { return new PropertyKey(new Guid( 0xed4df2d3, 0x8695, 0x450b, 0x85, 0x6f, 0xf5, 0xc1, 0xc5, 0x3a, 0xcb, 0x66 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DestLatitude property.
            /// This is a legacy parameter, added for compatibility with automated mapping. Like GPSLatitude, this parameter stores the destination point latitude, but in decimal form as a three element vector of rational values representing degrees, minutes, and seconds.
            /// </summary>
            public static PropertyKey DestLatitude
            {
                // DestLatitude is a three-element vector of rationals for degrees, minutes and
                // seconds. Decimal degrees are d + m/60 + s/3600, so 47, 36 and 30 give about
                // 47.6083.
                get { return new PropertyKey(new Guid( 0x9d1d7cc5, 0x5c39, 0x451c, 0x86, 0xb3, 0x92, 0x8e, 0x2d, 0x18, 0xcc, 0x47 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DestLatitudeDenominator property.
            /// The denominator for the rational number GPSDestLatitude.
            /// </summary>
            public static PropertyKey DestLatitudeDenominator
            {
                get { return new PropertyKey(new Guid( 0x3a372292, 0x7fca, 0x49a7, 0x99, 0xd5, 0xe4, 0x7b, 0xb2, 0xd4, 0xe7, 0xab ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DestLatitudeNumerator property.
            /// The numerator for the rational number GPSDestLatitude.
            /// </summary>
            public static PropertyKey DestLatitudeNumerator
            {
                get { return new PropertyKey(new Guid( 0xecf4b6f6, 0xd5a6, 0x433c, 0xbb, 0x92, 0x40, 0x76, 0x65, 0x0f, 0xc8, 0x90 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DestLatitudeRef property.
            /// Indicates whether the latitude of the destination point is north or south latitude.
            /// </summary>
            public static PropertyKey DestLatitudeRef
            {
                // North or south is not part of DestLatitude itself. Only this reference gives the
                // hemisphere.
                get { return new PropertyKey(new Guid( 0xcea820b9, 0xce61, 0x4885, 0xa1, 0x28, 0x00, 0x5d, 0x90, 0x87, 0xc1, 0x92 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DestLongitude property.
            /// This is a legacy parameter, added for compatibility with automated mapping. Like GPSLongitude, this parameter stores the destination point longitude, but in decimal form as a three element vector of rational values representing degrees, minutes, and seconds.
            /// </summary>
            public static PropertyKey DestLongitude
            {
                // This key uses the same degrees, minutes and seconds form as DestLatitude; for
                // example, 122, 19 and 48 give 122 + 0.3167 + 0.0133, about 122.33 degrees.
                get { return new PropertyKey(new Guid( 0x47a96261, 0xcb4c, 0x4807, 0x8a, 0xd3, 0x40, 0xb9, 0xd9, 0xdb, 0xc6, 0xbc ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DestLongitudeDenominator property.
            /// The denominator for the rational number GPSDestLongitude.
            /// </summary>
            public static PropertyKey DestLongitudeDenominator
            {
                get { return new PropertyKey(new Guid( 0x425d69e5, 0x48ad, 0x4900, 0x8d, 0x80, 0x6e, 0xb6, 0xb8, 0xd0, 0xac, 0x86 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DestLongitudeNumerator property.
            /// The numerator for the rational number GPSDestLongitude.
            /// </summary>
            public static PropertyKey DestLongitudeNumerator
            {
                get { return new PropertyKey(new Guid( 0xa3250282, 0xfb6d, 0x48d5, 0x9a, 0x89, 0xdb, 0xca, 0xce, 0x75, 0xcc, 0xcf ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DestLongitudeRef property.
            /// Indicates whether the longitude of the destination point is east or west longitude.
            /// </summary>
            public static PropertyKey DestLongitudeRef
            {
                // East or west for DestLongitude comes only from this reference.
                get { return new PropertyKey(new Guid( 0x182c1ea6, 0x7c1c, 0x4083, 0xab, 0x4b, 0xac, 0x6c, 0x9f, 0x4e, 0xd1, 0x28 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Differential property.
            /// Indicates whether differential correction is applied to the GPS receiver.
            /// </summary>
            public static PropertyKey Differential
            {
                get { return new PropertyKey(new Guid( 0xaaf4ee25, 0xbd3b, 0x4dd7, 0xbf, 0xc4, 0x47, 0xf7, 0x7b, 0xb0, 0x0f, 0x6d ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the ImgDirection property.
            /// Indicates the direction of the image when it was captured: 0 to less than 360.
            /// </summary>
            public static PropertyKey ImgDirection
            {
                // ImgDirection has the same range of 0 to under 360 as DestBearing, and its
                // reference comes from ImgDirectionRef.
                get { return new PropertyKey(new Guid( 0x16473c91, 0xd017, 0x4ed9, 0xba, 0x4d, 0xb6, 0xba, 0xa5, 0x5d, 0xbc, 0xf8 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the ImgDirectionDenominator property.
            /// The denominator for the rational number GPSImgDirection.
            /// </summary>
            public static PropertyKey ImgDirectionDenominator
            {
                // ImgDirection is ImgDirectionNumerator divided by this value; for example, 2700
                // over 10 gives 270 degrees.
                get { return new PropertyKey(new Guid( 0x10b24595, 0x41a2, 0x4e20, 0x93, 0xc2, 0x57, 0x61, 0xc1, 0x39, 0x5f, 0x32 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the ImgDirectionNumerator property.
            /// The numerator for the rational number GPSImgDirection.
            /// </summary>
            public static PropertyKey ImgDirectionNumerator
            {
                get { return new PropertyKey(new Guid( 0xdc5877c7, 0x225f, 0x45f7, 0xba, 0xc7, 0xe8, 0x13, 0x34, 0xb6, 0x13, 0x0a ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the ImgDirectionRef property.
            /// Indicates the reference for giving the direction of the image when it is captured.
            /// </summary>
            public static PropertyKey ImgDirectionRef
            {
                get { return new PropertyKey(new Guid( 0xa4aaa5b7, 0x1ad0, 0x445f, 0x81, 0x1a, 0x0f, 0x8f, 0x6e, 0x67, 0xf6, 0xb5 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Latitude property.
            /// Indicates the latitude in degrees, minutes and seconds.
            /// </summary>
            public static PropertyKey Latitude
            {
                // Latitude holds degrees, minutes and seconds without the hemisphere, which
                // LatitudeRef supplies.
                get { return new PropertyKey(new Guid( 0x8727cfff, 0x4868, 0x4ec6, 0xad, 0x5b, 0x81, 0xb9, 0x85, 0x21, 0xd1, 0xab ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the LatitudeDecimal property.
            /// A derived value which represents the value of GPSLatitude and GPSLatitudeRef as a single double value.
            /// </summary>
            public static PropertyKey LatitudeDecimal
            {
                // LatitudeDecimal folds Latitude and LatitudeRef into one double; for example, 47,
                // 36 and 30 give 47.6083 before the hemisphere is applied.
                get { return new PropertyKey(new Guid( 0x0f55cde2, 0x4f49, 0x450d, 0x92, 0xc1, 0xdc, 0xd1, 0x63, 0x01, 0xb1, 0xb7 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the LatitudeDenominator property.
            /// The denominator for the rational number GPSLatitude.
            /// </summary>
            public static PropertyKey LatitudeDenominator
            {
                get { return new PropertyKey(new Guid( 0x16e634ee, 0x2bff, 0x497b, 0xbd, 0x8a, 0x43, 0x41, 0xad, 0x39, 0xee, 0xb9 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the LatitudeNumerator property.
            /// The numerator for the rational number GPSLatitude.
            /// </summary>
            public static PropertyKey LatitudeNumerator
            {
                get { return new PropertyKey(new Guid( 0x7ddaaad1, 0xccc8, 0x41ae, 0xb7, 0x50, 0xb2, 0xcb, 0x80, 0x31, 0xae, 0xa2 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the LatitudeRef property.
            /// Indicates whether the latitude is north or south latitude.
            /// </summary>
            public static PropertyKey LatitudeRef
            {
                get { return new PropertyKey(new Guid( 0x029c0252, 0x5b86, 0x46c7, 0xac, 0xa0, 0x27, 0x69, 0xff, 0xc8, 0xe3, 0xd4 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Longitude property.
            /// Indicates the longitude in degrees, minutes and seconds.
            /// </summary>
            public static PropertyKey Longitude
            {
                // Longitude holds degrees, minutes and seconds without east or west, which
                // LongitudeRef supplies.
                get { return new PropertyKey(new Guid( 0xc4c4dbb2, 0xb593, 0x466b, 0xbb, 0xda, 0xd0, 0x3d, 0x27, 0xd5, 0xe4, 0x3a ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the LongitudeDecimal property.
            /// A derived value which represents the value of GPSLongitude and GPSLongitudeRef as a single double value.
            /// </summary>
            public static PropertyKey LongitudeDecimal
            {
                // This single double already combines Longitude and LongitudeRef, so a reader of
                // this key needs no separate lookup of the ref.
                get { return new PropertyKey(new Guid( 0x4679c1b5, 0x844d, 0x4590, 0xba, 0xf5, 0xf3, 0x22, 0x23, 0x1f, 0x1b, 0x81 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the LongitudeDenominator property.
            /// The denominator for the rational number GPSLongitude.
            /// </summary>
            public static PropertyKey LongitudeDenominator
            {
                get { return new PropertyKey(new Guid( 0xbe6e176c, 0x4534, 0x4d2c, 0xac, 0xe5, 0x31, 0xde, 0xda, 0xc1, 0x60, 0x6b ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the LongitudeNumerator property.
            /// The numerator for the rational number GPSLongitude.
            /// </summary>
            public static PropertyKey LongitudeNumerator
            {
                get { return new PropertyKey(new Guid( 0x02b0f689, 0xa914, 0x4e45, 0x82, 0x1d, 0x1d, 0xda, 0x45, 0x2e, 0xd2, 0xc4 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the LongitudeRef property.
            /// Indicates whether the longitude is east or west longitude.
            /// </summary>
            public static PropertyKey LongitudeRef
            {
                get { return new PropertyKey(new Guid( 0x33dcf22b, 0x28d5, 0x464c, 0x80, 0x35, 0x1e, 0xe9, 0xef, 0xd2, 0x52, 0x78 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the MapDatum property.
            /// Indicates the geodetic survey data used by the GPS receiver.
            /// </summary>
            public static PropertyKey MapDatum
            {
                get { return new PropertyKey(new Guid( 0x2ca2dae6, 0xeddc, 0x407d, 0xbe, 0xf1, 0x77, 0x39, 0x42, 0xab, 0xfa, 0x95 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the MeasureMode property.
            /// Indicates the GPS measurement mode at the time the image was captured.
            /// </summary>
            public static PropertyKey MeasureMode
            {
                get { return new PropertyKey(new Guid( 0xa015ed5d, 0xaaea, 0x4d58, 0x8a, 0x86, 0x3c, 0x58, 0x69, 0x20, 0xea, 0x0b ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the ProcessingMethod property.
            /// A character string recording the name of the method used for location finding. This string is Unicode code. The first 8 bytes are ID code for its character code, the following 1 byte is null. The remaining bytes are GPSProcessingMethod. After the first 8 bytes, the encoding is specified for all characters.
            /// </summary>
            public static PropertyKey ProcessingMethod
            {
                // The first 8 bytes name the character code and are followed by a null byte.
                // Readers must skip that prefix before decoding the method name.
                get { return new PropertyKey(new Guid( 0x59d49e61, 0x840f, 0x4aa9, 0xa9, 0x39, 0xe2, 0x09, 0x9b, 0x7f, 0x63, 0x99 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Satellites property.
            /// Indicates the GPS satellites used for measurements.
            /// </summary>
            public static PropertyKey Satellites
            {
                get { return new PropertyKey(new Guid( 0x467ee575, 0x1f25, 0x4557, 0xad, 0x4e, 0xb8, 0xb5, 0x8b, 0x0d, 0x9c, 0x15 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Speed property.
            /// Indicates the speed of the GPS receiver's movement.
            /// </summary>
            public static PropertyKey Speed
            {
                // Speed has no unit of its own, because SpeedRef supplies it. Speeds read without
                // their SpeedRef cannot be compared across files.
                get { return new PropertyKey(new Guid( 0xda5d0862, 0x6e76, 0x4e1b, 0xba, 0xbd, 0x70, 0x02, 0x1b, 0xd2, 0x54, 0x94 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the SpeedDenominator property.
            /// The denominator for the rational number GPSSpeed.
            /// </summary>
            public static PropertyKey SpeedDenominator
            {
                // Speed is SpeedNumerator divided by this value; for example, 605 over 10 gives
                // 60.5 in the unit set by SpeedRef.
                get { return new PropertyKey(new Guid( 0x7d122d5a, 0xae5e, 0x4335, 0x88, 0x41, 0xd7, 0x1e, 0x7c, 0xe7, 0x2f, 0x53 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the SpeedNumerator property.
            /// The numerator for the rational number GPSSpeed.
            /// </summary>
            public static PropertyKey SpeedNumerator
            {
                get { return new PropertyKey(new Guid( 0xacc9ce3d, 0xc213, 0x4942, 0x8b, 0x48, 0x6d, 0x08, 0x20, 0xf2, 0x1c, 0x6d ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the SpeedRef property.
            /// Indicates the unit used to express the GPS receiver speed of movement.
            /// </summary>
            public static PropertyKey SpeedRef
            {
                get { return new PropertyKey(new Guid( 0xecf7f4c9, 0x544f, 0x4d6d, 0x9d, 0x98, 0x8a, 0xd7, 0x9a, 0xda, 0xf4, 0x53 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Status property.
            /// Indicates the status of the GPS receiver when the image is recorded.
            /// </summary>
            public static PropertyKey Status
            {
                get { return new PropertyKey(new Guid( 0x125491f4, 0x818f, 0x46b2, 0x91, 0xb5, 0xd5, 0x37, 0x75, 0x36, 0x17, 0xb2 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Track property.
            /// Indicates the direction of the GPS receiver movement.
            /// </summary>
            public static PropertyKey Track
            {
                // Track is the direction in which the receiver moved. It is a separate value from
                // ImgDirection, which records the image's direction at capture.
                get { return new PropertyKey(new Guid( 0x76c09943, 0x7c33, 0x49e3, 0x9e, 0x7e, 0xcd, 0xba, 0x87, 0x2c, 0xfa, 0xda ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the TrackDenominator property.
            /// The denominator for the rational number GPSTrack.
            /// </summary>
            public static PropertyKey TrackDenominator
            {
                // Track is TrackNumerator divided by this value, with TrackRef giving the
                // reference for the angle.
                get { return new PropertyKey(new Guid( 0xc8d1920c, 0x01f6, 0x40c0, 0xac, 0x86, 0x2f, 0x3a, 0x4a, 0xd0, 0x07, 0x70 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the TrackNumerator property.
            /// The numerator for the rational number GPSTrack.
            /// </summary>
            public static PropertyKey TrackNumerator
            {
                get { return new PropertyKey(new Guid( 0x702926f4, 0x44a6, 0x43e1, 0xae, 0x71, 0x45, 0x62, 0x71, 0x16, 0x89, 0x3b ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the TrackRef property.
            /// Indicates the reference for giving the direction of GPS receiver movement.
            /// </summary>
            public static PropertyKey TrackRef
            {
                get { return new PropertyKey(new Guid( 0x35dbe6fe, 0x44c3, 0x4400, 0xaa, 0xae, 0xd2, 0xc7, 0x99, 0xc4, 0x07, 0xe8 ), 100 ); }
            }
            /// <summary>
            /// Gets the canonical name of the VersionID property.
            /// Indicates the version of GPSInfoIFD. The version is given as 2.0.0.0. This tag is mandatory when GPS-related tags are present.
            /// </summary>
            public static PropertyKey VersionID
            {
                // This tag is mandatory whenever GPS tags are present, so a writer that sets any
                // GPS key should also set VersionID.
                get { return new PropertyKey(new Guid( 0x22704da4, 0xc6b2, 0x4a99, 0x8e, 0x56, 0xf1, 0x6d, 0xf8, 0xc9, 0x25, 0x99 ), 100 ); }
            }
        }
    }
}
