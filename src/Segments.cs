/*
 * Handles text delimited by semicolons as an array of segments. ToSegments and Filter split on the
 * separator in Separators and drop empty pieces, and Join rebuilds the text after compacting away
 * null and empty entries. The other static methods search, combine, trim, de-duplicate and unquote
 * such arrays, mostly comparing case-insensitively. Removal methods write null into the array they
 * receive and then call RemoveNulls, which builds a new compacted array, so both the caller's
 * array and the returned one change. Combine underlies Prepend and Append, and the three-argument
 * IndexOfExactKey drives the key-based RemoveDuplicates.
 */
using System;

namespace UtilityCommon
{
	/// <summary>
	/// Splits text delimited by semicolons into an array of segments
	/// and offers helpers for working with such arrays.
	/// </summary>
	public class Segments
	{
		/// <summary>
		/// True for null or a zero-length array; Folders.LastFolder also relies on this check.
		/// </summary>
		public static bool IsNullOrEmpty(string[] obj)
		{
			if (obj==null || obj.Length==0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns "" for null or empty input. Null and empty entries are removed first, so {"a",
		/// null, "b"} becomes "a;b".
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
		/// Empty pieces are dropped, so ";a;;b;" yields {"a", "b"} and ";;" yields an empty array,
		/// never null.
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
		/// Makes a shallow copy into a new array whose entries are the same string references. Null
		/// is returned as null, and an empty array gives a new empty array.
		/// </summary>
		public static string[] Copy(string[] Original)
		{
			if (Original==null)
			{
				return Original;
			}

			if (Original.Length==0)
			{
				return new string[0];
			}

			int n=Original.Length;
			string[] Copy = new string[n];
			for(int i=0; i<n; i++)
			{
				Copy[i] = Original[i];
			}

			return Copy;
		}

		/// <summary>
		/// Key2 may be left out, in which case only Key1 must appear. The text is split as in
		/// ToSegments before filtering.
		/// </summary>
		public static string[] Filter( string Value, string Key1, string Key2 = null )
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
		/// Keeps only segments that contain Key1 and, if Key2 is given, Key2 too, comparing
		/// lowercase substrings. Non-matching entries are nulled in the caller's array, then the
		/// survivors are counted and copied to a new array. For example, {"x=1", "y=2", "x=3"} with
		/// Key1 "x" and Key2 "3" gives {"x=3"}.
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
		/// True when any non-empty entry equals ExactKey ignoring case; a substring such as "ab"
		/// for "abc" does not count.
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
		/// Counts entries equal to ExactKey ignoring case, so {"a", "A", "b", null} with "a" gives
		/// 2. Null input or an empty key gives 0.
		/// </summary>
		public static int Occurences( string[] A, string ExactKey )
		{
			if( A==null || A.Length==0 || String.IsNullOrEmpty(ExactKey) )
			{
				return 0;
			}

			int nOccurences=0;

			foreach(string x in A)
			{
				if (string.IsNullOrEmpty(x))
				{
					continue;
				}

				/* else */
				if( 0 == string.Compare( ExactKey, x, true ) )
				{
					nOccurences++;
				}
			}

			return nOccurences;
		}

		/// <summary>
		/// True once any non-empty entry contains PartialKey after both are lowercased.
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
		/// Returns the first entry that contains PartialKey, ignoring case, in its original form,
		/// or null when none does.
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

		public static int IndexOfExactKey( string[] A, string ExactKey )
		{
			return IndexOfExactKey( A, ExactKey, 0 ); /*2010-06-21: SET START INDEX TO ZERO */
		}

		/// <summary>
		/// Searches from Start for an entry equal to ExactKey ignoring case, skipping null and
		/// empty entries; -1 means no match. A negative Start is raised to 0, and a Start at or
		/// past the end is lowered to the last index, so {"a", "b"} with Start 5 checks only "b".
		/// </summary>
		public static int IndexOfExactKey( string[] A, string ExactKey, int Start )
		{
			if( A==null || A.Length==0 || String.IsNullOrEmpty(ExactKey) )
			{
				return -1;
			}

			if (Start<0)
			{
				Start=0;
			}
			else if (Start>=A.Length)
			{
				Start = A.Length-1;
			}

			int nSize = A.Length;
			for(int i=Start; i<nSize; i++)
			{
				if (String.IsNullOrEmpty(A[i]))
				{
					continue;
				}

				/* else */
				if (0==String.Compare(A[i], ExactKey, true))
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Matches by prefix rather than substring: {"alpha", "beta"} with "BE" gives 1, but "eta"
		/// gives -1.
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
		/// Null arrays count as empty. A's entries and then B's are copied, nulls included, and any
		/// exception returns an empty array.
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
		/// Wraps a in a one-element array, so even a null a takes the first slot of the result.
		/// </summary>
		public static string[] Prepend( string a, string[] B )
		{
			return Combine( new string [] { a }, B );
		}

		/// <summary>
		/// Adds b as the final entry of a new array; A itself is not written to.
		/// </summary>
		public static string[] Append( string[] A, string b )
		{
			string[] B = new string[1] { b };
			return Combine( A, B );
		}

		/// <summary>
		/// Returns the last piece produced by Folders.ToSegments, or null when s is null or yields
		/// no pieces.
		/// </summary>
		public static string LastSegment( string s )
		{
			if( s == null )
			{
				return null;
			}

			string[] Segs = Folders.ToSegments( s );

			if( IsNullOrEmpty( Segs ) )
			{
				return null;
			}

			/* else */
			int index = Segs.Length - 1;
			return Segs[index];
		}

		/// <summary>
		/// Nulls the last slot of the caller's array, then compacts through RemoveNulls, which also
		/// drops other null or empty entries. A null input gives an empty array.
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
		/// Null input gives an empty array, and an empty array is returned as is. Otherwise slots
		/// are cleared in the caller's array before RemoveNulls builds the result.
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
            
            Result[Result.Length - 1] = null;
			return RemoveNulls(Result);
		}

		/// <summary>
		/// Every entry containing PartialKey, ignoring case, is nulled in place. With no hits the
		/// original array is returned untouched; otherwise a compacted new array is returned.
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
		/// Removes every segment that matches the key exactly (ignoring case)
		/// </summary>
		/// <param name="A"></param>
		/// <param name="ExactKey"></param>
		/// <returns></returns>
		public static string[] RemoveExact( string[] A, string ExactKey )
		{
			// Both sides are lowercased before comparison, so "Key" and "KEY" match, and null or
			// empty entries never match. As with Remove, the input is modified, and a new array is
			// returned only when something matched.
			if( A==null || A.Length==0 || String.IsNullOrEmpty(ExactKey) )
			{
				return A;
			}

			bool HasHits=false;
			string Segment;
			int nSize = A.Length;

			ExactKey = ExactKey.ToLower();

			for(int i=0; i<nSize; i++)
			{
				Segment = A[i];
				if (!string.IsNullOrEmpty(Segment))
				{
					Segment = Segment.ToLower();
				}

				bool IsMatch=false;
				if (!String.IsNullOrEmpty(Segment))
				{
					IsMatch = (0==string.Compare(Segment,ExactKey));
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
		/// Scans from the end and removes only the last match, so {"a", "b", "A"} with "a" gives
		/// {"a", "b"}.
		/// </summary>
		public static string[] RemoveExactLastSegment( string[] A, string ExactKey )
		{
			if (A==null || A.Length==0 || String.IsNullOrEmpty(ExactKey))
			{
				return A;
			}

			bool HasHits=false;
			string Segment;

			ExactKey=ExactKey.ToLower();

			for(int i=A.Length-1; i>=0; i--)
			{
				Segment = A[i];
				if (!string.IsNullOrEmpty(Segment))
				{
					Segment = Segment.ToLower();
				}

				bool IsMatch=false;
				if (!String.IsNullOrEmpty(Segment))
				{
					IsMatch = (0==string.Compare(Segment,ExactKey));
				}

				if (IsMatch)
				{
					A[i]=null;
					HasHits=true;
					break;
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
			// Null or empty input is returned as is. Otherwise one pass counts the non-empty
			// entries and a second copies them in order into a new array of exactly that size.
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
		/// Selects which copy RemoveDuplicates keeps when a key repeats.
		/// </summary>
		public enum eDuplicateItems
		{
			KeepFirst,
			KeepLast,
		}

		/// <summary>
		/// Under KeepFirst, finds the first match of ExactKey and nulls each later match before
		/// compacting, so {"x", "y", "X", "x"} with "x" gives {"x", "y"}. Arrays with fewer than
		/// two entries, or an empty key, come back unchanged.
		/// </summary>
		public static string[] RemoveDuplicates( string[] A, string ExactKey, eDuplicateItems Mode )
		{
			if( A==null || A.Length<=1 || String.IsNullOrEmpty(ExactKey) )
			{
				return A;
			}

			int Index=-1;
			bool HasHits=false;

			switch(Mode)
			{
				case eDuplicateItems.KeepFirst:
				{
					Index = Segments.IndexOfExactKey(A,ExactKey,0);
					if (Index != -1)
					{
						for(int j=Index+1; j<A.Length; j++)
						{
							// Moves j to the next match at or after j, and -1 ends the scan. After
							// that slot is nulled, the loop's increment steps past it.
							j=IndexOfExactKey(A,ExactKey,j);
							if (j==-1)
							{
								break;
							}

							A[j]=null;
							HasHits=true;
						}
					}
				}
				break;

				case eDuplicateItems.KeepLast:
				{
				}
				break;
			}

			if (HasHits)
			{
				A=RemoveNulls(A);
			}

			return A;
		}

		/// <summary>
		/// Keeps the first of each group of entries that are equal ignoring case. It compares each
		/// live entry with all later ones and nulls later equals in the caller's array, so {"a",
		/// "B", "A", "b"} becomes {"a", "B"}. RemoveNulls then also drops empty entries, and a null
		/// input gives an empty array.
		/// </summary>
		public static string[] RemoveDuplicates( string[] Segs )
		{
			if (Segs == null)
			{
				return new string[0];
			}

			if (Segs.Length <= 1)
			{
				return Segs;
			}
			else
			{
				int i=0;
				int n = Segs.Length-1;
				while(i<n)
				{
					if (Segs[i]!=null)
					{
						int k=i+1;
						while(k<=n)
						{
							if (Segs[k]!=null)
							{
								if (i!=k)
								{
									if (string.Compare(Segs[i],Segs[k],true)==0)
									{
										Segs[k]=null;
									}
								}
							}

							k++;
						}
					}

					i++;
				}

				Segs=RemoveNulls(Segs);
				return Segs;
			}
		}
        
        /// <summary>
        /// Builds a new array with each entry unquoted by the string overload; null or empty input
        /// is returned as is.
        /// </summary>
        public static string[] DeQuote(string [] A)
        {
            if (A == null || A.Length==0)
            {
                return A;
            }

            string [] B = new string[A.Length];

            for(int i=0; i<A.Length; i++)
            {
                B[i] = Segments.DeQuote(A[i]);
            }

            return B;
        }
       
        /// <summary>
        /// Trims first, then removes one leading and one trailing double quote independently. A
        /// quoted abc with spaces around it gives abc, and abc with only an opening quote also
        /// gives abc. Spaces inside the quotes are kept.
        /// </summary>
        static public string DeQuote(string Value)
        {
            if  (string.IsNullOrEmpty(Value))
            {
                return Value;
            }

            Value = Value.Trim();
            if  (string.IsNullOrEmpty(Value))
            {
                return Value;
            }

            try
            {
                if  (Value.StartsWith("\""))
                {
                    Value = Value.Remove(0, 1);
                }

                if  (Value.EndsWith("\""))
                {
                    Value = Value.Substring(0, Value.Length-1);
                }
            }
            catch
            {
            }

            return Value;
        }
        
		/// <summary>
		/// Semicolon separator used by ToSegments, Filter and Join.
		/// </summary>
		static char [] Separators = new char[1] { ';' };
	}
}
