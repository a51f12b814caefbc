/*
 * Wraps one DataRow and treats it as existing only when the row is non-null and holds at least one
 * value.
 */
using System.Data;

namespace UtilityCommon
{
    public class BaseDataRow
    {
        public DataRow row { get; private set; }

        public bool Exists
        {
            get
            {
                if (row != null && row.ItemArray != null && (row.ItemArray.Length != 0)) { return true; }
                return false;
            }
        }
        public BaseDataRow(DataRow _row)
        {
            row = _row;
        }
    }
}
