using System.Drawing;

namespace TELBELIA.Report.PrintService.Bread
{
	/// <summary>
	/// A picture, at its own size unless Height is set; with the Minimal width policy its width
	/// follows from its height and the picture's proportions.
	/// </summary>
	public class Img : Item
	{
		readonly Bitmap image_;

		public Img(Bitmap image)
		{
			image_ = image;
		}

		internal override SizeF Measure(Graphics g, float width)
		{
			var height = Height > 0 ? Height * Centimetre : image_.Height * 100 / image_.VerticalResolution;
			return new SizeF(WidthPolicy == SizePolicy.Minimal ? height * image_.Width / image_.Height : image_.Width * 100 / image_.HorizontalResolution, height);
		}

		internal override void Draw(Graphics g, RectangleF bounds)
		{
			g.DrawImage(image_, new RectangleF(bounds.Location, Measure(g, bounds.Width)));
		}
	}
}
