// Stand-in for System.Data.OleDb.OleDbCommand and OleDbParameterCollection of the Jet OLE DB provider: runs
// the SQL on the SQLite connection, binding the positional ? markers in the order the values were added.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbCommand
	{
		private readonly string commandText;
		private readonly OleDbConnection connection;

		public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

		public OleDbCommand(string cmdText, OleDbConnection connection)
		{
			this.commandText = cmdText;
			this.connection = connection;
		}

		public OleDbDataReader ExecuteReader()
		{
			SqliteCommand command = new SqliteCommand(ToSqlite(this.commandText), this.connection.Inner);
			for (int i = 0; i < this.Parameters.Values.Count; i++)
			{
				command.Parameters.AddWithValue("@p" + i, this.Parameters.Values[i]);
			}
			return new OleDbDataReader(command);
		}

		// A run of column names joined by + (Jet's + joins text; SQLite's + only adds numbers).
		private static readonly Regex PlusRun = new Regex(
			@"(?:\[[^\]]+\]|[\p{L}_][\p{L}\p{N}_.]*)(?:\s*\+\s*(?:\[[^\]]+\]|[\p{L}_][\p{L}\p{N}_.]*))+");

		/// <summary>
		/// Turns Jet SQL into SQLite SQL: each ? becomes @p0, @p1, ... in order, and a + between column names
		/// becomes JET_PLUS, which works as Jet's + does. Quoted literals are left as they are.
		/// </summary>
		private static string ToSqlite(string sql)
		{
			StringBuilder result = new StringBuilder();
			int parameter = 0;
			int start = 0;
			while (start < sql.Length)
			{
				int quote = sql.IndexOf('\'', start);
				string part = quote < 0 ? sql.Substring(start) : sql.Substring(start, quote - start);
				part = PlusRun.Replace(part, m =>
				{
					string[] operands = Regex.Split(m.Value, @"\s*\+\s*");
					string joined = operands[0];
					for (int i = 1; i < operands.Length; i++)
						joined = "JET_PLUS(" + joined + ", " + operands[i] + ")";
					return joined;
				});
				StringBuilder marked = new StringBuilder();
				foreach (char c in part)
				{
					if (c == '?')
						marked.Append("@p").Append(parameter++);
					else
						marked.Append(c);
				}
				result.Append(marked);
				if (quote < 0)
					break;
				// A literal runs to the next quote that is not doubled.
				int end = quote + 1;
				while (end < sql.Length && (sql[end] != '\'' || (end + 1 < sql.Length && sql[end + 1] == '\'')))
					end += sql[end] == '\'' ? 2 : 1;
				result.Append(sql, quote, Math.Min(end + 1, sql.Length) - quote);
				start = end + 1;
			}
			return result.ToString();
		}
	}

	/// <summary>Jet's + : two texts are joined, a null gives null, anything else is added as numbers.</summary>
	[SqliteFunction(Name = "JET_PLUS", Arguments = 2, FuncType = FunctionType.Scalar)]
	internal sealed class JetPlus : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			if (args[0] is DBNull || args[1] is DBNull)
				return DBNull.Value;
			if (args[0] is string && args[1] is string)
				return (string)args[0] + (string)args[1];
			if (args[0] is long && args[1] is long)
				return (long)args[0] + (long)args[1];
			return Convert.ToDouble(args[0]) + Convert.ToDouble(args[1]);
		}
	}

	public sealed class OleDbParameterCollection
	{
		internal readonly List<object> Values = new List<object>();

		/// <summary>The name is not used: Jet binds the values to the ? markers by position.</summary>
		public void AddWithValue(string parameterName, object value)
		{
			this.Values.Add(value);
		}
	}
}
