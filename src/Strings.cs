/*
 * Provides static helpers for string arrays that treat null and zero-length arrays alike. They
 * cover joining with a chosen separator, merging, compacting, splitting text into lines,
 * searching, comparing and sorting by version. IsNullOrEmpty and RemoveNulls are extension
 * methods. Most helpers check for null or empty input first and return that input, an empty array,
 * -1, false or null. Join, RemoveNamedStrings and AppendNonDuplicates go through RemoveNulls,
 * Extract or Contains, so changes to those helpers reach them too.
 */
using System;
using System.Collections;

namespace UtilityCommon
{
	/// <summary>
	/// Helpers for joining, searching, cleaning and comparing arrays of strings.
	/// </summary>
	public static class Strings
	{
		public static bool IsNullOrEmpty(this string[] obj)
		{
			if (obj==null || obj.Length==0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Reports 0 for a null array, which lets callers size buffers without their own null
		/// check.
		/// </summary>
		public static int Length(string[] obj)
		{
			if (obj!=null)
			{
				return obj.Length;
			}

			return 0;
		}

		/// <summary>
		/// A null separator makes String.Join use the empty string, so {"a", "b"} becomes "ab".
		/// </summary>
		public static string Join( string[] Segs )
		{
			return Join(null, Segs);
		}

		/// <summary>
		/// Null and empty entries are removed before joining, so {"a", "", "b"} with "," gives
		/// "a,b" rather than "a,,b".
		/// </summary>
		public static string Join( string Separator, string[] Segs )
		{
			if( Segs == null || Segs.Length == 0 )
			{
				return "";
			}

			/* else */
			Segs = RemoveNulls(Segs); /* 2013-09-18: ADDED THIS */
			return String.Join( Separator, Segs );
		}

		/// <summary>
		/// StartIndex and Count refer to positions in the compacted array, after null and empty
		/// entries are removed, not in the original. A negative StartIndex or a Count below 1 gives
		/// "".
		/// </summary>
		public static string Join( string Separator, string[] Segs, int StartIndex, int Count )
		{
			if( Segs == null || Segs.Length == 0 || StartIndex < 0 || Count < 1 )
			{
				return "";
			}

			/* else */
			Segs = RemoveNulls(Segs); /* 2013-09-18: ADDED THIS */
			return String.Join( Separator, Segs, StartIndex, Count );
		}

		/// <summary>
		/// Null arrays count as empty. Entries are copied A then B with nulls kept, and any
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
		/// Append B to A and remove duplicates that may exist in B
		/// </summary>
		/// <param name="A"></param>
		/// <param name="B"></param>
		/// <returns></returns>
		public static string[] AppendNonDuplicates(string[] A, string[] B, bool bIgnoreCase)
		{
			// Keeps all of A, including its own duplicates and nulls, then adds each non-empty
			// entry of B not already in the result. Added items join the result, so repeats within
			// B are dropped too: A {"a"} and B {"A", "b", "b"} with bIgnoreCase true gives {"a",
			// "b"}. The buffer is sized for both arrays, and Extract trims it to the j filled
			// slots.
			try
			{
				int nCountA = Strings.Length(A);
				int nCountB = Strings.Length(B);

				string[] result = new string[nCountA+nCountB];
				int j=0;

				if (nCountA>0)
				{
					for(int i=0; i<nCountA; i++)
					{
						result[j++] = A[i];
					}
				}

				if (nCountB>0)
				{
					for(int i=0; i<nCountB; i++)
					{
						if (!String.IsNullOrEmpty(B[i]))
						{
							// Searches the whole buffer, including unfilled null slots;
							// string.Compare never reports a null slot as equal to a non-empty
							// entry.
							if (!Strings.Contains(result, B[i], bIgnoreCase))
							{
								result[j++] = B[i];
							}
						}					
					}
				}

				return Strings.Extract(result, j);
			}
			catch
			{
			}

			return new string[0];
		}

		/// <summary>
		/// Returns a new array holding the first Count entries, with Count capped at the array
		/// length. Null or empty input is returned as is.
		/// </summary>
		public static string[] Extract(string[] obj, int Count)
		{
			if (!Strings.IsNullOrEmpty(obj))
			{
				Count = Math.Min(Count, obj.Length);
				string[] result = new string[Count];
				for(int i=0; i<Count; i++)
				{
					result[i] = obj[i];
				}

				return result;
			}

			return obj;
		}

		/// <summary>
		/// Removes only the Nulls, but not the blank strings
		/// </summary>
		/// <param name="A"></param>
		/// <returns></returns>
		public static string[] RemoveNullsOnly( string[] A )
		{
			// Unlike RemoveNulls, empty strings are kept: {"a", null, ""} becomes {"a", ""}.
			if( A==null || A.Length==0 )
			{
				return A;
			}

			int Count=0;
			int n = A.Length;
			for(int i=0; i<n; i++)
			{
				if (A[i]!=null)
				{
					Count++;
				}
			}

			string[] B = new string[Count];
			int i1=0;
			int k=0;
			while(i1<n)
			{
				if (A[i1]!=null)
				{
					B[k++]=A[i1];
				}

				i1++;
			}

			return B;
		}

		/// <summary>
		/// Removes any empty or null segments
		/// </summary>
		/// <param name="A"></param>
		/// <returns></returns>
		public static string[] RemoveNulls( this string[] A )
		{
			// Extension form used by Join and RemoveNamedStrings. Null and empty entries are
			// dropped in two passes, count then copy, into a new array.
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
		/// Nulls, in place, every entry of Original equal to any non-empty name, then compacts
		/// through RemoveNulls, so empty entries of Original disappear as well. For example, {"x",
		/// "Y", "z"} with names {"y"} and bIgnoreCase true gives {"x", "z"}.
		/// </summary>
		public static string[] RemoveNamedStrings(string[] Original, string[] Names, bool bIgnoreCase)
		{
			if (Strings.IsNullOrEmpty(Original)) return Original;
			if (Strings.IsNullOrEmpty(Names)) return Original;

			foreach(string name in Names)
			{
				if (!string.IsNullOrEmpty(name))
				{
					for(int i=0; i<Original.Length; i++)
					{
						if (string.Compare(Original[i], name, bIgnoreCase) == 0)
						{
							Original[i] = null;
						}
					}
				}
			}

			Original = Strings.RemoveNulls(Original);
			return Original;
		}

		/// <summary>
		/// Drops null, empty and whitespace-only entries, so {"a", " ", "b"} becomes {"a", "b"}.
		/// </summary>
		public static string[] RemoveBlankStrings( string[] A )
		{
			if( A==null || A.Length==0 )
			{
				return A;
			}

			int Count=0;
			int n = A.Length;
			for(int i=0; i<n; i++)
			{
				if (!String.IsNullOrWhiteSpace(A[i]))
				{
					Count++;
				}
			}

			string[] B = new string[Count];
			int i1=0;
			int k=0;
			while(i1<n)
			{
				if (!String.IsNullOrWhiteSpace(A[i1]))
				{
					B[k++]=A[i1];
				}

				i1++;
			}

			return B;
		}

		/// <summary>
		/// Splits on both carriage return and line feed with empty pieces removed, so CR LF pairs
		/// leave no blank entries and blank lines vanish: a, two CR LF pairs, then b yields {"a",
		/// "b"}.
		/// </summary>
		public static string[] ToLines(string Text)
		{
			if (string.IsNullOrEmpty(Text))
			{
				return new string[0];
			}

			string[] result = null;
			try
			{
				result = Text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			}
			catch
			{
				result = null;
			}

			if (result==null || result.Length==0)
			{
				result = new string[0];
			}

			return result;
		}

		/// <summary>
		/// Returns a new array of lowercased copies; null and empty entries are carried over
		/// unchanged.
		/// </summary>
		public static string[] ToLower(string[] A)
		{
			if (IsNullOrEmpty(A)) return A;
			int n=A.Length;
			string[] B = new string[n];
			for(int i=0; i<n; i++)
			{
				if (string.IsNullOrEmpty(A[i]))
				{
					B[i]=A[i];
				}
				else
				{
					B[i]=A[i].ToLower();
				}
			}

			return B;
		}

		/// <summary>
		/// Replaces every case-sensitive occurrence of Key inside each entry, writing back into A
		/// itself. An empty Value is allowed and deletes Key, so {"a-b"} with "-" and "" becomes
		/// {"ab"}.
		/// </summary>
		public static string[] Replace(string[] A, string Key, string Value)
		{
			if (!IsNullOrEmpty(A))
			{
				if (!String.IsNullOrEmpty(Key))
				{
					if (Value != null) /* C# DONT USE IsNullOrEmpty HERE - WANT TO ALLOW EMPTY STRING REPLACEMENT */
					{
						int n = A.Length;
						for(int i=0; i<n; i++)
						{
							string s = A[i];
							if (!String.IsNullOrEmpty(s))
							{
								if (s.Contains(Key))
								{
									A[i] = s.Replace(Key, Value);
								}
							}
						}
					}
				}
			}

			return A;
		}

		public static int IndexOf(string[] A, string Key)
		{
			return IndexOf(A,Key,false);
		}

		/// <summary>
		/// Returns the index of the first entry that contains Key as a substring, or -1. With
		/// IgnoreCase the search uses invariant-culture case folding; otherwise it is an exact
		/// ordinal Contains.
		/// </summary>
		public static int IndexOf(string [] A, string Key, bool IgnoreCase)
		{
			if (!IsNullOrEmpty(A))
			{
				if (!string.IsNullOrEmpty(Key))
				{
					int n = A.Length;
					for(int i=0; i<n; i++)
					{
						if (A[i] != null)
						{
							if (IgnoreCase)
							{
								if (A[i].IndexOf(Key,StringComparison.InvariantCultureIgnoreCase) >= 0)
								{
									return i;
								}
							}
							else
							{
								if( A[i].Contains(Key) )
								{
									return i;
								}
							}
						}
					}
				}
			}

			return -1;
		}

		/// <summary>
		/// Case-sensitive substring search that returns the first entry containing Key, or null.
		/// </summary>
		public static string GetItemWith(string [] A, string Key)
		{
			if (!IsNullOrEmpty(A))
			{
				if (!string.IsNullOrEmpty(Key))
				{
					int n=A.Length;
					for(int i=0; i<n; i++)
					{
						if (A[i] != null)
						{
							if (A[i].Contains(Key))
							{
								return A[i];
							}
						}
					}
				}
			}

			return null;
		}



		/// <summary>
		/// Null and zero-length arrays count as equal to each other. Otherwise lengths must match
		/// and each pair must compare equal position by position, where two null entries are equal.
		/// </summary>
		public static bool Compare(string[] A, string[] B, bool bIgnoreCase)
		{
			if (IsNullOrEmpty(A) && IsNullOrEmpty(B))
			{
				return true;
			}

			if (IsNullOrEmpty(A) || IsNullOrEmpty(B))
			{
				return false;
			}

			if (A.Length!=B.Length)
			{
				return false;
			}

			for(int i=0; i<A.Length; i++)
			{
				if (string.Compare(A[i],B[i],bIgnoreCase)!=0)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// True only when every entry of B equals some entry of A. A null or empty B is contained
		/// in any non-empty A, and empty or null entries of B count as found.
		/// </summary>
		public static bool Contains(string[] A, string[] B, bool bIgnoreCase)
		{
			if (IsNullOrEmpty(A))
			{
				return false;
			}

			if (IsNullOrEmpty(B))
			{
				return true; /* EVERYTHING CONTAINS NOTHING */
			}

			/* else */
			for(int i=0; i<B.Length; i++)
			{
				if (!Contains(A,B[i],bIgnoreCase))
				{
					return false;
				}
			}

			/* else */
			return true;
		}

		/// <summary>
		/// Scans A for an entry equal to B under the requested case rule. An empty B returns true
		/// whenever A has entries.
		/// </summary>
		public static bool Contains(string[] A, string B, bool bIgnoreCase)
		{
			if (IsNullOrEmpty(A))
			{
				return false;
			}

			if (string.IsNullOrEmpty(B))
			{
				return true; /* EVERYTHING CONTAINS NOTHING */
			}

			/* else */
			for (int i = 0; i < A.Length; i++)
			{
				if (string.Compare(A[i], B, bIgnoreCase)==0)
				{
					return true;
				}
			}

			/* else */
			return false;
		}

		/// <summary>
		/// Keeps only items that Version.TryParse accepts and returns them in ascending version
		/// order, compared numerically part by part, so {"1.10", "1.9", "x"} gives {"1.9", "1.10"}.
		/// Two items with the same parsed version make SortedList.Add throw.
		/// </summary>
		public static string[] SortByVersionOrder(string[] items)
		{
			string[] result = new string[] { };

			if (!IsNullOrEmpty(items))
			{
				SortedList list = new SortedList(items.Length);
				foreach (string item in items)
				{
					Version v = null;
					if (Version.TryParse(item, out v))
					{
						list.Add(v, item);
					}
				}

				if (list.Count > 0)
				{
					result = new string[list.Count];
					for (int k = 0; k < list.Count; k++)
					{
						result[k] = (string)list.GetByIndex(k);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Makes a shallow copy. Because Length reports 0 for null, a null input gives an empty
		/// array rather than null, unlike Segments.Copy.
		/// </summary>
		public static string[] Clone(string[] Original)
		{
			string[] Copy = null;

			int n = Length(Original);

			if (n >= 0)
			{
				Copy = new string[n];
				for (int i = 0; i < n; i++)
				{
					Copy[i] = Original[i];
				}
			}

			return Copy;
		}



	}
}
