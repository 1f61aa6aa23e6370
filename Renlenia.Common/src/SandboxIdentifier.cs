/*
 * Immutable pair of a non-negative id and a magic value, serialized to JSON and compared by value
 * on both fields.
 */
using System;
using Newtonsoft.Json;
using SyvoNor.Utils;

namespace Renlenia.Common
{
	[JsonObject(MemberSerialization.OptIn)]
	public class SandboxIdentifier : IEquatable<SandboxIdentifier>
	{
		[JsonProperty]
		private readonly long id;
		[JsonProperty]
		private readonly long magic;

		public SandboxIdentifier(long id, long magic)
		{
			Preconditions.CheckArgument(id >= 0);

			this.id = id;
			this.magic = magic;
		}

		public long ID => id;

		public long Magic => magic;

		public override string ToString() => $"SandboxIdentifier(id: {ID}, magic: {Magic})";

		/// <summary>
		/// The as cast turns any non-SandboxIdentifier, or null, into a false result.
		/// </summary>
		public override bool Equals(object obj) => Equals(obj as SandboxIdentifier);

		public bool Equals(SandboxIdentifier other)
		{
			if ((object)other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return id == other.id &&
				   magic == other.magic;
		}

		public override int GetHashCode()
		{
			int hash = 1;
			// Folds each long's high half into its low half with prime 31, so id 1 and magic 0
			// give 31 * (31 + 1) + 0 = 992. NSSandbox also mixes its path in, so its hash differs
			// from this one for the same pair.
			hash = 31 * hash + (int)(ID ^ (ID >> 32));
			hash = 31 * hash + (int)(Magic ^ (Magic >> 32));
			return hash;
		}
	}
}
