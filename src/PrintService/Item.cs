using System.Drawing;

namespace TELBELIA.Report.PrintService.Bread
{
	/// <summary>
	/// What a table's cell holds. Lengths on the page are in hundredths of an inch; Height is in
	/// centimetres.
	/// </summary>
	public abstract class Item
	{
		public enum SizePolicy
		{
			Auto,
			/// <summary>A picture's width follows from its Height and its proportions.</summary>
			Minimal
		}

		internal const float Centimetre = 100 / 2.54f;
		internal const float Padding = 2;

		public SizePolicy WidthPolicy { get; set; }
		public float Height { get; set; }
		/// <summary>How many rows the cell covers, from its own down.</summary>
		public int RowSpan { get; set; } = 1;
		internal int ColumnSpan = 1;
		internal Style Style = new Style();

		/// <summary>The size the item takes when it may be as wide as width.</summary>
		internal abstract SizeF Measure(Graphics g, float width);
		internal abstract void Draw(Graphics g, RectangleF bounds);
	}
}
