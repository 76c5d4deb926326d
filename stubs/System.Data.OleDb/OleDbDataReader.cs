// Stand-in for System.Data.OleDb.OleDbDataReader of the Jet OLE DB provider: reads the rows of an SQLite query.
using System;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbDataReader
	{
		private readonly SqliteCommand command;
		private readonly SqliteDataReader reader;

		internal OleDbDataReader(SqliteCommand command)
		{
			this.command = command;
			this.reader = command.ExecuteReader();
		}

		/// <summary>The value of the named column in the current row; DBNull for a null.</summary>
		public object this[string name]
		{
			get { return this.reader[name]; }
		}

		public object this[int ordinal]
		{
			get { return this.reader[ordinal]; }
		}

		public bool Read()
		{
			return this.reader.Read();
		}

		public void Close()
		{
			this.reader.Close();
			this.command.Dispose();
		}
	}
}
