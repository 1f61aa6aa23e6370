using System;
namespace WatchDog {
/// <summary>Reader of the program's encoded string table.</summary>
internal static class TextResources {
internal static string GetString(int offset) {
throw new InvalidOperationException("The encoded string table is not shipped.");
}
}
}
