/*
 * Converts between params-style object arrays and ArrayList, treating a null input as empty in
 * both directions.
 */
using System.Collections;

namespace UtilityCommon
{
	public static class Params
	{
		/// <summary>
		/// Called with no arguments, items is an empty array; only an explicit null reaches the
		/// zero-capacity branch.
		/// </summary>
		public static ArrayList ToArrayList( params object[] items ) /* C# approved */
		{
			if( items != null )
			{
				return new ArrayList( items );
			}

			/* else */
			return new ArrayList(0);
		}

		public static object[] FromArrayList( ArrayList list ) /* C# approved */
		{
			/* C# 2011-08-26: added the next line */
			object[] ParamsArray = new object[0];

			if( list != null )
			{
				ParamsArray = new object[ list.Count ];
				for( int i=0; i<list.Count; i++ )
				{
					ParamsArray[i] = list[i];
				}
			}

			return ParamsArray;
		}


    }
}
