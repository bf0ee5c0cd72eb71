// Stand-in for the Jet OLE DB provider: commands, "?" parameters bound by position, readers
// and the data adapter, run by SQLite on the Jet SQL translated by JetSql.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbCommand : DbCommand
    {
        private OleDbConnection connection;
        private OleDbTransaction transaction;
        private OleDbParameterCollection parameters = new OleDbParameterCollection();

        public OleDbCommand() { }
        public OleDbCommand(string commandText) { CommandText = commandText; }
        public OleDbCommand(string commandText, OleDbConnection connection) { CommandText = commandText; this.connection = connection; }

        public override string CommandText { get; set; }
        /// <summary>
        /// The value is stored but never used, where the real OleDbCommand passes it to the
        /// provider and defaults to 30 seconds.
        /// </summary>
        public override int CommandTimeout { get; set; }
        /// <summary>
        /// The value is ignored and every command runs as plain text, unlike OleDb, which also
        /// handles StoredProcedure and TableDirect.
        /// </summary>
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new OleDbConnection Connection { get { return connection; } set { connection = value; } }
        protected override DbConnection DbConnection { get { return connection; } set { connection = (OleDbConnection)value; } }

        public new OleDbTransaction Transaction { get { return transaction; } set { transaction = value; } }
        protected override DbTransaction DbTransaction { get { return transaction; } set { transaction = (OleDbTransaction)value; } }

        public new OleDbParameterCollection Parameters { get { return parameters; } }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
        protected override DbParameter CreateDbParameter() { return new OleDbParameter(); }

        /// <summary>
        /// Both do nothing here; the real OleDbCommand asks the provider to cancel or prepare the
        /// command.
        /// </summary>
        public override void Cancel() { }
        public override void Prepare() { }

        private SqliteCommand build()
        {
            if (connection == null || connection.inner == null) throw new InvalidOperationException("La conexión no está abierta.");
            SqliteCommand c = connection.inner.CreateCommand();
            c.CommandText = JetSql.Translate(CommandText);
            // With no Transaction set, the command joins the connection's pending transaction. The
            // real OleDbCommand throws InvalidOperationException in that case.
            OleDbTransaction t = transaction ?? connection.pending;
            if (t != null && t.inner != null && t.inner.Connection != null) c.Transaction = t.inner;
            foreach (OleDbParameter p in parameters.list)
                c.Parameters.Add(new SqliteParameter((string)null, p.Value ?? DBNull.Value));
            return c;
        }

        public override int ExecuteNonQuery()
        {
            using (SqliteCommand c = build()) return c.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            using (OleDbDataReader r = ExecuteReader())
                return r.Read() && r.FieldCount > 0 ? r.GetValue(0) : null;
        }

        public new OleDbDataReader ExecuteReader() { return ExecuteReader(CommandBehavior.Default); }
        public new OleDbDataReader ExecuteReader(CommandBehavior behavior) { return (OleDbDataReader)ExecuteDbDataReader(behavior); }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return new OleDbDataReader(build());
        }
    }

    public sealed class OleDbParameter : DbParameter
    {
        public OleDbParameter() { }
        public OleDbParameter(string name, object value) { ParameterName = name; Value = value; }

        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; }
        public override object Value { get; set; }
        public override void ResetDbType() { }
    }

    /// <summary>Parameters bind to the "?" markers in the order they were added; names are ignored.</summary>
    public sealed class OleDbParameterCollection : DbParameterCollection
    {
        internal List<OleDbParameter> list = new List<OleDbParameter>();

        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            OleDbParameter p = new OleDbParameter(parameterName, value);
            list.Add(p);
            return p;
        }

        public override int Count { get { return list.Count; } }
        public override object SyncRoot { get { return list; } }
        public override int Add(object value) { list.Add((OleDbParameter)value); return list.Count - 1; }
        public override void AddRange(Array values) { foreach (object v in values) Add(v); }
        public override void Clear() { list.Clear(); }
        public override bool Contains(object value) { return list.Contains(value as OleDbParameter); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)list).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return list.GetEnumerator(); }
        public override int IndexOf(object value) { return list.IndexOf(value as OleDbParameter); }
        public override int IndexOf(string parameterName) { return list.FindIndex(p => p.ParameterName == parameterName); }
        public override void Insert(int index, object value) { list.Insert(index, (OleDbParameter)value); }
        public override void Remove(object value) { list.Remove(value as OleDbParameter); }
        public override void RemoveAt(int index) { list.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { list.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return list[index]; }
        protected override DbParameter GetParameter(string parameterName) { return list[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { list[index] = (OleDbParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { list[IndexOf(parameterName)] = (OleDbParameter)value; }
    }

    /// <summary>
    /// The rows of a query, read at once. SQLite keeps no type for a computed column, so those
    /// get the type Jet gives them: dates (as stored) become DateTime, and a column of whole and
    /// fractional numbers is Double throughout.
    /// </summary>
    public sealed class OleDbDataReader : DbDataReader
    {
        private static readonly Regex dateText = new Regex(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}(\.\d+)?$");
        private string[] names;
        private Type[] types;
        private DataTable schema;
        private List<object[]> rows = new List<object[]>();
        private int current = -1, affected;
        private bool closed;

        /// <summary>
        /// The whole result is read into memory before the constructor returns, where the real
        /// OleDbDataReader streams rows from the provider as Read is called.
        /// </summary>
        internal OleDbDataReader(SqliteCommand command)
        {
            using (command)
            using (SqliteDataReader r = command.ExecuteReader())
            {
                int n = r.FieldCount;
                names = new string[n];
                types = new Type[n];
                schema = r.GetSchemaTable();
                // SQLite may number a repeated name ("Nombre:1"); as Jet does, a name that several
                // columns share is qualified by its table instead.
                for (int i = 0; i < n; i++) { names[i] = Regex.Replace(r.GetName(i), @":\d+$", ""); types[i] = r.GetFieldType(i); }
                string[] given = (string[])names.Clone();
                for (int i = 0; i < n; i++)
                    if (Array.FindAll(given, x => string.Equals(x, given[i], StringComparison.OrdinalIgnoreCase)).Length > 1 && !(schema.Rows[i]["BaseTableName"] is DBNull))
                        names[i] = schema.Rows[i]["BaseTableName"] + "." + given[i];
                while (r.Read())
                {
                    object[] v = new object[n];
                    r.GetValues(v);
                    rows.Add(v);
                }
                affected = r.RecordsAffected;
                for (int i = 0; i < n; i++)
                    if (string.IsNullOrEmpty(r.GetDataTypeName(i))) computedType(i);
            }
            foreach (DataColumn c in schema.Columns) c.ReadOnly = false;
            for (int i = 0; i < types.Length; i++) { schema.Rows[i]["DataType"] = types[i]; schema.Rows[i]["ColumnName"] = names[i]; }
        }

        private void computedType(int i)
        {
            bool dates = true, doubles = false;
            Type first = null;
            foreach (object[] row in rows)
            {
                object v = row[i];
                if (v is DBNull) continue;
                if (first == null) first = v.GetType();
                dates &= v is string && dateText.IsMatch((string)v);
                doubles |= v is double;
            }
            if (first == null) return;
            types[i] = dates ? typeof(DateTime) : doubles && first != typeof(string) ? typeof(double) : first;
            foreach (object[] row in rows)
                if (!(row[i] is DBNull)) row[i] = dates ? DateTime.Parse((string)row[i], CultureInfo.InvariantCulture) : Convert.ChangeType(row[i], types[i], CultureInfo.InvariantCulture);
        }

        public override int Depth { get { return 0; } }
        public override int FieldCount { get { return names.Length; } }
        public override bool HasRows { get { return rows.Count > 0; } }
        public override bool IsClosed { get { return closed; } }
        public override int RecordsAffected { get { return affected; } }
        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override bool Read() { return ++current < rows.Count; }
        public override bool NextResult() { return false; }
        /// <summary>
        /// Only sets a flag, so values can still be read afterwards. The real reader throws
        /// InvalidOperationException once it is closed.
        /// </summary>
        public override void Close() { closed = true; }
        public override string GetName(int ordinal) { return names[ordinal]; }
        public override int GetOrdinal(string name)
        {
            int i = Array.FindIndex(names, x => string.Equals(x, name, StringComparison.OrdinalIgnoreCase));
            if (i < 0) throw new IndexOutOfRangeException(name);
            return i;
        }
        public override string GetDataTypeName(int ordinal) { return types[ordinal].Name; }
        public override Type GetFieldType(int ordinal) { return types[ordinal]; }
        public override DataTable GetSchemaTable() { return schema; }
        public override object GetValue(int ordinal) { return rows[current][ordinal]; }
        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            Array.Copy(rows[current], values, n);
            return n;
        }
        public override bool IsDBNull(int ordinal) { return GetValue(ordinal) is DBNull; }
        public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal)); }
        public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
        public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
        public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal)); }
        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal)); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal)); }
        public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal)); }
        public override Guid GetGuid(int ordinal) { return (Guid)GetValue(ordinal); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
        public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal)); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            byte[] b = (byte[])GetValue(ordinal);
            if (buffer == null) return b.Length;
            int n = (int)Math.Max(0, Math.Min(length, b.Length - dataOffset));
            Array.Copy(b, dataOffset, buffer, bufferOffset, n);
            return n;
        }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            char[] c = GetString(ordinal).ToCharArray();
            if (buffer == null) return c.Length;
            int n = (int)Math.Max(0, Math.Min(length, c.Length - dataOffset));
            Array.Copy(c, dataOffset, buffer, bufferOffset, n);
            return n;
        }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
    }

    public sealed class OleDbDataAdapter : DbDataAdapter
    {
        public OleDbDataAdapter() { }
        public OleDbDataAdapter(OleDbCommand selectCommand) { SelectCommand = selectCommand; }

        public new OleDbCommand SelectCommand
        {
            get { return (OleDbCommand)base.SelectCommand; }
            set { base.SelectCommand = value; }
        }
    }
}
