using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions.PropertySystem
{
    public static partial class System
    {
        /// <summary>
        /// Provides access to all of the known properties in the System.Generic Namespace.
        /// </summary>
        public static class Generic
        {
            /// <summary>
            /// Gets the canonical name of the Boolean property.
            /// Generic Boolean Property.
            /// </summary>
            public static PropertyKey Boolean
            {
                // All generic keys share one format id, and the property id selects the value
                // type: 12 string, 13 integer, 14 date and time, 15 Boolean, 16 floating point. A
                // value stored under one of these ids should be of that id's type.
                get { return new PropertyKey(new Guid( 0x1e3ee840, 0xbc2b, 0x476c, 0x82, 0x37, 0x2a, 0xcd, 0x1a, 0x83, 0x9b, 0x22 ), 15 ); }
            }
            /// <summary>
            /// Gets the canonical name of the DateTime property.
            /// Generic DateTime Property.
            /// </summary>
            public static PropertyKey DateTime
            {
                // Members are listed by name, so the ids here appear out of numeric order.
                get { return new PropertyKey(new Guid( 0x1e3ee840, 0xbc2b, 0x476c, 0x82, 0x37, 0x2a, 0xcd, 0x1a, 0x83, 0x9b, 0x22 ), 14 ); }
            }
            /// <summary>
            /// Gets the canonical name of the FloatingPoint property.
            /// Generic Floating-point Property.
            /// </summary>
            public static PropertyKey FloatingPoint
            {
                get { return new PropertyKey(new Guid( 0x1e3ee840, 0xbc2b, 0x476c, 0x82, 0x37, 0x2a, 0xcd, 0x1a, 0x83, 0x9b, 0x22 ), 16 ); }
            }
            /// <summary>
            /// Gets the canonical name of the Integer property.
            /// Generic Integer Property.
            /// </summary>
            public static PropertyKey Integer
            {
                get { return new PropertyKey(new Guid( 0x1e3ee840, 0xbc2b, 0x476c, 0x82, 0x37, 0x2a, 0xcd, 0x1a, 0x83, 0x9b, 0x22 ), 13 ); }
            }
            /// <summary>
            /// Gets the canonical name of the String property.
            /// Generic String Property.
            /// </summary>
            public static PropertyKey String
            {
                get { return new PropertyKey(new Guid( 0x1e3ee840, 0xbc2b, 0x476c, 0x82, 0x37, 0x2a, 0xcd, 0x1a, 0x83, 0x9b, 0x22 ), 12 ); }
            }
        }
    }
}
