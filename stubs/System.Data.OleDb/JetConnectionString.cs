// Stand-in helper shared by the OLE DB and ADO stand-ins: reads the file path from a Jet
// connection string ("Provider=...;Data Source=<path>;Jet OLEDB:Database Password=...;").
using System;
using System.IO;

namespace Stubs
{
	internal static class JetConnectionString
	{
		/// <summary>The file named by Data Source, with Windows separators turned into this system's.</summary>
		public static string DataSource(string connectionString)
		{
			foreach (string part in connectionString.Split(';'))
			{
				int eq = part.IndexOf('=');
				if (eq > 0 && part.Substring(0, eq).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
				{
					return part.Substring(eq + 1).Trim().Replace('\\', Path.DirectorySeparatorChar);
				}
			}
			throw new ArgumentException("Data Source is missing: " + connectionString);
		}
	}
}
