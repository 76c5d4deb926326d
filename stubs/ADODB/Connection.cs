// Stand-in for the ADO COM library (ADODB): Connection, opening the SQLite file named by a Jet connection string.
using Mono.Data.Sqlite;

namespace ADODB
{
	public interface Connection
	{
		ConnectModeEnum Mode { get; set; }
		CursorLocationEnum CursorLocation { get; set; }
		/// <summary>0 closed, 1 open (ADO's adStateClosed / adStateOpen).</summary>
		int State { get; }
		void Open(string ConnectionString, object UserID, object Password, int Options);
		void Close();
	}

	public class ConnectionClass : Connection
	{
		internal SqliteConnection Sqlite;

		public ConnectModeEnum Mode { get; set; }
		public CursorLocationEnum CursorLocation { get; set; }
		public int State { get { return Sqlite == null ? 0 : 1; } }

		public void Open(string ConnectionString, object UserID, object Password, int Options)
		{
			if (Sqlite != null)
			{
				throw new System.InvalidOperationException("The connection is already open.");
			}
			// The SQLite file has no password: the Jet password is not used. A missing file is an error, as in Jet.
			var builder = new SqliteConnectionStringBuilder();
			builder.DataSource = Stubs.JetConnectionString.DataSource(ConnectionString);
			builder.FailIfMissing = true;
			// A locked file fails at once, as Jet refuses a file held exclusively, instead of waiting for it.
			builder.DefaultTimeout = 0;
			var cn = new SqliteConnection(builder.ToString());
			try
			{
				cn.Open();
				if (Mode == ConnectModeEnum.adModeShareExclusive)
				{
					// Take the file's exclusive lock and keep it until Close: any other opener gets "database is locked".
					using (var cmd = new SqliteCommand("PRAGMA locking_mode=EXCLUSIVE; BEGIN EXCLUSIVE; COMMIT;", cn))
					{
						cmd.ExecuteNonQuery();
					}
				}
			}
			catch
			{
				cn.Dispose();
				throw;
			}
			Sqlite = cn;
		}

		public void Close()
		{
			if (Sqlite != null)
			{
				Sqlite.Dispose();
				Sqlite = null;
			}
		}
	}
}
