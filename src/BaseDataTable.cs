/*
 * Wraps a DataTable for derived classes. It builds columns and a primary key from DBColumnInfo
 * descriptions, then creates, adds, deletes and looks up rows by a single or composite key.
 * Problems are reported through a static message event shared by every instance. Row creation,
 * Contains and the finds report a failure and return null or false, while AddRow and DeleteRow
 * throw. Columns and their primary key must be created before keyed adds and finds can succeed,
 * because those searches depend on the table's PrimaryKey.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UtilityCommon
{
    /// <summary>
    /// Encapsulates functions used to maintain relevant dataset tables
    /// </summary>
    public class BaseDataTable
    {
        /// <summary>
        /// Attribute mapping makes a column serialise as an XML attribute instead of an element
        /// when the DataSet is written as XML.
        /// </summary>
        protected const MappingType DataColumnMapping = MappingType.Attribute;
        public DataSet dataSet
        {
            get
            {
                // The owning DataSet comes from the table, so this is null both when there is no
                // table and when the table belongs to no set.
                if (this.dataTable != null) { return this.dataTable.DataSet; }
                return null;
            }
        }
        public DataTable dataTable { get; set; }
        public int nColumns
        {
            get
            {
                // Returns 0 rather than throwing when no table is attached, so callers can test
                // size without a null check.
                if (this.dataTable != null && this.dataTable.Columns != null) { return this.dataTable.Columns.Count; }
                return 0;
            }
        }
        public int nRows
        {
            get
            {
                if (this.dataTable != null && this.dataTable.Rows != null) { return this.dataTable.Rows.Count; }
                return 0;
            }
        }

        public BaseDataTable(DataTable _table)
        {
            this.dataTable = _table;
        }
        protected static DataTable CreateTable(string TableName)
        {
            return new DataTable(TableName);
        }
        protected void CreateColumns(DBColumnInfo[] tableColumns)
        {
            // With no table attached the call does nothing at all.
            if (this.dataTable != null && this.dataTable.Columns != null)
            {
                ArrayList primaryKeys = new ArrayList();
                int nKeysFound;
                foreach (DBColumnInfo item in tableColumns)
                {
                    if (item != null)
                    {
                        // A name that is already present is skipped, so repeating the call adds no
                        // duplicate column, and that column is not counted as a key again.
                        if (!this.dataTable.Columns.Contains(item.name))
                        {
                            DataColumn column = new DataColumn(item.name, item.type);
                            column.AllowDBNull = item.allowDBNulls;
                            column.Unique = item.unique;
                            column.ColumnMapping = item.mapping;
                            this.dataTable.Columns.Add(column);

                            // Keys are gathered in the order of the tableColumns array, so for
                            // columns A(key), B, C(key) the PrimaryKey becomes {A, C}, and
                            // composite searches must pass values in that order.
                            if (item.primaryKey) { primaryKeys.Add(column); }

                            if (item.type == TYPE_DateTime)
                            {
                                // The DateTime mode is set only for DateTime columns that specify
                                // one; others keep the DataColumn default.
                                if (item.dsDateTime.HasValue) { column.DateTimeMode = item.dsDateTime.Value; } 
                            }
                        }
                    }
                }
                nKeysFound = primaryKeys.Count;
                // Setting PrimaryKey replaces the whole key, so it is assigned only when this call
                // created at least one key column; otherwise any existing key is left as it is.
                if (nKeysFound > 0)
                {
                    DataColumn[] keyColumns = new DataColumn[nKeysFound];
                    for (int n = 0; n < nKeysFound; n++) { keyColumns[n] = (DataColumn)primaryKeys[n]; }
                    this.dataTable.PrimaryKey = keyColumns;
                }
            }
        }

        /// <summary>
        /// Builds a row with the table's schema but does not add it; it must still go through
        /// AddRow. Failure is reported and yields null instead of an exception.
        /// </summary>
        protected DataRow _NewRow()
        {
            try
            {
                if (this.dataTable == null) { throw new Exception("Table does not exist. "); }
                return this.dataTable.NewRow();
            }
            catch (Exception ex)
            {
                ShowError("NewRow failed. " + ex.Message);
                return null;
            }
        }
        protected void AddRow(DataRow row, string Key)
        {
            if (this.dataTable == null || this.dataTable.Rows == null) { throw new Exception("Table does not exist. "); }
            if (row == null) { throw new Exception("Row does not exist. "); }
            if (row.ItemArray == null || row.ItemArray.Length == 0) { throw new Exception("Row has no items. "); }
            if (string.IsNullOrEmpty(Key)) { throw new Exception("Search key not specified. "); }
            // Key serves only for this duplicate lookup through the table's single-column primary
            // key; the row is added with whatever values it already holds.
            if (this.Contains(Key)) { throw new Exception("Table already contains {" + Key + "}"); }
            // Rows.Add can still throw, for example on a Unique or key constraint violation, and
            // that exception reaches the caller unchanged.
            this.dataTable.Rows.Add(row);
        }
        protected void AddRow(DataRow row, Object[] Keys)
        {
            try
            {
                if (this.dataTable == null || this.dataTable.Rows == null) { throw new Exception("Table does not exist. "); }
                if (row == null) { throw new Exception("Row does not exist. "); }
                if (row.ItemArray == null || row.ItemArray.Length == 0) { throw new Exception("Row has no items. "); }
                ValidateKeys(Keys);
                // Rows.Contains matches Keys against the primary key columns in their key order.
                if (this.dataTable.Rows.Contains(Keys)) { throw new Exception("Table already contains {" + string.Join(", ", Keys) + "}"); }
                this.dataTable.Rows.Add(row);
            }
            catch (MissingPrimaryKeyException ex)
            {
                // Only a missing primary key is rewrapped, with keys joined by dots: keys {"x", 3}
                // give "Failed to add 'x.3' …". Validation and duplicate errors propagate as
                // thrown.
                throw new Exception(string.Format("Failed to add '{0}' due to a PrimaryKeyException. {1} ", string.Join(".", Keys), ex.Message));
            }
        }
        protected void DeleteRow(DataRow row)
        {
            try
            {
                // A missing table or a null row is silently ignored rather than treated as an
                // error.
                if (this.dataTable != null && this.dataTable.Rows != null && row != null)
                {
                    this.dataTable.Rows.Remove(row);
                }
            }
            catch (Exception ex)
            {
                string err = "Unable to delete row. " + ex.Message;
                ShowError(err);
                // The rethrown exception carries only the message text, so the original exception
                // type and stack are not kept.
                throw new Exception(err);
            }
        }
        public bool Contains(string Key)
        {
            bool bContains = false;
            try
            {
                // These throws are caught below, so a missing table or key gives false plus an
                // error message rather than an exception.
                if (this.dataTable == null || this.dataTable.Rows == null) { throw new Exception("Table does not exist. "); }
                if (string.IsNullOrEmpty(Key)) { throw new Exception("Key not specified. "); }
                if (this.dataTable != null && this.dataTable.Rows != null && !string.IsNullOrEmpty(Key))
                {
                    // A string key only works against a single-column primary key; any failure
                    // here, including a missing key, ends as false.
                    bContains = (this.dataTable.Rows.Contains(Key));
                }
            }
            catch (MissingPrimaryKeyException ex) { ShowError("Contains(" + Key + ") failed. MissingPrimaryKeyException. " + ex.Message); }
            catch (Exception ex) { ShowError("Contains(" + Key + ") failed. " + ex.Message); }
            return bContains;
        }

        public DataRow _FindRow(string Key)
        {
            DataRow row = null;
            try
            {
                if (this.dataTable == null || this.dataTable.Rows == null) { throw new Exception("Table does not exist. "); }
                if (string.IsNullOrEmpty(Key)) { throw new Exception("Key not specified. "); }
                // Find returns null when nothing matches, and errors also end as null, so only the
                // message event tells a failure apart from no match.
                row = this.dataTable.Rows.Find(Key);
            }
            catch (MissingPrimaryKeyException ex) { ShowError(string.Format("Find '{0}' failed. MissingPrimaryKeyException. {1} ", Key, ex.Message)); }
            catch (Exception ex) { ShowError(string.Format("Find '{0}' failed. {1} ", Key, ex.Message)); }
            return row;
        }
        public DataRow _FindRow(Object[] Keys)
        {
            DataRow row = null;
            try
            {
                if (this.dataTable == null || this.dataTable.Rows == null) { throw new Exception("Table does not exist. "); }
                ValidateKeys(Keys);
                // Key values must be given in PrimaryKey column order, for example {A value, C
                // value} for key {A, C}.
                row = this.dataTable.Rows.Find(Keys);
            }
            catch (MissingPrimaryKeyException ex) { ShowError(string.Format("Find 'Keys' failed. MissingPrimaryKeyException. {0} ", ex.Message)); }
            catch (Exception ex) { ShowError(string.Format("Find 'Keys' failed. {0} ", ex.Message)); }
            return row;
        }

        private static void ValidateKeys(Object[] Keys)
        {
            // Rejects a null or empty key array and any null element; callers catch these as
            // ordinary exceptions.
            if (Keys == null || Keys.Length == 0) { throw new Exception("Search key(s) not specified. "); }
            foreach (Object o in Keys)
            {
                if (o == null) { throw new Exception("Search key is null. "); }
            }
        }


        protected static readonly Type TYPE_bool = typeof(bool);
        protected static readonly Type TYPE_Int32 = typeof(Int32);
        protected static readonly Type TYPE_DBNull = typeof(DBNull);
        protected static readonly Type TYPE_DateTime = typeof(DateTime);
        protected static readonly Type TYPE_String = typeof(String);
        protected static readonly Type TYPE_Version = typeof(Version);

        public static readonly string SET_NAME = "Compatibility_Info";
        public delegate void MsgEventHandler(object sender, MsgEventArgs args);
        /// <summary>
        /// Static, so one subscription receives messages from every instance and subclass, and
        /// handlers always get a null sender.
        /// </summary>
        public static event MsgEventHandler MsgEvent;
        protected static void OnMsg(MsgEventArgs args)
        {
            try
            {
                // Copying to a local keeps the delegate from becoming null between the check and
                // the call if a handler unsubscribes meanwhile.
                MsgEventHandler handler = MsgEvent;
                if (handler != null && args != null) { handler(null, args); }
            }
            catch
            {
                // Ignore, configured to feed to messaging form
            }
        }

        // === Helper methods for messaging ===
        protected static void ShowMsg(MsgEventArgs args) { OnMsg(args); }
        /// <summary>
        /// Sends a single space as an Info message so a listener can show it as a blank line.
        /// </summary>
        protected static void ShowLine() { ShowMsg(new MsgEventArgs(MsgCategory.Info, " ")); }
        protected static void ShowInfo(string msg) { ShowMsg(new MsgEventArgs(MsgCategory.Info, msg)); }
        protected static void ShowError(string msg) { ShowMsg(new MsgEventArgs(MsgCategory.Error, msg)); }
        protected static void ShowCaution(string msg) { ShowMsg(new MsgEventArgs(MsgCategory.Caution, msg)); }
        protected static void ShowHint(string msg) { ShowMsg(new MsgEventArgs(MsgCategory.Hint, msg)); }
        /// <summary>
        /// Debug messages are discarded.
        /// </summary>
        protected static void ShowDebug(string msg) { }
        // === Helper methods for messaging ===
    }
}
