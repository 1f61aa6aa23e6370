using System;

namespace Rdiff
{
	/// <summary>
	/// Reader of the encoded string table, which is not shipped.
	/// </summary>
	internal static class StringTable
	{
		internal static string GetString(int id)
		{
			throw new InvalidOperationException("The encoded string table is not shipped.");
		}
	}
}
