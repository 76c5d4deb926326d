using System;
using System.IO;
using System.Threading.Tasks;
using nsDbAdoAccess;
using Xunit;

// The database tests hold the master database exclusively: they run alone, after the parallel tests.
[CollectionDefinition("MasterDb", DisableParallelization = true)]
public class MasterDbCollection { }

[Collection("MasterDb")]
public class DbAdoAccessTests
{
	[Fact]
	public void MdbConnectionOpensTheDatabaseNamedByEswL()
	{
		var db = new DbAdoAccess();
		try
		{
			Assert.True(db.IsConnect());
		}
		finally
		{
			db.ConnectionClose();
		}
	}

	[Fact]
	public void SecondOpenerStaysUnconnectedWhileTheFirstHoldsTheFile()
	{
		var first = new DbAdoAccess();
		try
		{
			var second = new DbAdoAccess();
			Assert.Equal(0, second.m_cnn.State);
		}
		finally
		{
			first.ConnectionClose();
		}
	}

	[Fact]
	public void ChangeMdbPathOpensAnotherFileAndEmptyGoesBackToTheDefault()
	{
		string other = Path.Combine(Path.GetTempPath(), "DbAdoAccessTests_other_" + Guid.NewGuid().ToString("N") + ".mdb");
		File.Copy(Path.Combine("db", EswL.GetDbName() + ".mdb"), other);
		var db = new DbAdoAccess();
		try
		{
			db.ChangeMdbPath(other);
			Assert.Equal(1, db.m_cnn.State);
			// The default file is free again: another holder can take it.
			var probe = new DbAdoAccess();
			Assert.Equal(1, probe.m_cnn.State);
			probe.ConnectionClose();

			db.ChangeMdbPath("");
			Assert.Equal(1, db.m_cnn.State);
			Assert.Equal(0, new DbAdoAccess().m_cnn.State);
			db.ConnectionClose();

			// One made without connecting is connected once ChangeMdbPath has opened a file (a busy report
			// would show its message box, which nobody closes here).
			db = new DbAdoAccess(false);
			db.ChangeMdbPath(other);
			Task<bool> connected = Task.Run(() => db.IsConnect());
			Assert.True(connected.Wait(10000) && connected.Result);
		}
		finally
		{
			db.ConnectionClose();
			File.Delete(other);
		}
	}

	[Fact]
	public void RecordsetQueriesOpenOnTheCallersSqlAndRunAgain()
	{
		var db = new DbAdoAccess();
		try
		{
			db.MST_TANI("SELECT 単位コード, 単位名 FROM MST_単位 ORDER BY 単位コード");
			Assert.Equal("m", db.m_RS_mst_tani.Fields["単位名"].Value);
			db.MST_TANI("SELECT 単位名 FROM MST_単位 WHERE 単位コード = '007'");
			Assert.Equal("式", db.m_RS_mst_tani.Fields["単位名"].Value);

			db.LCC_分類("SELECT * FROM LCC_分類 ORDER BY 分類コード");
			db.LCC_分類("SELECT * FROM LCC_分類 WHERE 分類コード = '02'");
			Assert.Equal("建築", db.m_RS_LCC_分類.Fields["分類名"].Value);

			db.LCC_系統("SELECT * FROM LCC_系統 ORDER BY 系統コード");
			db.LCC_系統("SELECT * FROM LCC_系統 WHERE 系統コード = '03'");
			Assert.Equal("給排水", db.m_RS_LCC_系統.Fields["系統名"].Value);
			db.m_RS_LCC_系統.MoveNext();
			Assert.True(db.m_RS_LCC_系統.EOF);
		}
		finally
		{
			db.ConnectionClose();
		}
	}
}
