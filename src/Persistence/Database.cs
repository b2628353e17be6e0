using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace TELBELIA.Persistence.Bread
{
	/// <summary>
	/// Reads rows from the SQLite database named by the host program's connection string "Bread".
	/// </summary>
	internal static class Database
	{
		internal static List<T> Query<T>(string sql, Func<SqliteDataReader, T> read, params object[] values)
		{
			using (var connection = new SqliteConnection(ConfigurationManager.ConnectionStrings["Bread"].ConnectionString))
			using (var command = connection.CreateCommand())
			{
				connection.Open();
				command.CommandText = sql;
				for (int i = 0; i < values.Length; i++)
					command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
				var rows = new List<T>();
				using (var reader = command.ExecuteReader())
					while (reader.Read())
						rows.Add(read(reader));
				return rows;
			}
		}

		/// <summary>
		/// A date in its stored form, YYYY-MM-DD, so that it compares as text with the stored ones.
		/// </summary>
		internal static string Day(DateTime date)
		{
			return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		}
	}
}
