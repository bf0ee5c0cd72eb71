// Stand-in for the Jet OLE DB provider: commands, "?" parameters bound by position, readers
// and the data adapter, run by SQLite on the Jet SQL translated by JetSql.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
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
        public override int CommandTimeout { get; set; }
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

        public override void Cancel() { }
        public override void Prepare() { }

        private SqliteCommand build()
        {
            if (connection == null || connection.inner == null) throw new InvalidOperationException("La conexión no está abierta.");
            SqliteCommand c = connection.inner.CreateCommand();
            c.CommandText = JetSql.Translate(CommandText);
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
            using (SqliteCommand c = build()) return c.ExecuteScalar();
        }

        public new OleDbDataReader ExecuteReader() { return ExecuteReader(CommandBehavior.Default); }
        public new OleDbDataReader ExecuteReader(CommandBehavior behavior) { return (OleDbDataReader)ExecuteDbDataReader(behavior); }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            SqliteCommand c = build();
            return new OleDbDataReader(c, c.ExecuteReader(behavior));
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

    public sealed class OleDbDataReader : DbDataReader
    {
        private SqliteCommand command;
        private SqliteDataReader r;

        internal OleDbDataReader(SqliteCommand command, SqliteDataReader reader) { this.command = command; r = reader; }

        public override int Depth { get { return r.Depth; } }
        public override int FieldCount { get { return r.FieldCount; } }
        public override bool HasRows { get { return r.HasRows; } }
        public override bool IsClosed { get { return r.IsClosed; } }
        public override int RecordsAffected { get { return r.RecordsAffected; } }
        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override bool Read() { return r.Read(); }
        public override bool NextResult() { return r.NextResult(); }
        public override void Close() { r.Close(); command.Dispose(); }
        public override string GetName(int ordinal) { return r.GetName(ordinal); }
        public override int GetOrdinal(string name) { return r.GetOrdinal(name); }
        public override string GetDataTypeName(int ordinal) { return r.GetDataTypeName(ordinal); }
        public override Type GetFieldType(int ordinal) { return r.GetFieldType(ordinal); }
        public override DataTable GetSchemaTable() { return r.GetSchemaTable(); }
        public override object GetValue(int ordinal) { return r.GetValue(ordinal); }
        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++) values[i] = GetValue(i);
            return n;
        }
        public override bool IsDBNull(int ordinal) { return r.IsDBNull(ordinal); }
        public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal)); }
        public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
        public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
        public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal)); }
        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal)); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal)); }
        public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal)); }
        public override Guid GetGuid(int ordinal) { return r.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
        public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal)); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return r.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return r.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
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
