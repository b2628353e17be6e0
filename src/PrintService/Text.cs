using System;
using System.Drawing;

namespace TELBELIA.Report.PrintService.Bread
{
	/// <summary>
	/// A cell's text in the cell's style, wrapped to the cell's width; '\n' breaks a line.
	/// </summary>
	internal class Text : Item
	{
		internal readonly string Value;

		internal Text(string value)
		{
			Value = value;
		}

		internal override SizeF Measure(Graphics g, float width)
		{
			using (var font = Style.Font())
			{
				var size = g.MeasureString(Value, font, (int)Math.Max(1, width - 2 * Padding));
				return new SizeF(size.Width + 2 * Padding, size.Height + 2 * Padding);
			}
		}

		internal override void Draw(Graphics g, RectangleF bounds)
		{
			using (var font = Style.Font())
			// The cell is sized to the text, so it is not clipped: under Mono, text clipped to its
			// box is left out of a printed page.
			using (var format = new StringFormat(StringFormatFlags.NoClip) { Alignment = Style.Alignment, LineAlignment = Style.LineAlignment })
				g.DrawString(Value, font, Brushes.Black, RectangleF.Inflate(bounds, -Padding, -Padding), format);
		}
	}
}
