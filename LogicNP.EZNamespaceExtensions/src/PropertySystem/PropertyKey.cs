/*
 * Identifies a Windows property by a format GUID plus a numeric id, with value equality over both
 * parts and a text form used in traces.
 */
using System;

namespace LogicNP.EZNamespaceExtensions.PropertySystem
{
    public struct PropertyKey : IEquatable<PropertyKey>
    {
        public Guid FormatId { get; private set; }
        public Int32 Id { get; private set; }

        public PropertyKey(Guid formatId, int id) : this() {
            FormatId = formatId;
            Id = id;
        }

        /// <summary>
        /// Combines both parts with XOR, consistent with Equals, which compares both.
        /// </summary>
        public override int GetHashCode() { return FormatId.GetHashCode() ^ Id; }

        /// <summary>
        /// Boxes this key and defers to the object overload, so both equality paths share one
        /// comparison.
        /// </summary>
        public bool Equals(PropertyKey other) { return other.Equals((object)this); }

        public override bool Equals(object obj) {
            if (!(obj is PropertyKey)) return false;
            var key = (PropertyKey)obj;
            return (key.FormatId.Equals(FormatId) && key.Id == Id);
        }

        public static bool operator ==(PropertyKey key1, PropertyKey key2) { return key1.Equals(key2); }

        public static bool operator !=(PropertyKey key1, PropertyKey key2) { return !key1.Equals(key2); }

        /// <summary>
        /// Gives the GUID in braces format, a space, then the decimal id.
        /// </summary>
        public string ToValueString() { return FormatId.ToString("B") + " " + Id.ToString(); }

        public override string ToString() { return this.ToValueString(); }
    }
}
