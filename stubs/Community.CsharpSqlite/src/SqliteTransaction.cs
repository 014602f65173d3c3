// Stand-in for Community.CsharpSqlite's SQLiteClient (not served here): a transaction of a
// SqliteConnection, handed on to Microsoft.Data.Sqlite. Disposed before Commit, it rolls back.
using System.Data;
using System.Data.Common;
using Inner = Microsoft.Data.Sqlite;

namespace Community.CsharpSqlite.SQLiteClient
{
	public class SqliteTransaction : DbTransaction
	{
		private readonly SqliteConnection connection;

		internal SqliteTransaction(SqliteConnection connection, Inner.SqliteTransaction inner)
		{
			this.connection = connection;
			InnerTransaction = inner;
		}

		internal Inner.SqliteTransaction InnerTransaction { get; }

		protected override DbConnection DbConnection => connection;

		public override IsolationLevel IsolationLevel => InnerTransaction.IsolationLevel;

		public override void Commit() => InnerTransaction.Commit();

		public override void Rollback() => InnerTransaction.Rollback();

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				InnerTransaction.Dispose();
			base.Dispose(disposing);
		}
	}
}
