// Stand-in for SQL Server, which cannot be had here: an ADO.NET provider (invariant name
// QuickSMS.SqlServerStandIn) whose commands hand on to PostgreSQL through Npgsql. It rewrites only
// T-SQL's call form into PostgreSQL's named notation; any other text passes unchanged:
//   Exec usp_X @A = 'v', @B = 3                 ->  SELECT * FROM usp_X(A => 'v', B => 3)
//   stored procedure usp_X with @A = v, @B = 3  ->  SELECT * FROM usp_X(A => 'v', B => '3')
// Parameters that a call leaves out take the function's defaults, as in T-SQL. A stored procedure's
// values go as quoted literals of unknown type, so that PostgreSQL coerces each to the declared type.
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Npgsql;

namespace QuickSMS.SqlServerStandIn
{
    public sealed class StandInFactory : DbProviderFactory
    {
        public static readonly StandInFactory Instance = new StandInFactory();

        public override DbConnection CreateConnection()
        {
            return new StandInConnection();
        }

        public override DbDataAdapter CreateDataAdapter()
        {
            return new StandInDataAdapter();
        }
    }

    internal sealed class StandInDataAdapter : DbDataAdapter
    {
    }

    internal sealed class StandInConnection : DbConnection
    {
        private readonly NpgsqlConnection inner = new NpgsqlConnection();

        public override string ConnectionString { get { return inner.ConnectionString; } set { inner.ConnectionString = value; } }
        public override string Database { get { return inner.Database; } }
        public override string DataSource { get { return inner.DataSource; } }
        public override string ServerVersion { get { return inner.ServerVersion; } }
        public override ConnectionState State { get { return inner.State; } }

        public override void Open() { inner.Open(); }
        public override void Close() { inner.Close(); }
        public override void ChangeDatabase(string databaseName) { inner.ChangeDatabase(databaseName); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return inner.BeginTransaction(isolationLevel); }
        protected override DbCommand CreateDbCommand() { return new StandInCommand(this, inner.CreateCommand()); }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                inner.Dispose();
            base.Dispose(disposing);
        }
    }

    internal sealed class StandInCommand : DbCommand
    {
        private static readonly Regex ExecCall = new Regex(@"^\s*Exec\s+(\w+)\s*(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        // A quoted string, kept as it is, or a T-SQL argument name "@A =", which becomes "A =>".
        private static readonly Regex ArgumentName = new Regex(@"'(?:[^']|'')*'|@(\w+)\s*=");

        private readonly NpgsqlCommand inner;
        private readonly NpgsqlParameterCollection parameters = new NpgsqlCommand().Parameters;

        public StandInCommand(DbConnection connection, NpgsqlCommand inner)
        {
            DbConnection = connection;
            this.inner = inner;
        }

        public override string CommandText { get; set; }
        public override CommandType CommandType { get; set; }
        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
        protected override DbTransaction DbTransaction { get; set; }

        public override void Cancel() { inner.Cancel(); }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new NpgsqlParameter(); }

        public override int ExecuteNonQuery() { return Rewritten().ExecuteNonQuery(); }
        public override object ExecuteScalar() { return Rewritten().ExecuteScalar(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return Rewritten().ExecuteReader(behavior); }

        private NpgsqlCommand Rewritten()
        {
            if (CommandType == CommandType.StoredProcedure)
            {
                inner.CommandText = "SELECT * FROM " + CommandText + "(" + string.Join(", ",
                    parameters.Select(p => p.ParameterName.TrimStart('@') + " => " + Literal(p.Value))) + ")";
                return inner;
            }

            Match call = ExecCall.Match(CommandText);
            inner.CommandText = !call.Success ? CommandText : "SELECT * FROM " + call.Groups[1].Value + "(" +
                ArgumentName.Replace(call.Groups[2].Value, m => m.Groups[1].Success ? m.Groups[1].Value + " =>" : m.Value) + ")";
            return inner;
        }

        private static string Literal(object value)
        {
            if (value == null || value == DBNull.Value)
                return "NULL";
            string text = value is DateTime
                ? ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture)
                : Convert.ToString(value, CultureInfo.InvariantCulture);
            return "'" + text.Replace("'", "''") + "'";
        }
    }
}
