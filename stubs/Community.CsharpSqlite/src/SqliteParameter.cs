// Stand-in for Community.CsharpSqlite's SQLiteClient (not served here): a command parameter; its
// Value is handed on to Microsoft.Data.Sqlite when the command runs.
using System.Data;
using System.Data.Common;

namespace Community.CsharpSqlite.SQLiteClient
{
	public class SqliteParameter : DbParameter
	{
		public override DbType DbType { get; set; } = DbType.String;

		public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;

		public override bool IsNullable { get; set; }

		public override string ParameterName { get; set; } = "";

		public override int Size { get; set; }

		public override string SourceColumn { get; set; } = "";

		public override bool SourceColumnNullMapping { get; set; }

		public override object Value { get; set; }

		public override void ResetDbType() => DbType = DbType.String;
	}
}
