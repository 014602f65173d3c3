// Stand-in for Community.CsharpSqlite's SQLiteClient (not served here): the parameters of a
// SqliteCommand, kept in the order they were added.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace Community.CsharpSqlite.SQLiteClient
{
	public class SqliteParameterCollection : DbParameterCollection
	{
		private readonly List<SqliteParameter> items = new List<SqliteParameter>();

		public override int Count => items.Count;

		public override object SyncRoot => ((ICollection) items).SyncRoot;

		public override int Add(object value)
		{
			items.Add((SqliteParameter) value);
			return items.Count - 1;
		}

		public override void AddRange(Array values)
		{
			foreach (var value in values)
				Add(value);
		}

		public override void Clear() => items.Clear();

		public override bool Contains(object value) => items.Contains(value as SqliteParameter);

		public override bool Contains(string value) => IndexOf(value) >= 0;

		public override void CopyTo(Array array, int index) => ((ICollection) items).CopyTo(array, index);

		public override IEnumerator GetEnumerator() => items.GetEnumerator();

		protected override DbParameter GetParameter(int index) => items[index];

		protected override DbParameter GetParameter(string parameterName) => items[IndexOf(parameterName)];

		public override int IndexOf(object value) => items.IndexOf(value as SqliteParameter);

		public override int IndexOf(string parameterName) =>
			items.FindIndex(p => p.ParameterName == parameterName);

		public override void Insert(int index, object value) => items.Insert(index, (SqliteParameter) value);

		public override void Remove(object value) => items.Remove((SqliteParameter) value);

		public override void RemoveAt(int index) => items.RemoveAt(index);

		public override void RemoveAt(string parameterName) => items.RemoveAt(IndexOf(parameterName));

		protected override void SetParameter(int index, DbParameter value) => items[index] = (SqliteParameter) value;

		protected override void SetParameter(string parameterName, DbParameter value) =>
			items[IndexOf(parameterName)] = (SqliteParameter) value;
	}
}
