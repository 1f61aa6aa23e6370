/*
 * Exception type whose three constructors pass their arguments straight to the base Exception
 * constructors.
 */
using System;

namespace Rdiff
{
	public class RdiffException : Exception
	{
		public RdiffException() { }
		public RdiffException(string message) : base(message) { }
		public RdiffException(string message, Exception innerException) : base(message, innerException) { }
	}
}
