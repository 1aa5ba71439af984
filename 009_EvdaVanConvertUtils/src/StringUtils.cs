using System;
namespace EvdaVan.ConvertUtils
{
	public static class StringUtils
	{
		/// <summary>
		/// Gets the camel case.
		/// </summary>
		/// <returns>The camel case.</returns>
		/// <param name="input">Input.</param>
		public static string GetCamelCase( string input )
		{

			if ( input == null ||
			     input.Length < 1 )
			{
				return input;
			}
			return char.ToLowerInvariant(input [ 0 ]) + input.Substring(1); 
		}
	}
}
