// Stand-in for Community.CsharpSqlite's SQLiteClient (not served here): only the members that
// Seldevik.Plotting calls. The work is handed on to Microsoft.Data.Sqlite over the system's
// sqlite3 library, without pooling, so a closed connection releases its file. Connection strings
// of the forms "Data Source=<file>" and "Version=3,URI=file:<file>" both open <file>, creating it
// when it does not exist.
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Inner = Microsoft.Data.Sqlite;

namespace Community.CsharpSqlite.SQLiteClient
{
	public class SqliteConnection : DbConnection
	{
		internal Inner.SqliteConnection InnerConnection { get; private set; }

		public override string ConnectionString { get; set; } = "";

		public override string Database => "main";

		public override string DataSource => GetFileName(ConnectionString);

		public override string ServerVersion => InnerConnection?.ServerVersion;

		public override ConnectionState State => InnerConnection?.State ?? ConnectionState.Closed;

		public override void Open()
		{
			if (State == ConnectionState.Open)
				return;
			var builder = new Inner.SqliteConnectionStringBuilder { DataSource = DataSource, Pooling = false };
			InnerConnection?.Dispose();
			InnerConnection = new Inner.SqliteConnection(builder.ToString());
			InnerConnection.Open();
		}

		public override void Close() => InnerConnection?.Close();

		public override void ChangeDatabase(string databaseName) => throw new NotSupportedException();

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			if (State != ConnectionState.Open)
				throw new InvalidOperationException("The connection is not open.");
			return new SqliteTransaction(this, InnerConnection.BeginTransaction(isolationLevel));
		}

		protected override DbCommand CreateDbCommand() => new SqliteCommand { Connection = this };

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				InnerConnection?.Dispose();
				InnerConnection = null;
			}
			base.Dispose(disposing);
		}

		// Keys are separated by ';' or ','; "Data Source" names the file, as does "URI" after "file:".
		private static string GetFileName(string connectionString)
		{
			foreach (var part in Regex.Split(connectionString ?? "", @"[;,](?=\s*[A-Za-z][A-Za-z ]*=)"))
			{
				var index = part.IndexOf('=');
				if (index < 0)
					continue;
				var key = part.Substring(0, index).Trim();
				var value = part.Substring(index + 1).Trim().TrimEnd(';');
				if (key.Equals("Data Source", StringComparison.OrdinalIgnoreCase))
					return value;
				if (key.Equals("URI", StringComparison.OrdinalIgnoreCase))
					return value.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? value.Substring(5) : value;
			}
			throw new ArgumentException("The connection string names no database file.");
		}
	}
}
