/*
 * Defines an assembly-level attribute whose constructor accepts a string and discards it.
 */
using System;

[assembly: A.AssemblyInfo("1Q - for Renlenia.Common")]

namespace A
{
	class AssemblyInfoAttribute: Attribute
	{
		public AssemblyInfoAttribute(string str)
		{
		}

	}

}
