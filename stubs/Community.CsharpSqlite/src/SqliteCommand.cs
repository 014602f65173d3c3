// Stand-in for Community.CsharpSqlite's SQLiteClient (not served here): a command on a
// SqliteConnection, handed on to Microsoft.Data.Sqlite. A parameter that has a name is bound to the
// placeholder of that name; one without a name is bound by its position, the n-th parameter to the
// n-th placeholder of the statement.
using System;
using System.Data;
using System.Data.Common;
using SQLitePCL;
using Inner = Microsoft.Data.Sqlite;

namespace Community.CsharpSqlite.SQLiteClient
{
	public class SqliteCommand : DbCommand
	{
		private readonly SqliteParameterCollection parameters = new SqliteParameterCollection();
		private Inner.SqliteCommand inner;

		public SqliteCommand()
		{
		}

		public SqliteCommand(string commandText, SqliteConnection connection, SqliteTransaction transaction)
		{
			CommandText = commandText;
			Connection = connection;
			Transaction = transaction;
		}

		public override string CommandText { get; set; } = "";

		public override int CommandTimeout { get; set; } = 30;

		public override CommandType CommandType { get; set; } = CommandType.Text;

		public override bool DesignTimeVisible { get; set; }

		public override UpdateRowSource UpdatedRowSource { get; set; }

		public new SqliteConnection Connection { get; set; }

		public new SqliteTransaction Transaction { get; set; }

		protected override DbConnection DbConnection
		{
			get => Connection;
			set => Connection = (SqliteConnection) value;
		}

		protected override DbTransaction DbTransaction
		{
			get => Transaction;
			set => Transaction = (SqliteTransaction) value;
		}

		protected override DbParameterCollection DbParameterCollection => parameters;

		public override void Cancel() => inner?.Cancel();

		public override void Prepare() => GetInnerCommand().Prepare();

		protected override DbParameter CreateDbParameter() => new SqliteParameter();

		public override int ExecuteNonQuery() => GetInnerCommand().ExecuteNonQuery();

		public override object ExecuteScalar() => GetInnerCommand().ExecuteScalar();

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) =>
			GetInnerCommand().ExecuteReader(behavior);

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				inner?.Dispose();
				inner = null;
			}
			base.Dispose(disposing);
		}

		// Gives the inner command this command's text, connection, transaction and parameters.
		private Inner.SqliteCommand GetInnerCommand()
		{
			var connection = Connection?.InnerConnection
				?? throw new InvalidOperationException("The command has no open connection.");
			if (inner == null || inner.Connection != connection)
			{
				inner?.Dispose();
				inner = connection.CreateCommand();
			}
			inner.CommandText = CommandText;
			inner.CommandTimeout = CommandTimeout;
			inner.Transaction = Transaction?.InnerTransaction;
			inner.Parameters.Clear();
			string[] placeholders = null;
			for (var i = 0; i < parameters.Count; i++)
			{
				var parameter = (SqliteParameter) parameters[i];
				var name = parameter.ParameterName;
				if (string.IsNullOrEmpty(name))
				{
					placeholders ??= GetPlaceholderNames(connection, CommandText);
					// SQLite gives a plain "?" placeholder no name, so an unnamed parameter that
					// falls on one throws here. Named or numbered placeholders such as ":a" or
					// "?1" are bound.
					if (i >= placeholders.Length || placeholders[i] == null)
						throw new InvalidOperationException($"The statement has no named placeholder for parameter {i + 1}.");
					name = placeholders[i];
				}
				inner.Parameters.AddWithValue(name, parameter.Value ?? DBNull.Value);
			}
			return inner;
		}

		// The placeholder names of the (first) statement, in SQLite's order of parameter indexes.
		private static string[] GetPlaceholderNames(Inner.SqliteConnection connection, string sql)
		{
			var rc = raw.sqlite3_prepare_v2(connection.Handle, sql, out sqlite3_stmt statement, out _);
			if (rc != raw.SQLITE_OK)
				throw new Inner.SqliteException(raw.sqlite3_errmsg(connection.Handle).utf8_to_string(), rc);
			using (statement)
			{
				var names = new string[raw.sqlite3_bind_parameter_count(statement)];
				for (var i = 0; i < names.Length; i++)
					names[i] = raw.sqlite3_bind_parameter_name(statement, i + 1).utf8_to_string();
				return names;
			}
		}
	}
}
