/*
 * Computes a 32-bit FNV-1a hash by XORing each whole UTF-16 char into the hash before multiplying;
 * null yields 0, and an empty string yields the offset basis.
 */
namespace App.Resources {
    internal sealed class FnvHasher {
        internal static uint ComputeHash(string text) {
            uint hash;
            if (text != null) {
                hash = 2166136261u;
                for (int i = 0; i < text.Length; i++) {
                    char c = text[i];
                    hash = ((uint)c ^ hash) * 16777619u;
                }
            } else {
                hash = 0u;
            }
            return hash;
        }
    }
}
