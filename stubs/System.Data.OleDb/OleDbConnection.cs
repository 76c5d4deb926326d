// Stand-in for System.Data.OleDb.OleDbConnection of the Jet OLE DB provider: opens the file named by the
// connection string's Data Source as an SQLite database through Mono.Data.Sqlite.
using System;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbConnection
	{
		private readonly string connectionString;

		internal SqliteConnection Inner;

		static OleDbConnection()
		{
			SqliteFunction.RegisterFunction(typeof(JetPlus));
		}

		public OleDbConnection(string connectionString)
		{
			this.connectionString = connectionString;
		}

		/// <summary>Opens the file of Data Source. A missing file is an error, as it is for Jet; no new file is made.</summary>
		public void Open()
		{
			SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
			builder.DataSource = Stubs.JetConnectionString.DataSource(this.connectionString);
			builder.FailIfMissing = true;
			this.Inner = new SqliteConnection(builder.ConnectionString);
			this.Inner.Open();
		}

		public void Close()
		{
			if (this.Inner != null)
			{
				this.Inner.Close();
				this.Inner = null;
			}
		}
	}
}
