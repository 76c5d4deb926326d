using System;
using System.Data.OleDb;
using Sogo.Tools;


namespace Zalvozo.Data
{
	public class OleDbDataReaderEx
	{
		public OleDbDataReader Reader;

		public OleDbDataReaderEx( OleDbDataReader reader )
		{
			this.Reader = reader;
		}

		/// <summary>
		/// Executes the command at once, so the connection must already be open.
		/// </summary>
		public OleDbDataReaderEx( OleDbCommand cmd )
			: this( cmd.ExecuteReader() )
		{
		}

		public OleDbDataReaderEx( string cmdText, OleDbConnection connection )
			: this( new OleDbCommand( cmdText, connection ) )
		{
		}

		public string this[ string name ]
		{
			get
			{
				// Every field comes back trimmed; a null database value becomes an empty string.
				return Reader[ name ].ToString().Trim();
			}
		}

		public bool Read()
		{
			return Reader.Read();
		}

		public void Close()
		{
			Reader.Close();
		}

		/// <summary>
		/// ﾌｨｰﾙﾄﾞ名で指定し数値取得。数値でない場合は0
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public double GetDouble( string name )
		{
			string data = Reader[ name ].ToString().Trim();
			// Blank, null or non-numeric fields give 0 instead of throwing.
			if ( SMath.IsNumeric( data ) )
			{
				return Convert.ToDouble( data );
			}
			return 0;
		}

		public int GetInt( string name )
		{
			string data = Reader[ name ].ToString().Trim();
			if ( SMath.IsNumeric( data ) )
			{
				// A numeric value with a fraction ("2.00") is read as a number and rounded; one
				// outside the int range throws.
				return Convert.ToInt32( Convert.ToDouble( data ) );
			}
			return 0;
		}

		/// <summary>
		/// ﾌｨｰﾙﾄﾞ名で指定しトリムして文字列取得
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public string GetString( string name )
		{
			return Reader[ name ].ToString().Trim();
		}
	}
}
