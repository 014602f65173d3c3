namespace System
{
	public static class ObjectExtensions
	{
		/// <summary>
		/// True for null and for DBNull.Value.
		/// </summary>
		public static bool IsNullOrDBNull(this object value)
		{
			return value == null || value is DBNull;
		}
	}
}
