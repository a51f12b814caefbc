/*
 * Holds one table column's schema as read-only properties set once by the constructor: name, CLR
 * type, key, null and uniqueness flags, the MappingType and an optional DataSetDateTime mode that
 * defaults to null.
 */
using System;
using System.Data;

namespace UtilityCommon
  {
  public class DBColumnInfo
    {
    public static bool IsNullOrEmpty(DBColumnInfo[] columns)
      {
      // Null and zero-length arrays both count as empty. Any array with at least one slot returns
      // false, even if that slot holds null.
      if(columns != null && columns.Length > 0) return false;
      return true;
      }
    public string name { get; private set; }
    public Type type { get; private set; }
    public bool primaryKey { get; private set; }
    public bool allowDBNulls { get; private set; }
    public bool unique { get; private set; }
    public MappingType mapping { get; private set; }
    public DataSetDateTime? dsDateTime { get; private set; }

    public DBColumnInfo(string _name, Type _type, bool _primaryKey, bool _allowDBNulls, bool _unique, MappingType _mapping, DataSetDateTime? _dsDateTime = null)
      {
      name = _name;
      type = _type;
      primaryKey = _primaryKey;
      allowDBNulls = _allowDBNulls;
      unique = _unique;
      mapping = _mapping;
      dsDateTime = _dsDateTime;
      }
    }
  }
