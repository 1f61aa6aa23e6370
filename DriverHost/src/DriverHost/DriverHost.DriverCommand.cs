/*
 * Wraps a command code and an optional byte payload for the driver client library. The enum value
 * is stored as an int and converted back to the enum only when ToString formats it.
 */
using DriverClientLibrary;
namespace DriverHost {
using System;
internal class DriverCommand : IDriverCommand {
	readonly int type;
	readonly byte[] data;
	public DriverCommand(DriverCommandType type,byte[] data=null) {
		this.type=(int)type;
		this.data=data;
	}
	public int Type {
		get {
			return type;
		}
	}
	public byte[] Data {
		get {
			return data;
		}
	}
	public override string ToString() {
		return string.Format(EmbeddedStrings.GetString(682),(DriverCommandType)Type);
	}
}
}
