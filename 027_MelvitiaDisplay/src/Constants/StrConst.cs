/*
 * Holds one shared string constant used as an input description.
 */
using System;

namespace Melvitia.Display.Constants
{
	public static class StrConst
	{
		#region Constants
		public const String InputDescConst = "IN";
		#endregion
	}
}
