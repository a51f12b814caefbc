/*
 * Reads and writes DataRow cells by column name with typed conversion. The getters share one path:
 * reject a null row or empty name, index the row, and turn the ArgumentException of an unknown
 * column into a plain Exception. Then, except in the single-argument ToObject, they treat a null
 * reference, DBNull and, for most types, empty text as a missing value that yields the caller's
 * default or throws. Numeric, bool and Version getters parse the cell's ToString text, and ToInt,
 * ToInt32, ToUint and ToUInt32 widen to the 64-bit getters and narrow with checked casts. Most
 * typed setters format values as text and store them through SetString, and the validation helpers
 * answer false instead of throwing.
 */
using System;
using System.Data;
using System.Linq;

namespace UtilityCommon
  {
  public static class DBValue
    {
    #region Validation
    /// <summary>
    ///   Check if a column exists in a row. 
    /// </summary>
    /// <param name="row"></param>
    /// <param name="ValueName"></param>
    /// <returns>True if the column exists; otherwise, false. </returns>
    public static bool ColumnExists(DataRow row, string ValueName)
      {
      // Returns false for each bad input instead of throwing, so callers can probe optional
      // columns before using the throwing getters below.
      if(row == null) return false;
      if(String.IsNullOrEmpty(ValueName)) return false;
      // Only the table schema is consulted here. A column that exists but holds DBNull still
      // returns true, so use HasValue to test for content.
      if(row.Table.Columns == null || !row.Table.Columns.Contains(ValueName)) return false;

      return true;
      }
    /// <summary>
    ///   Check if a column of a row has a non-empty value. 
    /// </summary>
    /// <param name="row"></param>
    /// <param name="ValueName"></param>
    /// <returns>True if the column has a value; otherwise, false. </returns>
    public static bool HasValue(DataRow row, string ValueName)
      {
      if(row == null) return false;
      if(String.IsNullOrEmpty(ValueName)) return false;
      object val = null;
      try
        {
        // Indexing by an unknown name throws ArgumentException, which is turned into a false
        // result rather than checking the schema first.
        val = row[ValueName];
        }
      catch(ArgumentException)
        {
        // Column does not exist. 
        return false;
        }
      if(val == null) return false; // No value stored. 
      // An exact type comparison against the cached DBNull type works because DBNull is sealed.
      // Any other stored value, including an empty string or zero, counts as having a value.
      if(val.GetType() == Type_DBNull) return false; // Value does not currently exist in the database. 
      return true;
      }
    /// <summary>
    ///   Check if a column of a row has a non-empty value. 
    /// </summary>
    /// <param name="row"></param>
    /// <param name="ValueName"></param>
    /// <returns>True if the column has a value; otherwise, false. </returns>
    public static bool HasValue2(DataRow row, string ValueName)
      {
      if(row == null) return false;
      if(String.IsNullOrEmpty(ValueName)) return false;
      // Unlike HasValue, an unknown column is caught by the collection's name lookup returning
      // null, so the exception path below is normally not taken. The remaining rules are the same
      // as in HasValue.
      if(row.Table.Columns[ValueName] == null) return false;
      object val = null;
      try
        {
        val = row[ValueName];
        }
      catch(ArgumentException)
        {
        // Column does not exist. 
        return false;
        }
      if(val == null) return false; // No value stored. 
      if(val.GetType() == Type_DBNull) return false; // Value does not currently exist in the database. 
      return true;
      }
    #endregion Validation
    #region Get
    /// <summary>
    /// These cached type objects are shared by the getters for exact GetType comparisons.
    /// ToDateTime accepts a cell only when the stored object is exactly of the DateTime type.
    /// </summary>
    private static Type Type_DBNull = typeof(DBNull);
    private static Type Type_DateTime = typeof(DateTime);

    /// <summary>
    ///   Returns the cell's value. 
    /// </summary>
    /// <param name="row"></param>
    /// <param name="ValueName"></param>
    /// <returns>The value of the specified cell. </returns>
    public static object ToObject(DataRow row, string ValueName)
      {
      // The row and column name are checked before the row is touched. Each getter below repeats
      // this guard and the same missing-column translation.
      if(row == null) throw new ArgumentNullException("Row not specified. ");
      if(String.IsNullOrEmpty(ValueName)) throw new ArgumentNullException("Column not specified. ");

      object val = null;
      try
        {
        val = row[ValueName];
        }
      catch(ArgumentException ex)
        {
        // The ArgumentException from an unknown column is rethrown as a plain Exception with the
        // name in its message and the original as inner exception, so callers catching
        // ArgumentException will not see it.
        throw new System.Exception("Column '" + ValueName + "' does not exist. ", ex);
        }
      // The raw cell is returned, so an empty database value comes back as DBNull.Value rather
      // than null. The overload below maps that case to a default.
      return val;
      }
    /// <summary>
    ///   Returns the cell's value. 
    /// </summary>
    /// <param name="row"></param>
    /// <param name="ValueName"></param>
    /// <param name="DefaultValue">The value to use if no value is stored for the specified cell. </param>
    /// <returns></returns>
    public static object ToObject(DataRow row, string ValueName, object DefaultValue)
      {
      if(row == null) throw new ArgumentNullException("Row not specified. ");
      if(String.IsNullOrEmpty(ValueName)) throw new ArgumentNullException("Column not specified. ");

      object val = null;
      try
        {
        val = row[ValueName];
        }
      catch(ArgumentException ex)
        {
        throw new System.Exception("Column '" + ValueName + "' does not exist. ", ex);
        }
      // Both a null reference and DBNull yield DefaultValue, which may itself be null. Any other
      // object, including an empty string, is returned unchanged.
      if(val == null) return DefaultValue;
      if(val.GetType() == Type_DBNull) return DefaultValue;

      return val;
      }

    /// <summary>
    ///   Returns the cell's value as a String. 
    /// </summary>
    /// <param name="row"></param>
    /// <param name="ValueName"></param>
    /// <param name="DefaultValue">The value to return if the cell has no value. <para/>The default is null. </param>
    /// <returns></returns>
    public static String ToString(DataRow row, string ValueName, string DefaultValue)
      {
      if(row == null) throw new ArgumentNullException("Row not specified. ");
      if(String.IsNullOrEmpty(ValueName)) throw new ArgumentNullException("Column not specified. ");

      object val = null;
      try
        {
        val = row[ValueName];
        }
      catch(ArgumentException ex)
        {
        throw new System.Exception("Column '" + ValueName + "' does not exist. ", ex);
        }
      // A null DefaultValue marks the cell as required, so a null or DBNull cell then throws
      // instead of returning null.
      if(val == null)
        {
        if(DefaultValue != null) return DefaultValue;
        throw new System.Exception("Cell '" + ValueName + "' has no value object. ");
        }
      if(val.GetType() == Type_DBNull)
        {
        if(DefaultValue != null) return DefaultValue;
        throw new System.Exception("Cell '" + ValueName + "' has a nonexistent value. ");
        }

      string sRet = val.ToString();
      // Empty text is replaced only when a default is given. For example, a cell "" with default
      // "n/a" gives "n/a", and with default null gives "".
      if(String.IsNullOrEmpty(sRet) && DefaultValue != null) return DefaultValue;
      return sRet;
      }

    /// <summary>
    ///   Returns the cell's value as a DateTime. 
    /// </summary>
    /// <param name="row"></param>
    /// <param name="ValueName"></param>
    /// <param name="DefaultValue"></param>
    /// <returns></returns>
    public static DateTime ToDateTime(DataRow row, string ValueName, DateTime? DefaultValue)
      {
      if(row == null) throw new ArgumentNullException("Row not specified. ");
      if(String.IsNullOrEmpty(ValueName)) throw new ArgumentNullException("Column not specified. ");

      object vObj = null;
      try
        {
        vObj = row[ValueName];
        }
      catch(ArgumentException ex)
        {
        throw new System.Exception("Column '" + ValueName + "' does not exist. ", ex);
        }
      if(vObj == null)
        {
        if(DefaultValue.HasValue) return DefaultValue.Value;
        throw new System.Exception("Cell '" + ValueName + "' has no value object. ");
        }

      // From here on, the nullable default covers only null and DBNull cells. A present value of
      // any other type throws whatever the default is.
      Type type = vObj.GetType();
      if(type == Type_DBNull)
        {
        if(DefaultValue.HasValue) return DefaultValue.Value;
        throw new System.Exception("Cell '" + ValueName + "' has a nonexistent value. ");
        }
      // No text parsing is done, so a string cell holding date text is rejected because its type
      // is String, not DateTime.
      if(type != Type_DateTime) throw new System.Exception("Unable to parse " + type + " '" + ValueName + "' value as a DateTime value ");

      DateTime dRet;
      try
        {
        dRet = (DateTime)vObj;
        }
      catch(Exception ex)
        {
        throw new System.Exception("Cell '" + ValueName + "' has a non-parsable value. ", ex);
        }

      return dRet;
      }
    /// <summary>
    ///   Returns the cell's value as a boolean. 
    /// </summary>
    /// <param name="row"></param>
    /// <param name="ValueName"></param>
    /// <param name="DefaultValue"></param>
    /// <returns></returns>
    public static bool ToBool(DataRow row, string ValueName, bool? DefaultValue)
      {
      if(row == null) throw new ArgumentNullException("Row not specified. ");
      if(String.IsNullOrEmpty(ValueName)) throw new ArgumentNullException("Column not specified. ");

      object val = null;
      try
        {
        val = row[ValueName];
        }
      catch(ArgumentException ex)
        {
        throw new System.Exception("Column '" + ValueName + "' does not exist. ", ex);
        }
      if(val == null)
        {
        if(DefaultValue.HasValue) return DefaultValue.Value;
        throw new System.Exception("Cell '" + ValueName + "' has no value object. ");
        }
      if(val.GetType() == Type_DBNull)
        {
        if(DefaultValue.HasValue) return DefaultValue.Value;
        throw new System.Exception("Cell '" + ValueName + "' has a nonexistent value. ");
        }
      // The cell is converted through its ToString text. A stored bool true becomes "True" and
      // parses back, while a numeric 1 becomes "1", which Boolean.Parse rejects and the catch
      // reports as non-parsable.
      string sValue = val.ToString();
      if(String.IsNullOrEmpty(sValue))
        {
        if(DefaultValue.HasValue) return DefaultValue.Value;
        throw new System.Exception("Cell '" + ValueName + "' has no value. ");
        }
      bool bRet = false;
      try
        {
        bRet = Boolean.Parse(sValue);
        }
      catch(Exception ex)
        {
        throw new System.Exception("Cell '" + ValueName + "' has a non-parsable value. ", ex);
        }
      return bRet;
      }
    /// <summary>
    /// Follows the same contract as ToBool, but the text is trimmed first and the strings "1" and
    /// "0" are also accepted, so a cell stored as 1 or 0 converts without error.
    /// </summary>
    public static bool ToBoolean(DataRow row, string ValueName, bool? DefaultValue)
      {
      if(row == null) throw new ArgumentNullException("Row not specified. ");
      if(String.IsNullOrEmpty(ValueName)) throw new ArgumentNullException("Column not specified. ");

      object val = null;
      try
        {
        val = row[ValueName];
        }
      catch(ArgumentException ex)
        {
        throw new System.Exception("Column '" + ValueName + "' does not exist. ", ex);
        }
      if(val == null)
        {
        if(DefaultValue.HasValue) return DefaultValue.Value;
        throw new System.Exception("Cell '" + ValueName + "' has no value object. ");
        }
      if(val.GetType() == Type_DBNull)
        {
        if(DefaultValue.HasValue) return DefaultValue.Value;
        throw new System.Exception("Cell '" + ValueName + "' has a nonexistent value. ");
        }
      string sValue = val.ToString();
      // Trimming before the empty test means whitespace-only text counts as no value. For example,
      // "  " returns the default or throws 'has no value'.
      if(sValue != null) sValue = sValue.Trim();
      if(String.IsNullOrEmpty(sValue))
        {
        if(DefaultValue.HasValue) return DefaultValue.Value;
        throw new System.Exception("Cell '" + ValueName + "' has no value. ");
        }
      bool bRet = false;
      try
        {
        // These are tested before Boolean.Parse, which only accepts the words true and false. For
        // example, " 1 " trims to "1" and returns true.
        if(sValue == "1") return true;
        if(sValue == "0") return false;
        bRet = Boolean.Parse(sValue);
        }
      catch(Exception ex)
        {
        throw new System.Exception("Cell '" + ValueName + "' has a non-parsable value. ", ex);
        }
      return bRet;
      }
    /// <summary>
    ///   Returns the cell's value as an integer. 
    /// </summary>
    /// <param name="row"></param>
    /// <param name="ValueName"></param>
    /// <param name="DefaultValue"></param>
    /// <param name="MinValue"></param>
    /// <returns></returns>
    public static int ToInt(DataRow row, string ValueName, int? DefaultValue, int? MinValue)
      {
      // Both nullable ints are widened to nullable long so the 64-bit getter does the work. Null
      // stays null, which keeps the throw-on-missing behaviour.
      long? lMinVar = (MinValue == null ? (long?)null : (long)MinValue);
      long? lDefVar = (DefaultValue == null ? (long?)null : (long)DefaultValue);
      // A stored value outside the int range throws an OverflowException.
      return checked((int)ToInt64(row, ValueName, lDefVar, lMinVar));
      }
    /// <summary>
    /// Behaves like ToInt except that MinValue may be omitted. The minimum test runs on the 64-bit
    /// value before the checked narrowing: with MinValue 0, "-5" fails the minimum test, while a
    /// value above int.MaxValue passes it and then overflows.
    /// </summary>
    public static int ToInt32(DataRow row, string ValueName, int? DefaultValue, int? MinValue = null)
    {
        long? lMinVar = (MinValue == null ? (long?)null : (long)MinValue);
        long? lDefVar = (DefaultValue == null ? (long?)null : (long)DefaultValue);
        return checked((int)ToInt64(row, ValueName, lDefVar, lMinVar));
    }
    /// <summary>
    /// Unlike the other integer getters, a DBNull cell returns null whatever DefaultValue is. A
    /// null reference or empty text returns DefaultValue or throws, and the text is parsed directly
    /// as int.
    /// </summary>
    public static int? ToNullableInt32(DataRow row, string ValueName, int? DefaultValue, int? MinValue)
    {
        if (row == null) throw new ArgumentNullException("Row not specified. ");
        if (String.IsNullOrEmpty(ValueName)) throw new ArgumentNullException("Column not specified. ");

        object val = null;
        try
        {
            val = row[ValueName];
        }
        catch (ArgumentException ex)
        {
            throw new System.Exception("Column '" + ValueName + "' does not exist. ", ex);
        }
        if (val == null)
        {
            if (DefaultValue.HasValue) return DefaultValue.Value;
            throw new System.Exception("Cell '" + ValueName + "' has no value object. ");
        }
        if (val.GetType() == Type_DBNull) return null;
        string sValue = val.ToString();
        if (String.IsNullOrEmpty(sValue))
        {
            if (DefaultValue.HasValue) return DefaultValue.Value;
            throw new System.Exception("Cell '" + ValueName + "' has no value. ");
        }
        int iRet;
        try
        {
            // Because int.Parse is used directly, a value outside the int range lands in the catch
            // and is reported as non-parsable, rather than escaping as an OverflowException as it
            // does in ToInt32.
            iRet = int.Parse(sValue);
        }
        catch (Exception ex)
        {
            throw new System.Exception("Cell '" + ValueName + "' has a non-parsable value. ", ex);
        }
        // The minimum is inclusive: with MinValue 1, "1" passes and "0" throws.
        if (MinValue.HasValue && iRet < MinValue.Value) throw new Exception("'" + ValueName + "' is less less than " + MinValue.Value.ToString() + ". ");
        return iRet;
    }
        /// <summary>
        /// Forwards all arguments unchanged to ToInt64.
        /// </summary>
        public static long ToLong(DataRow row, string ValueName, long? DefaultValue, long? MinValue)
      {
      return ToInt64(row, ValueName, DefaultValue, MinValue);
      }
    /// <summary>
    /// Shared implementation behind ToInt, ToInt32 and ToLong. Null and DBNull cells and empty text
    /// fall back to DefaultValue when it is set and throw otherwise.
    /// </summary>
    public static long ToInt64(DataRow row, string ValueName, long? DefaultValue, long? MinValue)
      {
      if(row == null) throw new ArgumentNullException("Row not specified. ");
      if(String.IsNullOrEmpty(ValueName)) throw new ArgumentNullException("Column not specified. ");

      object val = null;
      try
        {
        val = row[ValueName];
        }
      catch(ArgumentException ex)
        {
        throw new System.Exception("Column '" + ValueName + "' does not exist. ", ex);
        }
      if(val == null)
        {
        if(DefaultValue.HasValue) return DefaultValue.Value;
        throw new System.Exception("Cell '" + ValueName + "' has no value object. ");
        }
      if(val.GetType() == Type_DBNull)
        {
        if(DefaultValue.HasValue) return DefaultValue.Value;
        throw new System.Exception("Cell '" + ValueName + "' has a nonexistent value. ");
        }
      // Any stored type is accepted as long as its text form parses, so a string cell "42" works
      // as well as an integer cell 42.
      string sValue = val.ToString();
      if(String.IsNullOrEmpty(sValue))
        {
        if(DefaultValue.HasValue) return DefaultValue.Value;
        throw new System.Exception("Cell '" + ValueName + "' has no value. ");
        }
      long iRet;
      try
        {
        // long.Parse uses the default integer style with the current culture. "42" and " 42 "
        // parse, while text such as "5.0" from a decimal cell, or a grouped "1,000", fails and is
        // rethrown as non-parsable with the original as inner exception.
        iRet = long.Parse(sValue);
        }
      catch(Exception ex)
        {
        throw new System.Exception("Cell '" + ValueName + "' has a non-parsable value. ", ex);
        }
      // The minimum applies only to parsed values; a DefaultValue returned above is never compared
      // with MinValue.
      if(MinValue.HasValue && iRet < MinValue.Value) throw new Exception("'" + ValueName + "' is less less than " + MinValue.Value.ToString() + ". ");
      return iRet;
      }
    /// <summary>
    ///   Returns the cell's value as an integer. 
    /// </summary>
    /// <param name="row"></param>
    /// <param name="ValueName"></param>
    /// <param name="DefaultValue"></param>
    /// <returns></returns>
    public static uint ToUint(DataRow row, string ValueName, uint? DefaultValue)
      {
      // The nullable conversion keeps null as null and otherwise widens without loss, so the
      // missing-value rules of ToUInt64 carry over unchanged.
      ulong? lDefVar = ((ulong?)DefaultValue);
      // A value above uint.MaxValue throws an OverflowException.
      return checked((uint)ToUInt64(row, ValueName, lDefVar));
      }
    /// <summary>
    /// Behaves the same as ToUint. The unsigned getters take no minimum value.
    /// </summary>
    public static uint ToUInt32(DataRow row, string ValueName, uint? DefaultValue)
      {
      ulong? lDefVar = ((ulong?)DefaultValue);
      return checked((uint)ToUInt64(row, ValueName, lDefVar));
      }
    /// <summary>
    ///   Returns the cell's value as an integer. 
    /// </summary>
    /// <param name="row"></param>
    /// <param name="ValueName"></param>
    /// <param name="DefaultValue"></param>
    /// <returns></returns>
    public static ulong ToUlong(DataRow row, string ValueName, ulong? DefaultValue)
      {
      // Forwards all arguments unchanged to ToUInt64.
      return ToUInt64(row, ValueName, DefaultValue);
      }
    public static ulong ToUInt64(DataRow row, string ValueName, ulong? DefaultValue)
      {
      if(row == null) throw new ArgumentNullException("Row not specified. ");
      if(String.IsNullOrEmpty(ValueName)) throw new ArgumentNullException("Column not specified. ");

      object val = null;
      try
        {
        val = row[ValueName];
        }
      catch(ArgumentException ex)
        {
        throw new System.Exception("Column '" + ValueName + "' does not exist. ", ex);
        }
      if(val == null)
        {
        if(DefaultValue.HasValue) return DefaultValue.Value;
        throw new System.Exception("Cell '" + ValueName + "' has no value object. ");
        }
      if(val.GetType() == Type_DBNull)
        {
        if(DefaultValue.HasValue) return DefaultValue.Value;
        throw new System.Exception("Cell '" + ValueName + "' has a nonexistent value. ");
        }
      string sValue = val.ToString();
      if(String.IsNullOrEmpty(sValue))
        {
        if(DefaultValue.HasValue) return DefaultValue.Value;
        throw new System.Exception("Cell '" + ValueName + "' has no value. ");
        }
      ulong uRet;
      try
        {
        // Format errors and overflow both land in the catch, for example "-1" or a number above
        // ulong.MaxValue, and are rethrown as non-parsable.
        uRet = ulong.Parse(sValue);
        }
      catch(Exception ex)
        {
        throw new System.Exception("Cell '" + ValueName + "' has a non-parsable value. ", ex);
        }
      return uRet;
      }
    /// <summary>
    ///   Returns the cell's value as a version. 
    /// </summary>
    /// <param name="row"></param>
    /// <param name="ValueName"></param>
    /// <param name="DefaultValue"></param>
    /// <returns></returns>
    public static Version ToVersion(DataRow row, string ValueName, Version DefaultValue)
      {
      if(row == null) throw new ArgumentNullException("Row not specified. ");
      if(String.IsNullOrEmpty(ValueName)) throw new ArgumentNullException("Column not specified. ");

      object val = null;
      try
        {
        val = row[ValueName];
        }
      catch(ArgumentException ex)
        {
        throw new System.Exception("Column '" + ValueName + "' does not exist. ", ex);
        }
      if(val == null)
        {
        // As in ToString, a null DefaultValue marks the cell as required, so each missing case
        // below throws.
        if(DefaultValue != null) return DefaultValue;
        throw new System.Exception("Cell '" + ValueName + "' has no value object. ");
        }
      if(val.GetType() == Type_DBNull)
        {
        if(DefaultValue != null) return DefaultValue;
        throw new System.Exception("Cell '" + ValueName + "' has a nonexistent value. ");
        }
      string sValue = val.ToString();
      if(String.IsNullOrEmpty(sValue))
        {
        if(DefaultValue != null) return DefaultValue;
        throw new System.Exception("Cell '" + ValueName + "' has no value. ");
        }
      Version vRet;
      try
        {
        vRet = Version.Parse(sValue);
        }
      catch(Exception ex)
        {
        throw new System.Exception("Cell '" + ValueName + "' has a non-parsable value. ", ex);
        }
      return vRet;
      }
    /// <summary>
    ///   Returns the cell's value as a version. 
    /// </summary>
    /// <param name="row"></param>
    /// <param name="ValueName"></param>
    /// <param name="DefaultValue"></param>
    /// <returns></returns>
    public static Version ToVersionAllowNull(DataRow row, string ValueName, Version DefaultValue)
      {
      if(row == null) throw new ArgumentNullException("Row not specified. ");
      if(String.IsNullOrEmpty(ValueName)) throw new ArgumentNullException("Column not specified. ");

      object val = null;
      try
        {
        val = row[ValueName];
        }
      catch(ArgumentException ex)
        {
        throw new System.Exception("Column '" + ValueName + "' does not exist. ", ex);
        }
      // Missing, DBNull and empty cells all return DefaultValue even when it is null, so this
      // getter does not throw for absent data. Only unparsable text still throws.
      if(val == null) return DefaultValue;
      if(val.GetType() == Type_DBNull) return DefaultValue;
      string sValue = val.ToString();
      if(String.IsNullOrEmpty(sValue)) return DefaultValue;
      Version vRet;
      try
        {
        vRet = Version.Parse(sValue);
        }
      catch(Exception ex)
        {
        throw new System.Exception("Cell '" + ValueName + "' has a non-parsable value. ", ex);
        }
      return vRet;
      }
    #endregion Get
    #region Set
    /// <summary>
    /// Assigns the object unchanged to the named column, so the row's own type checks and
    /// conversions decide whether it is accepted.
    /// </summary>
    public static void SetObject(DataRow row, string FieldName, object FieldValue)
      {
      try
        {
        // The guards sit inside the try, so their ArgumentNullException is also caught and
        // rethrown by the catch below.
        if(row == null) throw new ArgumentNullException("Row not specified. ");
        if(String.IsNullOrEmpty(FieldName)) throw new ArgumentNullException("Column not specified. ");

        row[FieldName] = FieldValue;
        }
      catch(Exception ex)
        {
        // The new exception carries the original message text but no inner exception. A null
        // FieldValue appears as nothing in the message.
        throw new System.Exception("Unable to set row[" + FieldName + "] = " + FieldValue + ". " + ex.Message);
        }
      }
    /// <summary>
    /// The bool, integer and Version setters all end here, so their values reach the row as text
    /// rather than as typed objects.
    /// </summary>
    public static void SetString(DataRow row, string FieldName, string FieldValue)
      {
      try
        {
        if(row == null) throw new ArgumentNullException("Row not specified. ");
        if(String.IsNullOrEmpty(FieldName)) throw new ArgumentNullException("Column not specified. ");

        row[FieldName] = FieldValue;
        }
      catch(Exception ex)
        {
        throw new System.Exception("Unable to set row[" + FieldName + "] = " + FieldValue + ". " + ex.Message);
        }
      }
    public static void SetDateTime(DataRow row, string FieldName, DateTime FieldValue)
      {
      try
        {
        if(row == null) throw new ArgumentNullException("Row not specified. ");
        if(String.IsNullOrEmpty(FieldName)) throw new ArgumentNullException("Column not specified. ");

        // The DateTime is assigned as a boxed value, not as text, which matches ToDateTime
        // accepting only a stored DateTime object.
        row[FieldName] = FieldValue;
        }
      catch(Exception ex)
        {
        throw new System.Exception("Unable to set row[" + FieldName + "] = " + FieldValue + ". " + ex.Message);
        }
      }
    public static void SetBool(DataRow row, string FieldName, bool FieldValue)
      {
      // bool.ToString gives "True" or "False", which both ToBool and ToBoolean parse back.
      SetString(row, FieldName, FieldValue.ToString());
      }
    public static void SetBoolean(DataRow row, string FieldName, bool FieldValue)
      {
      SetString(row, FieldName, FieldValue.ToString());
      }
    public static void SetInt(DataRow row, string FieldName, int FieldValue)
      {
      // The decimal text of the number is stored; for example, -42 becomes "-42", which ToInt64
      // parses back. The column itself must accept or convert the string.
      SetString(row, FieldName, FieldValue.ToString());
      }
    public static void SetInt32(DataRow row, string FieldName, int FieldValue)
      {
      SetString(row, FieldName, FieldValue.ToString());
      }
    public static void SetLong(DataRow row, string FieldName, long FieldValue)
      {
      SetString(row, FieldName, FieldValue.ToString());
      }
    public static void SetInt64(DataRow row, string FieldName, long FieldValue)
      {
      SetString(row, FieldName, FieldValue.ToString());
      }
    public static void SetUint(DataRow row, string FieldName, uint FieldValue)
      {
      SetString(row, FieldName, FieldValue.ToString());
      }
    public static void SetUInt32(DataRow row, string FieldName, uint FieldValue)
      {
      SetString(row, FieldName, FieldValue.ToString());
      }
    public static void SetUlong(DataRow row, string FieldName, ulong FieldValue)
      {
      SetString(row, FieldName, FieldValue.ToString());
      }
    public static void SetUInt64(DataRow row, string FieldName, ulong FieldValue)
      {
      SetString(row, FieldName, FieldValue.ToString());
      }
    public static void SetVersion(DataRow row, string FieldName, Version FieldValue)
      {
      // A null Version is written as an empty string, which ToVersion and ToVersionAllowNull read
      // back as no value and answer with their default.
      string sTemp = (FieldValue == null ? "" : FieldValue.ToString());
      SetString(row, FieldName, sTemp);
      }
    #endregion Set
    }
  }
