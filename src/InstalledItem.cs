/*
 * One installed product entry. ProductsList writes Name as the parameter name, Value as its value
 * and OID as an attribute. Each constructor sets at most one of OID and Version; Version is a
 * public field that can be assigned later.
 */
using System;

namespace UtilityCommon
{
  public class InstalledItem
  {
    public System.Version Version = null;
    public string Name { get; private set; }
    public string Value { get; private set; }
    public string OID { get; private set; }

    public InstalledItem()
		{
			Name = null;
			Value = null;
      OID = null;
      Version = null;
    }

    public InstalledItem(string _name, string _value)
    {
      Name = _name;
      Value = _value;
      OID = null;
      Version = null;
    }
    public InstalledItem(string _name, string _value, string _oid)
    {
      Name = _name;
      Value = _value;
      OID = _oid;
      Version = null;
    }
    public InstalledItem(string _name, string _value, System.Version _version)
    {
      Name = _name;
      Value = _value;
      OID = null;
      Version = _version;
    }

  }
}
