/*
 * Maps one row of an OLE DB table keyed by Sys_PK to a list of named eField values, which
 * subclasses read and write through the typed getters and field. Fields are looked up by name
 * without regard to case and are created on first use, so setting a property adds that field to
 * the list. load copies every column of the first matching row and switches to modify mode. addNew
 * clears the stored values and switches to insert mode. update builds an INSERT or UPDATE from the
 * fields that are real columns and, after an insert, reads the new key with @@IDENTITY. Every
 * command uses connection and transaction, and failures go to lastError instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace EDAS.eMSAccess
{
    /// <summary>
    /// One value of a record: a column of the table, or a value the caller attaches with
    /// addField that is not stored (persist false).
    /// </summary>
    public class eField
    {
        public string name;
        /// <summary>
        /// Starts as DBNull, so a field that was never set reads as empty or 0 through the getters
        /// and is left out of an INSERT.
        /// </summary>
        public object value = DBNull.Value;
        public OleDbType type;
        public int size;
        /// <summary>
        /// update writes and addNew clears only fields with persist true. load sets persist back to
        /// true for every column it reads.
        /// </summary>
        public bool persist = true;
    }

    /// <summary>
    /// Base of every entity: one record of a table whose key is Sys_PK. load/loadBySys_PK read a
    /// record, addNew starts a new one, update inserts or updates it and delete removes it. Errors
    /// are kept in lastError and the call returns false.
    /// </summary>
    public class eTable
    {
        /// <summary>
        /// With actInsert, update inserts a new row; with actModify, it updates the row whose key
        /// is sys_PK.
        /// </summary>
        public enum enumobjActions { actInsert, actModify }

        private string tableName;
        private List<eField> fields = new List<eField>();
        /// <summary>
        /// Column names of the table, cached after the first getColumns call. load replaces the
        /// list with the names of the row it read.
        /// </summary>
        private List<string> columns;

        public OleDbConnection connection;
        /// <summary>
        /// Assigned to every command this object creates, so set it before load, update or delete
        /// to run them inside that transaction.
        /// </summary>
        public OleDbTransaction transaction;
        public string lastError = "";
        /// <summary>
        /// 0 for a new record. It is set by load and by a successful insert.
        /// </summary>
        public long sys_PK;
        public enumobjActions currentAction = enumobjActions.actInsert;

        public eTable(string tableName)
        {
            this.tableName = tableName;
        }

        /// <summary>
        /// Reads as an empty string until load, or an insert that generated the GUID, fills the
        /// field.
        /// </summary>
        public string sys_GUID
        {
            get { return getString("Sys_GUID"); }
        }

        /// <summary>
        /// Never returns null: an unknown name is added as a new persist field holding DBNull. For
        /// example, field("rfc") and field("RFC") return the same eField.
        /// </summary>
        public eField field(string name)
        {
            eField f = fields.Find(x => string.Equals(x.name, name, StringComparison.OrdinalIgnoreCase));
            if (f == null)
            {
                f = new eField();
                f.name = name;
                fields.Add(f);
            }
            return f;
        }

        /// <summary>
        /// Overwrites an existing field of the same name. With persist false, the value stays in
        /// memory and update skips it.
        /// </summary>
        public void addField(string name, OleDbType type, int size, object value, bool persist)
        {
            eField f = field(name);
            f.type = type;
            f.size = size;
            f.value = value;
            f.persist = persist;
        }

        public void addNew()
        {
            // Fields with persist false keep their values across addNew.
            foreach (eField f in fields) if (f.persist) f.value = DBNull.Value;
            sys_PK = 0;
            currentAction = enumobjActions.actInsert;
            try
            {
                // Adds an eField for each table column so the getters return defaults. If the
                // columns cannot be read, the error is only recorded in lastError.
                if (connection != null) foreach (string c in getColumns()) field(c);
            }
            catch (Exception e) { lastError = e.Message; }
        }

        public bool loadBySys_PK(long pk)
        {
            return load("Sys_PK=?", pk);
        }

        /// <summary>Loads the first record that matches the condition, whose ? take values in turn; false when none does.</summary>
        public bool load(string where, params object[] values)
        {
            try
            {
                // The condition is pasted into the SQL. The values are bound in order to its ?
                // markers, because OLE DB parameters are positional.
                OleDbCommand cmd = command("SELECT * FROM [" + tableName + "] WHERE " + where);
                foreach (object v in values) cmd.Parameters.AddWithValue("?", v);
                using (OleDbDataReader r = cmd.ExecuteReader())
                {
                    // When no row matches, the fields and currentAction are left as they were.
                    if (!r.Read()) return false;
                    columns = new List<string>();
                    for (int i = 0; i < r.FieldCount; i++)
                    {
                        columns.Add(r.GetName(i));
                        eField f = field(r.GetName(i));
                        f.value = r.GetValue(i);
                        f.persist = true;
                    }
                }
                // The key read here decides which row update and delete affect.
                sys_PK = getLong("Sys_PK");
                currentAction = enumobjActions.actModify;
                return true;
            }
            catch (Exception e) { lastError = e.Message; return false; }
        }

        /// <summary>
        /// Inserts a new record (sys_PK then holds its key) or updates the loaded one. A new
        /// record gets Sys_GUID and Sys_DTCreated, and every save Sys_TimeStamp, where the table
        /// has them.
        /// </summary>
        public bool update()
        {
            try
            {
                List<string> cols = getColumns();
                bool insert = currentAction == enumobjActions.actInsert;
                DateTime now = DateTime.Now;
                // Truncates to whole seconds: 10:15:30.750 becomes 10:15:30.
                now = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
                // Filled only on insert and only when still empty, so a GUID set by the caller is
                // kept. The generated value is 32 hex digits in upper case, without dashes.
                if (insert && has(cols, "Sys_GUID") && field("Sys_GUID").value is DBNull) field("Sys_GUID").value = Guid.NewGuid().ToString("N").ToUpper();
                if (insert && has(cols, "Sys_DTCreated") && field("Sys_DTCreated").value is DBNull) field("Sys_DTCreated").value = now;
                if (has(cols, "Sys_TimeStamp")) field("Sys_TimeStamp").value = now;
                // Keeps persist fields that are real columns, but never Sys_PK. On insert, null
                // values are skipped and those columns are left to the database. On update, null
                // values are written as DBNull, so clearing a property clears the column.
                List<eField> values = fields.FindAll(f => f.persist && has(cols, f.name)
                    && !string.Equals(f.name, "Sys_PK", StringComparison.OrdinalIgnoreCase) && !(insert && (f.value == null || f.value is DBNull)));
                string sql;
                if (insert)
                    sql = "INSERT INTO [" + tableName + "] (" + string.Join(",", values.ConvertAll(f => "[" + f.name + "]"))
                        + ") VALUES (" + string.Join(",", values.ConvertAll(f => "?")) + ")";
                else
                    sql = "UPDATE [" + tableName + "] SET " + string.Join(",", values.ConvertAll(f => "[" + f.name + "]=?")) + " WHERE Sys_PK=?";
                OleDbCommand cmd = command(sql);
                foreach (eField f in values) cmd.Parameters.AddWithValue("?", f.value ?? DBNull.Value);
                // The last parameter fills the WHERE Sys_PK=? after all the SET values.
                if (!insert) cmd.Parameters.AddWithValue("?", sys_PK);
                cmd.ExecuteNonQuery();
                if (insert)
                {
                    // @@IDENTITY returns the last identity generated on this connection, so it
                    // must run right after the INSERT, on the same connection and transaction.
                    sys_PK = Convert.ToInt64(command("SELECT @@IDENTITY").ExecuteScalar());
                    field("Sys_PK").value = sys_PK;
                    // A second update on this object now modifies the row that was just inserted.
                    currentAction = enumobjActions.actModify;
                }
                return true;
            }
            catch (Exception e) { lastError = e.Message; return false; }
        }

        /// <summary>
        /// Deletes using sys_PK as it stands, and leaves the fields and currentAction unchanged.
        /// </summary>
        public bool delete()
        {
            try
            {
                OleDbCommand cmd = command("DELETE FROM [" + tableName + "] WHERE Sys_PK=?");
                cmd.Parameters.AddWithValue("?", sys_PK);
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception e) { lastError = e.Message; return false; }
        }

        protected string getString(string name)
        {
            object v = field(name).value;
            // Null and DBNull read as an empty string. The other getters read them as 0, false or
            // DateTime.MinValue in the same way.
            return v == null || v is DBNull ? "" : Convert.ToString(v);
        }

        protected long getLong(string name)
        {
            object v = field(name).value;
            return v == null || v is DBNull ? 0 : Convert.ToInt64(v);
        }

        protected int getInt(string name)
        {
            // A narrowing cast: the long is not checked against the int range.
            return (int)getLong(name);
        }

        protected double getDouble(string name)
        {
            object v = field(name).value;
            return v == null || v is DBNull ? 0 : Convert.ToDouble(v);
        }

        protected bool getBool(string name)
        {
            object v = field(name).value;
            return v != null && !(v is DBNull) && Convert.ToBoolean(v);
        }

        protected DateTime getDate(string name)
        {
            object v = field(name).value;
            return v == null || v is DBNull ? DateTime.MinValue : Convert.ToDateTime(v);
        }

        private OleDbCommand command(string sql)
        {
            OleDbCommand cmd = connection.CreateCommand();
            cmd.Transaction = transaction;
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = sql;
            return cmd;
        }

        private List<string> getColumns()
        {
            if (columns != null) return columns;
            List<string> c = new List<string>();
            // WHERE 1=0 returns no rows but still gives the column names.
            using (OleDbDataReader r = command("SELECT * FROM [" + tableName + "] WHERE 1=0").ExecuteReader())
                for (int i = 0; i < r.FieldCount; i++) c.Add(r.GetName(i));
            columns = c;
            return c;
        }

        /// <summary>
        /// Compares without regard to case, the same way field looks up names.
        /// </summary>
        private static bool has(List<string> cols, string name)
        {
            return cols.Exists(c => string.Equals(c, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
