using System;
using System.IO;
namespace WatchDog {
/// <summary>Decoder of the encoded resource assembly that <see cref="EmbeddedAssemblyLoader"/> loads.</summary>
internal static class StreamUtils {
internal static byte[] ReadDecoded(long key, Stream stream) {
throw new InvalidOperationException("The encoded resource is not shipped.");
}
}
}
