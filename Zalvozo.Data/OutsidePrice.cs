/*
 * Carries outside-price figures in four parallel sets of eight categories: amounts, unit prices,
 * quantities and 割戻 quantities. 金額 and 単価 total the first two sets; the two quantity sets are only
 * stored.
 */
namespace Zalvozo.Data
{
	public class OutsidePrice
	{
		//ここから単価ｼｰﾄ対応
		public double 労務;
		public double 材料;
		public double 外注;
		public double 損料;
		public double 処分;
		public double リース;
		public double 市場;
		public double 経費;

		public double 単価労務;
		public double 単価材料;
		public double 単価外注;
		public double 単価損料;
		public double 単価処分;
		public double 単価リース;
		public double 単価市場;
		public double 単価経費;

		public double 数量労務;
		public double 数量材料;
		public double 数量外注;
		public double 数量損料;
		public double 数量処分;
		public double 数量リース;
		public double 数量市場;
		public double 数量経費;

		public double 割戻数量労務;
		public double 割戻数量材料;
		public double 割戻数量外注;
		public double 割戻数量損料;
		public double 割戻数量処分;
		public double 割戻数量リース;
		public double 割戻数量市場;
		public double 割戻数量経費;

		/// <summary>
		/// Zeroes all 32 fields one by one, so a category added to one set needs a line in each of
		/// the four groups here.
		/// </summary>
		public OutsidePrice()
		{
			this.労務 = 0;
			this.材料 = 0;
			this.外注 = 0;
			this.損料 = 0;
			this.処分 = 0;
			this.リース = 0;
			this.市場 = 0;
			this.経費 = 0;

			this.単価労務 = 0;
			this.単価材料 = 0;
			this.単価外注 = 0;
			this.単価損料 = 0;
			this.単価処分 = 0;
			this.単価リース = 0;
			this.単価市場 = 0;
			this.単価経費 = 0;

			this.数量労務 = 0;
			this.数量材料 = 0;
			this.数量外注 = 0;
			this.数量損料 = 0;
			this.数量処分 = 0;
			this.数量リース = 0;
			this.数量市場 = 0;
			this.数量経費 = 0;

			this.割戻数量労務 = 0;
			this.割戻数量材料 = 0;
			this.割戻数量外注 = 0;
			this.割戻数量損料 = 0;
			this.割戻数量処分 = 0;
			this.割戻数量リース = 0;
			this.割戻数量市場 = 0;
			this.割戻数量経費 = 0;

		}

		public double 金額
		{
			get
			{
				return (
					this.労務 +
					this.材料 +
					this.外注 +
					this.損料 +
					this.処分 +
					this.リース +
					this.市場 +
					this.経費
					);
			}
		}

		/// <summary>
		/// Sums only the 単価-prefixed fields, e.g. 単価労務 1200 plus 単価材料 800 gives 2000; the quantity
		/// sets play no part.
		/// </summary>
		public double 単価
		{
			get
			{
				return (
					this.単価労務 +
					this.単価材料 +
					this.単価外注 +
					this.単価損料 +
					this.単価処分 +
					this.単価リース +
					this.単価市場 +
					this.単価経費
					);
			}
		}
	}
}
