/*
 * Treats a backslash-delimited path as an array of folder names. ToSegments and Filter split text
 * on the single separator in Separators and drop empty pieces. Join rebuilds the text with that
 * same separator after compacting away null and empty entries. The other static methods search
 * such arrays case-insensitively, by whole name, substring or prefix, or cut them down. Filter,
 * RemoveLast, RemoveFrom and Remove write nulls into the array they are given and then compact it,
 * so the caller's array is altered and the returned array is usually a new one.
 */
using System;

namespace UtilityCommon
{
	/// <summary>
	/// Splits a path delimited by backslashes into an array of folder names
	/// and offers helpers for working with such arrays.
	/// </summary>
	public class Folders
	{
		/// <summary>
		/// Returns "" for null or empty input. Otherwise null and empty entries are dropped first,
		/// so {"C:", null, "Temp"} becomes C:\Temp with no doubled separator.
		/// </summary>
		public static string Join( string[] Segs )
		{
			if( Segs == null || Segs.Length == 0 )
			{
				return "";
			}

			/* else */
			Segs = RemoveNulls(Segs); /* 2013-09-18: ADDED THIS */
			return String.Join( Separators[0].ToString(), Segs );
		}

		/// <summary>
		/// Splitting with RemoveEmptyEntries drops leading, trailing and doubled backslashes, so
		/// \Temp\\Logs\ yields {"Temp", "Logs"}. Null or empty text, or text made only of
		/// backslashes, yields an empty array rather than null.
		/// </summary>
		public static string[] ToSegments( string Value )
		{
			if (String.IsNullOrEmpty(Value))
			{
				return new string[0];
			}

			string[] obj = Value.Split( Separators, StringSplitOptions.RemoveEmptyEntries );

			if( obj == null || obj.Length == 0 )
			{
				return new string[0];
			}

			return obj;
		}
		/// <summary>
		/// Splits the text the same way as ToSegments and passes the pieces to the array overload,
		/// so the filtering rules are the ones described there.
		/// </summary>
		public static string[] Filter( string Value, string Key1, string Key2 )
		{
			if( String.IsNullOrEmpty(Value) )
			{
				return new string[0];
			}

			string[] obj = Value.Split( Separators, StringSplitOptions.RemoveEmptyEntries );

			if( obj == null || obj.Length == 0 )
			{
				return new string[0];
			}


			return Filter( obj, Key1, Key2 );
		}

		/// <summary>
		/// Keeps, in order, only the segments that contain Key1 and, when Key2 is given, also Key2,
		/// both compared as lowercase substrings. For example, {"Bin", "Debug", "Obj"} with Key1
		/// "b" and Key2 "in" gives {"Bin"}. Rejected entries are set to null in the array passed
		/// in. A first pass counts the survivors and a second copies them into a new array sized
		/// exactly to nCount. An empty Key1 gives an empty array.
		/// </summary>
		public static string[] Filter( string[] Segments, string Key1, string Key2 )
		{
			if( Segments == null || Segments.Length == 0 || String.IsNullOrEmpty(Key1) )
			{
				return new string[0];
			}

			Key1 = Key1.ToLower();
			if (!String.IsNullOrEmpty(Key2))
			{
				Key2 = Key2.ToLower();
			}

			int nCount=0;
			int nSize = Segments.Length;
			int i;

			for(i=0; i<nSize; i++)
			{
				if (!Segments[i].ToLower().Contains(Key1))
				{
					Segments[i]=null;
					continue;
				}

				if (!String.IsNullOrEmpty(Key2))
				{
					if (!Segments[i].ToLower().Contains(Key2))
					{
						Segments[i]=null;
						continue;
					}

					/* else */
					nCount++;
					continue;
				}

				/* else */
				nCount++;
			}

			if (nCount==0)
			{
				return new string[0];
			}

			/* else */
			string[] obj = new string[nCount];
			int n=0;
			int j=0;
			while(n<nSize)
			{
				if (Segments[n] != null)
				{
					obj[j++]=Segments[n];
				}

				n++;
			}

			return obj;
		}

		/// <summary>
		/// True when some non-empty entry equals ExactKey ignoring case, so {"Temp"} matches
		/// "TEMP". Unlike Contains, "Tem" does not match.
		/// </summary>
		public static bool Matches( string[] A, string ExactKey )
		{
			if( A==null || A.Length==0 || String.IsNullOrEmpty(ExactKey) )
			{
				return false;
			}

			foreach(string x in A)
			{
				if (string.IsNullOrEmpty(x))
				{
					continue;
				}

				/* else */
				if( 0 == string.Compare( ExactKey, x, true ) )
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// True as soon as any non-empty entry contains PartialKey as a substring after both are
		/// lowercased. Null entries are skipped rather than lowercased.
		/// </summary>
		public static bool Contains( string[] A, string PartialKey )
		{
			if( A==null || A.Length==0 || String.IsNullOrEmpty(PartialKey) )
			{
				return false;
			}

			PartialKey = PartialKey.ToLower();

			int nSize = A.Length;

			for(int i=0; i<nSize; i++)
			{
				bool IsMatch=false;
				string Segment = A[i];
				if (!String.IsNullOrEmpty(Segment))
				{
					Segment = Segment.ToLower();
					IsMatch = Segment.Contains(PartialKey);
				}

				if (IsMatch)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Same search as Contains, but returns the first matching entry in its original casing.
		/// Returns null when nothing matches or the input is null or empty.
		/// </summary>
		public static string Find( string[] A, string PartialKey )
		{
			if( A==null || A.Length==0 || String.IsNullOrEmpty(PartialKey) )
			{
				return null;
			}

			PartialKey = PartialKey.ToLower();

			int nSize = A.Length;
			for(int i=0; i<nSize; i++)
			{
				string Segment = A[i]; 
				bool IsMatch=false;
				if (!String.IsNullOrEmpty(Segment))
				{
					Segment = Segment.ToLower();
					IsMatch = Segment.Contains(PartialKey);
				}

				if (IsMatch)
				{
					return A[i];
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the index of the first entry equal to ExactKey ignoring case, or -1. Null and
		/// empty entries never match.
		/// </summary>
		public static int IndexOfExactKey( string[] A, string ExactKey )
		{
			if( A==null || A.Length==0 || String.IsNullOrEmpty(ExactKey) )
			{
				return -1;
			}

			int nSize = A.Length;
			for(int i=0; i<nSize; i++)
			{
				bool IsMatch=false;
				if (!String.IsNullOrEmpty(A[i]))
				{
					IsMatch=(0==String.Compare(A[i],ExactKey,true));
				}

				if (IsMatch)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Unlike Contains and Find, this matches by prefix: with {"Program Files", "Temp"} the key
		/// "temp" gives 1, but "emp" gives -1.
		/// </summary>
		public static int IndexOfPartialKey( string[] A, string PartialKey )
		{
			if( A==null || A.Length==0 || String.IsNullOrEmpty(PartialKey) )
			{
				return -1;
			}

			PartialKey = PartialKey.ToLower();

			int nSize = A.Length;
			for(int i=0; i<nSize; i++)
			{
				bool IsMatch=false;
				if (!String.IsNullOrEmpty(A[i]))
				{
					IsMatch = A[i].ToLower().StartsWith(PartialKey);
				}

				if (IsMatch)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Null arrays count as empty. Entries, nulls included, are copied A first then B, and any
		/// exception yields an empty array instead of propagating.
		/// </summary>
		public static string[] Combine( string[] A, string[] B )
		{
			try
			{
				int n = 0;
				if( A != null && A.Length != 0 )
				{
					n += A.Length;
				}

				if( B != null && B.Length != 0 )
				{
					n += B.Length;
				}

				string[] r = new string[n];
				int i=0;
				int k=0;

				if( A != null && A.Length != 0 )
				{
					for(i=0; i<A.Length; i++)
					{
						r[k++] = A[i];
					}
				}


				if( B != null && B.Length != 0 )
				{
					for(i=0; i<B.Length; i++)
					{
						r[k++] = B[i];
					}
				}


				return r;
			}
			/* else */
			catch {}
			return new string[0];
		}
        
        /// <summary>
        /// Returns the last non-empty folder name, so C:\Temp\Logs\ gives "Logs". Null input, or
        /// text with no folder names, gives null.
        /// </summary>
        public static string LastFolder( string s )
        {
            if (s == null)
            {
                return null;
            }

            string [] Segs = Folders.ToSegments(s);

            if (Segments.IsNullOrEmpty(Segs))
            {
                return null;
            }

            /* else */
            int index = Segs.Length-1 ;
            return Segs[index];
        }
  
        
		/// <summary>
		/// Clears the last slot of the caller's array and compacts it through RemoveNulls, which
		/// also drops any other null or empty entries, so {"a", "", "b"} becomes {"a"}. A null
		/// input gives an empty array, and an empty array is returned unchanged.
		/// </summary>
		public static string[] RemoveLast( string[] Segs )
		{
			if( Segs == null )
			{
				return new string[0];
			}

			if( Segs.Length == 0 )
			{
				return Segs;
			}

			/* else */
			Segs[ Segs.Length - 1 ] = null;
			return RemoveNulls( Segs );
		}

		/// <summary>
		/// Clears every slot from index to the end in the caller's array, then compacts, so {"a",
		/// "b", "c"} with index 1 gives {"a"}. An index at or past the end clears nothing, and only
		/// empty entries are dropped.
		/// </summary>
		public static string[] RemoveFrom( string[] Segs, int index )
		{
			if( Segs == null )
			{
				return new string[0];
			}

			if( Segs.Length == 0 )
			{
				return Segs;
			}

			/* else */
			string[] Result = Segs;
			for(int i=index; i<Result.Length; i++)
			{
				Result[i] = null;
			}

			return RemoveNulls(Result);
		}

		/// <summary>
		/// Removes every entry containing PartialKey, ignoring case, by nulling it in place. When
		/// nothing matched, the same array comes back unchanged, empty entries included; otherwise
		/// a compacted new array is returned.
		/// </summary>
		public static string[] Remove( string[] A, string PartialKey )
		{
			if( A==null || A.Length==0 || String.IsNullOrEmpty(PartialKey) )
			{
				return A;
			}

			PartialKey = PartialKey.ToLower();

			bool HasHits=false;
			int nSize = A.Length;

			for(int i=0; i<nSize; i++)
			{
				bool IsMatch=false;
				string Segment = A[i];
				if (!String.IsNullOrEmpty(Segment))
				{
					Segment = Segment.ToLower();
					IsMatch = Segment.Contains(PartialKey);
				}

				if (IsMatch)
				{
					A[i]=null;
					HasHits=true;
				}
			}

			if (HasHits)
			{
				A=RemoveNulls(A);
			}

			return A;
		}

		/// <summary>
		/// Removes any empty or null segments
		/// </summary>
		/// <param name="A"></param>
		/// <returns></returns>
		public static string[] RemoveNulls( string[] A )
		{
			// Null or empty input is returned as is. Otherwise a first pass counts the non-empty
			// entries and a second copies them in order into a new array of exactly that size, so
			// callers must use the returned array.
			if( A==null || A.Length==0 )
			{
				return A;
			}

			int Count=0;
			int n = A.Length;
			for(int i=0; i<n; i++)
			{
				if (!String.IsNullOrEmpty(A[i]))
				{
					Count++;
				}
			}

			string[] B = new string[Count];
			int i1=0;
			int k=0;
			while(i1<n)
			{
				if (!String.IsNullOrEmpty(A[i1]))
				{
					B[k++]=A[i1];
				}

				i1++;
			}

			return B;
		}

		/// <summary>
		/// Single backslash separator shared by ToSegments, Filter and Join; Join uses its first
		/// element as the joining text.
		/// </summary>
		static char [] Separators = new char[1] { '\\' };
	}
}
