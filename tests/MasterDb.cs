using System.Data.OleDb;
using System.IO;
using Zalvozo.Data;

// The master database db/ESWDB.mdb of the working folder, opened and loaded as the program does.
static class MasterDb
{
	public static readonly string ConnectionString =
		"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Directory.GetCurrentDirectory() + @"\db\ESWDB.mdb;";

	public static OleDbConnection OpenAndLoad()
	{
		var cn = new OleDbConnection(ConnectionString);
		cn.Open();
		Constant.Initialize(cn);
		return cn;
	}
}
