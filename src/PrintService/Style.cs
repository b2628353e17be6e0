using System;
using System.Drawing;

namespace TELBELIA.Report.PrintService.Bread
{
	/// <summary>
	/// How a cell's text is drawn: by default a 10 point regular font, at the cell's left and top.
	/// A style is immutable: each member returns a new style.
	/// </summary>
	public class Style
	{
		float points_ = 10;
		FontStyle fontStyle_ = FontStyle.Regular;
		internal StringAlignment Alignment = StringAlignment.Near;
		internal StringAlignment LineAlignment = StringAlignment.Near;

		/// <summary>The font size in points.</summary>
		public Style Size(float points)
		{
			return With(s => s.points_ = points);
		}
		/// <summary>The font a number of points larger.</summary>
		public Style Resize(float points)
		{
			return Size(points_ + points);
		}
		public Style Bold { get { return With(s => s.fontStyle_ |= FontStyle.Bold); } }
		/// <summary>Centred across the cell.</summary>
		public Style Center { get { return With(s => s.Alignment = StringAlignment.Center); } }
		/// <summary>At the cell's right.</summary>
		public Style Right { get { return With(s => s.Alignment = StringAlignment.Far); } }
		/// <summary>Centred down the cell.</summary>
		public Style VCenter { get { return With(s => s.LineAlignment = StringAlignment.Center); } }

		internal Font Font()
		{
			return new Font(FontFamily.GenericSansSerif, points_, fontStyle_);
		}

		Style With(Action<Style> change)
		{
			var style = (Style)MemberwiseClone();
			change(style);
			return style;
		}
	}
}
