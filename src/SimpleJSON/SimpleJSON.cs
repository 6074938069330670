/*
 * Declares JSON node kinds, compact or indented text modes, and array or object container kinds.
 */
using System;

namespace SimpleJSON
{
	public enum JSONNodeType
	{
		Array = 1,
		Object = 2,
		String = 3,
		Number = 4,
		NullValue = 5,
		Boolean = 6,
		None = 7,
		Custom = 0xFF,
	}
	public enum JSONTextMode
	{
		Compact,
		Indent
	}

	public enum JSONContainerType
	{
		Array = 0,
		Object = 1,
	}
}
