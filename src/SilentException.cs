/*
 * Exception type whose Flag property its only constructor sets true.
 */
using System;

namespace UtilityCommon
{
	public class SilentException : Exception
	{
		public bool Flag { get; private set; }

		public SilentException()
			: base()
		{
			Flag = true;
		}
	}
}
