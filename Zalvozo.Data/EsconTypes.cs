using System;
using Sogo.Tools;

namespace Zalvozo.Data
{
	/// <summary>
	/// 計算イベントクラス
	/// </summary>
	public class CalcEventArgs : EventArgs
	{
		/// <summary>
		/// Carries no data; only signals that a calculation event happened.
		/// </summary>
		public CalcEventArgs()
		{
		}
	} // class CalcEventArgs

	/// <summary>
	/// 歩掛データ構造体定義
	/// </summary>
	public struct SisinData
	{
		public string ID;
		public string Name;
		public string ShowName;

		/// <summary>
		/// Keeps ShowName apart from Name so the displayed text can differ from the stored name.
		/// </summary>
		public SisinData( string id, string name, string showname )
		{
			this.ID = id;
			this.Name = name;
			this.ShowName = showname;
		}
	} // struct SisinData

	/// <summary>
	/// 労務費データ構造体定義
	/// </summary>
	public struct LaborData
	{
		public string ID;
		public string Name;

        public LaborData(string id, string name)
		{
            this.ID = id;
            this.Name = name;
		}
	} // struct LaborData

	/// <summary>
	/// 単位データ構造体定義
	/// </summary>
	public struct UnitData
	{
		public string Code;
		public string Name;
		
		/// <summary>
		/// Parameter names match the fields, so this. is required to assign the fields rather than
		/// the parameters.
		/// </summary>
		public UnitData( string Code, string Name )
		{
			this.Code = Code;
			this.Name = Name;
		}

	} // struct UnitData

	/// <summary>
	/// 価格名称データ構造体定義
	/// </summary>
	public struct PriceNameData
	{
		public string Code;
		public string Name;
		
		public PriceNameData( string Code, string Name )
		{
			this.Code = Code;
			this.Name = Name;
		}

	} // struct PriceNameData
}
