namespace LogicNP.EZNamespaceExtensions.PropertySystem
{
	/// <summary>
	/// Variant type tags (the VARENUM VT_* values).
	/// </summary>
	public enum PropertyType : short
	{
		VT_EMPTY = 0,
		VT_I2 = 2,
		VT_I4 = 3,
		VT_R4 = 4,
		VT_R8 = 5,
		VT_DATE = 7,
		VT_BSTR = 8,
		VT_BOOL = 11,
		VT_I1 = 16,
		VT_UI1 = 17,
		VT_UI2 = 18,
		VT_UI4 = 19,
		VT_I8 = 20,
		VT_UI8 = 21,
		VT_LPWSTR = 31,
		VT_VECTOR = 0x1000,
	}
}
