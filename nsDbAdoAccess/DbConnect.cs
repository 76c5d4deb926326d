/*
 * Opens an exclusive ADO connection to a password-protected Jet .mdb database and runs text SQL
 * into three shared recordsets. The database name and password come from native EswL exports that
 * fill 256-character ANSI buffers. DbAdoAccess connects on construction unless false is passed, or
 * later through MdbConnection or ChangeMdbPath. Both close any open connection first and record
 * success in a flag that IsConnect reports. Each query method reuses its recordset field, so a new
 * query discards the previous result.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ADODB;

namespace nsDbAdoAccess
{
	/// <summary>
	/// EswL呼び出し関数
	/// </summary>
	public static class EswL
	{
		#region EswL呼出

		[DllImport("EswL", CharSet = CharSet.Ansi)]
		static extern int GetPassV(StringBuilder Pass, uint nSize);
		[DllImport("EswL", CharSet = CharSet.Ansi)]
		static extern int GetDbNameV(StringBuilder DbName, uint nSize);
		[DllImport("EswL", CharSet = CharSet.Ansi)]
		static extern int GetCallPassV(StringBuilder CallPass, uint nSize);

		#endregion
		static public string GetPass()
		{
			// The buffer's capacity is passed as nSize so the native side knows how many
			// characters it may write; the same pattern is used by the two getters below.
			StringBuilder pass = new StringBuilder(256);
			GetPassV(pass, (uint)pass.Capacity);
			return pass.ToString();
		}

		static public string GetDbName()
		{
			StringBuilder dbname = new StringBuilder(256);
			GetDbNameV(dbname, (uint)dbname.Capacity);
			return dbname.ToString();
		}

		static public string GetCallPass()
		{
			StringBuilder pass = new StringBuilder(256);
			GetCallPassV(pass, (uint)pass.Capacity);
			return pass.ToString();
		}
	}

	public class DbAdoAccess
	{
		public ADODB.Connection m_cnn = new ADODB.ConnectionClass();

		public ADODB.Recordset m_RS_mst_tani = new ADODB.RecordsetClass();
		public ADODB.Recordset m_RS_LCC_分類 = new ADODB.RecordsetClass();
		public ADODB.Recordset m_RS_LCC_系統 = new ADODB.RecordsetClass();

		bool m_IsConnect;
		string m_mdbFileName;

		public DbAdoAccess()
		{
			m_IsConnect = false;
			MdbConnection();
		}

		public DbAdoAccess(bool cnnType)
		{
			m_IsConnect = false;
			if (cnnType)
			{
				MdbConnection();
			}
		}

		public void MdbConnection()
		{
			m_mdbFileName = EswL.GetDbName();
			string mdbpath;
			string password = EswL.GetPass();
			// With name "abc" and current directory C:\app this gives "C:\app\db\abc.mdb;Jet
			// OLEDB:Database Password=...;"; the semicolon after .mdb ends the Data Source value.
			// The path follows the process's current directory, not the executable's folder.
			mdbpath = System.IO.Directory.GetCurrentDirectory() + "\\db\\" + m_mdbFileName + ".mdb;";
			mdbpath += "Jet OLEDB:Database Password=" + password + ";";
			try
			{
				ConnectionClose();
				// Mode must be set before Open; exclusive sharing makes a second opener fail,
				// which leaves the flag false.
				m_cnn.Mode = ConnectModeEnum.adModeShareExclusive;
				m_cnn.Open("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + mdbpath, null, null, 0);
				// Set after Open, so it applies to recordsets opened later on this connection.
				m_cnn.CursorLocation = ADODB.CursorLocationEnum.adUseClient;
				m_IsConnect = true;
			}
			catch (Exception)
			{
				m_IsConnect = false;
			}
		}

		/// <summary>
		/// Shows a message box when the flag is false, so this is meant for UI callers.
		/// </summary>
		public bool IsConnect()
		{
			if (!m_IsConnect)
			{
				MessageBox.Show("現在、データベースは使用されているため、本機能を中止します。", "確認");
			}
			return m_IsConnect;
		}

		public void ChangeMdbPath(string dbpath)
		{
			string password = EswL.GetPass();
			// An empty path falls back to the default location; otherwise a bare path like
			// "D:\x.mdb" gets ";Jet OLEDB:Database Password=...;" appended.
			if (dbpath == "")
			{
				m_mdbFileName = EswL.GetDbName();
				dbpath = System.IO.Directory.GetCurrentDirectory() + "\\db\\" + m_mdbFileName + ".mdb;";
				dbpath += "Jet OLEDB:Database Password=" + password + ";";
			}
			else
			{
				dbpath += ";Jet OLEDB:Database Password=" + password + ";";
			}

			try
			{
				ConnectionClose();
				m_cnn.Mode = ConnectModeEnum.adModeShareExclusive;
				m_cnn.Open("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dbpath, null, null, 0);
				m_cnn.CursorLocation = ADODB.CursorLocationEnum.adUseClient;
				m_IsConnect = true;
			}
			catch (Exception e)
			{
				// As in MdbConnection, a failed open leaves the flag false.
				m_IsConnect = false;
				MessageBox.Show(e.Message);
			}
		}

		public void ConnectionClose()
		{
			try
			{
				// State 0 is closed; errors while closing are swallowed so the reopen still
				// proceeds.
				if (m_cnn.State != 0)
				{
					m_cnn.Close();
				}
			}
			catch
			{ }
		}

		public void MST_TANI(string sqlText)
		{
			// ADO cannot open a recordset that is already open, so it is closed first; optimistic
			// locking lets callers edit rows and write them back.
			if (m_RS_mst_tani.State != 0)
			{
				m_RS_mst_tani.Close();
			}
			m_RS_mst_tani.Open(sqlText, m_cnn, ADODB.CursorTypeEnum.adOpenUnspecified, LockTypeEnum.adLockOptimistic, (int)CommandTypeEnum.adCmdText);
		}

		public void LCC_分類(string sqlText)
		{
			if (m_RS_LCC_分類.State != 0)
			{
				m_RS_LCC_分類.Close();
			}
			m_RS_LCC_分類.Open(sqlText, m_cnn, ADODB.CursorTypeEnum.adOpenUnspecified, LockTypeEnum.adLockOptimistic, (int)CommandTypeEnum.adCmdText);
		}

		public void LCC_系統(string sqlText)
		{
			if (m_RS_LCC_系統.State != 0)
			{
				m_RS_LCC_系統.Close();
			}
			m_RS_LCC_系統.Open(sqlText, m_cnn, ADODB.CursorTypeEnum.adOpenUnspecified, LockTypeEnum.adLockOptimistic, (int)CommandTypeEnum.adCmdText);
		}

	}
}
