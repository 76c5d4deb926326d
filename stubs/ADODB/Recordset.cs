// Stand-in for the ADO COM library (ADODB): Recordset with a client-side cursor over the rows that the SQL returns.
using System.Collections.Generic;
using Mono.Data.Sqlite;

namespace ADODB
{
	public interface Recordset
	{
		/// <summary>0 closed, 1 open (ADO's adStateClosed / adStateOpen).</summary>
		int State { get; }
		bool EOF { get; }
		Fields Fields { get; }
		void Open(object Source, object ActiveConnection, CursorTypeEnum CursorType, LockTypeEnum LockType, int Options);
		void MoveNext();
		void Close();
	}

	public class RecordsetClass : Recordset
	{
		List<object[]> rows;
		int position;
		Fields fields;

		public int State { get { return rows == null ? 0 : 1; } }
		public bool EOF { get { return position >= rows.Count; } }
		public Fields Fields { get { return fields; } }

		public void Open(object Source, object ActiveConnection, CursorTypeEnum CursorType, LockTypeEnum LockType, int Options)
		{
			if (rows != null)
			{
				throw new System.InvalidOperationException("The recordset is already open.");
			}
			var cn = ((ConnectionClass)ActiveConnection).Sqlite;
			var read = new List<object[]>();
			var names = new List<string>();
			using (var cmd = new SqliteCommand((string)Source, cn))
			using (var reader = cmd.ExecuteReader())
			{
				for (int i = 0; i < reader.FieldCount; i++)
				{
					names.Add(reader.GetName(i));
				}
				while (reader.Read())
				{
					var row = new object[reader.FieldCount];
					reader.GetValues(row);
					read.Add(row);
				}
			}
			rows = read;
			position = 0;
			fields = new Fields(this, names);
		}

		public void MoveNext()
		{
			// At EOF this just moves on, whereas ADO raises an error.
			position++;
		}

		public void Close()
		{
			rows = null;
			fields = null;
		}

		internal object Value(int column)
		{
			return rows[position][column];
		}
	}

	public class Fields
	{
		readonly RecordsetClass owner;
		readonly List<string> names;

		internal Fields(RecordsetClass owner, List<string> names)
		{
			this.owner = owner;
			this.names = names;
		}

		/// <summary>A column by name or by number.</summary>
		public Field this[object Index]
		{
			get
			{
				var name = Index as string;
				// An unknown name gives column -1 and fails only when Value is read, whereas ADO
				// fails at this lookup.
				return new Field(owner, name != null ? names.FindIndex(n => string.Equals(n, name, System.StringComparison.OrdinalIgnoreCase)) : System.Convert.ToInt32(Index));
			}
		}
	}

	public class Field
	{
		readonly RecordsetClass owner;
		readonly int column;

		internal Field(RecordsetClass owner, int column)
		{
			this.owner = owner;
			this.column = column;
		}

		public object Value { get { return owner.Value(column); } }
	}
}
