// Stand-in for the Jet OLE DB provider: a connection to an Access database (.mdb/.dge) is a
// connection to the SQLite file of the same path. Jet SQL is translated by JetSql.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnectionStringBuilder : DbConnectionStringBuilder
    {
        public string Provider
        {
            get { return ContainsKey("Provider") ? (string)this["Provider"] : ""; }
            set { this["Provider"] = value; }
        }

        public string DataSource
        {
            get { return ContainsKey("Data Source") ? (string)this["Data Source"] : ""; }
            set { this["Data Source"] = value; }
        }
    }

    public sealed class OleDbConnection : DbConnection
    {
        static OleDbConnection() { JetSql.RegisterFunctions(); }

        private string connectionString = "";
        internal SqliteConnection inner;
        internal OleDbTransaction pending;

        public OleDbConnection() { }
        public OleDbConnection(string connectionString) { this.connectionString = connectionString; }

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value ?? ""; }
        }

        public override string DataSource
        {
            get
            {
                OleDbConnectionStringBuilder b = new OleDbConnectionStringBuilder();
                b.ConnectionString = connectionString;
                return b.DataSource;
            }
        }

        public override string Database { get { return ""; } }
        public override string ServerVersion { get { return "04.00.0000"; } }
        public override ConnectionState State { get { return inner == null ? ConnectionState.Closed : ConnectionState.Open; } }

        /// <summary>Jet opens only an existing database file.</summary>
        public override void Open()
        {
            if (inner != null) throw new InvalidOperationException("La conexión ya está abierta.");
            string file = DataSource.Replace('\\', Path.DirectorySeparatorChar);
            // A missing file throws InvalidOperationException in this stub; the real Jet provider
            // reports a file it cannot find with an OleDbException.
            if (!File.Exists(file)) throw new InvalidOperationException("No se pudo encontrar el archivo '" + DataSource + "'.");
            SqliteConnection c = new SqliteConnection("Data Source=" + file);
            c.Open();
            inner = c;
        }

        public override void Close()
        {
            if (inner == null) return;
            inner.Dispose();
            inner = null;
            pending = null;
        }

        public new OleDbCommand CreateCommand() { return new OleDbCommand("", this); }
        protected override DbCommand CreateDbCommand() { return CreateCommand(); }

        public new OleDbTransaction BeginTransaction() { return BeginTransaction(IsolationLevel.ReadCommitted); }
        public new OleDbTransaction BeginTransaction(IsolationLevel level) { return (OleDbTransaction)BeginDbTransaction(level); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (inner == null) throw new InvalidOperationException("La conexión está cerrada.");
            pending = new OleDbTransaction(this, inner.BeginTransaction());
            return pending;
        }

        public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }

        /// <summary>The database's tables (TABLE_NAME, TABLE_TYPE "TABLE" or "VIEW"), as Jet lists them.</summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            // Only the Tables schema is served, and the restrictions are ignored, so every table
            // and view comes back. The real method also supports the other OleDbSchemaGuid schemas
            // and filters by the restrictions.
            if (schema != OleDbSchemaGuid.Tables) throw new NotSupportedException();
            DataTable t = new DataTable("Tables");
            // This stub builds only two columns; the real schema table has more, such as
            // TABLE_CATALOG and TABLE_SCHEMA.
            t.Columns.Add("TABLE_NAME", typeof(string));
            t.Columns.Add("TABLE_TYPE", typeof(string));
            using (SqliteCommand cmd = inner.CreateCommand())
            {
                cmd.CommandText = "SELECT name, upper(type) FROM sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite_%' ORDER BY name";
                using (SqliteDataReader r = cmd.ExecuteReader())
                    while (r.Read()) t.Rows.Add(r.GetString(0), r.GetString(1));
            }
            return t;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }
    }

    public sealed class OleDbTransaction : DbTransaction
    {
        private OleDbConnection connection;
        internal SqliteTransaction inner;

        internal OleDbTransaction(OleDbConnection connection, SqliteTransaction inner)
        {
            this.connection = connection;
            this.inner = inner;
        }

        public new OleDbConnection Connection { get { return connection; } }
        protected override DbConnection DbConnection { get { return connection; } }
        public override IsolationLevel IsolationLevel { get { return IsolationLevel.ReadCommitted; } }

        public override void Commit() { inner.Commit(); End(); }
        public override void Rollback() { inner.Rollback(); End(); }

        private void End()
        {
            if (connection != null && connection.pending == this) connection.pending = null;
        }
    }

    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    public enum OleDbType
    {
        /// <summary>
        /// Only BigInt is defined here, while the real enum has many more members.
        /// </summary>
        BigInt = 20
    }
}
