using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace TELBELIA.Report.PrintService.Bread
{
	/// <summary>
	/// A report to print. Its pages are made by Create, once, when it is first printed; printing it
	/// again prints the same pages. A document with no page prints nothing.
	/// </summary>
	public abstract class Document : PrintDocument
	{
		internal readonly List<Page> Pages = new List<Page>();
		bool created_;
		int next_;

		public bool Landscape
		{
			get { return DefaultPageSettings.Landscape; }
			set { DefaultPageSettings.Landscape = value; }
		}

		public abstract void Create();

		public Page AddPage()
		{
			var page = new Page();
			Pages.Add(page);
			return page;
		}

		protected override void OnBeginPrint(PrintEventArgs e)
		{
			if (!created_)
				Create();
			created_ = true;
			next_ = 0;
			e.Cancel = Pages.Count == 0;
			base.OnBeginPrint(e);
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			// Pages are laid out in hundredths of an inch, as the margins come. Under Mono, text on a
			// printed page takes that unit for points, so the page is drawn in points scaled to it.
			// Mono draws every page with the same Graphics, so its state is put back after each.
			var state = e.Graphics.Save();
			e.Graphics.PageUnit = GraphicsUnit.Point;
			e.Graphics.ScaleTransform(.72f, .72f);
			Pages[next_++].Table.Draw(e.Graphics, e.MarginBounds);
			e.Graphics.Restore(state);
			e.HasMorePages = next_ < Pages.Count;
			base.OnPrintPage(e);
		}
	}
}
