using System;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// How a column's items are grouped into categories.
	/// </summary>
	public enum CategorizerType
	{
		None = 0,
		Alphabetical = 1,
		String = 2,
		Custom = 3,
	}

	/// <summary>
	/// Default state of a column (the SHCOLSTATE_* values).
	/// </summary>
	[Flags]
	public enum ColumnStates
	{
		None = 0,
		OnByDefault = 0x10,
	}

	/// <summary>
	/// Alignment of a column (the LVCFMT_* values).
	/// </summary>
	public enum ShellColumnFormat
	{
		Left = 0,
		Right = 1,
		Center = 2,
	}

	/// <summary>
	/// The kind of value a column holds.
	/// </summary>
	public enum ShellColumnDataType
	{
		String = 0,
	}
}
