// Stand-in for the maker's utility library (Sogo.Tools): Xml, reading values of the estimate XML.
using System;
using System.Globalization;
using System.Xml;

namespace Sogo.Tools
{
	/// <summary>
	/// 子要素 (GetValue*) または属性 (GetAttribute*) の値を名前で読む。
	/// A missing or empty one gives the default: the one the caller passes, otherwise 0, "" or false.
	/// Numbers are read in the current culture, as the estimate writes them with ToString;
	/// booleans as the "True"/"False" that Convert.ToString(bool) writes. Text that does not
	/// read as the type also gives the default.
	/// </summary>
	public static class Xml
	{
		public static string GetValueString(this XmlNode node, string name, string defaultValue = "")
		{
			return Text(node[name], defaultValue);
		}

		public static double GetValueDouble(this XmlNode node, string name, double defaultValue = 0)
		{
			return ToDouble(Text(node[name], null), defaultValue);
		}

		public static int GetValueInt(this XmlNode node, string name, int defaultValue = 0)
		{
			return ToInt(Text(node[name], null), defaultValue);
		}

		public static bool GetValueBool(this XmlNode node, string name, bool defaultValue = false)
		{
			return ToBool(Text(node[name], null), defaultValue);
		}

		public static string GetAttributeString(this XmlNode node, string name, string defaultValue = "")
		{
			return Text(node.Attributes[name], defaultValue);
		}

		public static int GetAttributeInt(this XmlNode node, string name, int defaultValue = 0)
		{
			return ToInt(Text(node.Attributes[name], null), defaultValue);
		}

		public static bool GetAttributeBool(this XmlNode node, string name, bool defaultValue = false)
		{
			return ToBool(Text(node.Attributes[name], null), defaultValue);
		}

		/// <summary>
		/// The element's inner text or the attribute's value; the default when it is missing or empty.
		/// </summary>
		private static string Text(XmlNode found, string defaultValue)
		{
			if (found == null || found.InnerText == "")
				return defaultValue;
			return found.InnerText;
		}

		private static double ToDouble(string text, double defaultValue)
		{
			double value;
			if (double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out value))
				return value;
			return defaultValue;
		}

		private static int ToInt(string text, int defaultValue)
		{
			int value;
			if (int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value))
				return value;
			return defaultValue;
		}

		private static bool ToBool(string text, bool defaultValue)
		{
			bool value;
			if (bool.TryParse(text, out value))
				return value;
			return defaultValue;
		}
	}
}
