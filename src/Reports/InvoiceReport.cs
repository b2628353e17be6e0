/*
 * Builds a one-page invoice for one order: a logo table, a header table with the order date, the
 * client's name and address and a zero-padded invoice number, then a heading row and a single item
 * row. The client is fetched twice through ClientFacade, once for the name and once for the
 * address.
 */
using System;
using System.Linq;
using System.Drawing;
using TELBELIA.Report.PrintService.Bread;
using TELBELIA.DomainModel.Bread;
using TELBELIA.Persistence.Bread;
using utils;

namespace Reports
{
	public class InvoiceReport : Document
	{
		private Order order_ = null;
		public InvoiceReport( Order o )
		{
			order_ = o;
		}
		public override void Create()
		{
			Page p = this.AddPage();
			Style style = new Style();
			Style fontSize = style.Size( 14 );
			Bitmap img = new Bitmap("icons/logo.jpg");
			Img logo = new Img(img);
			logo.WidthPolicy = Img.SizePolicy.Minimal;
			logo.Height      = 2f; 
			Table table = p.Table.AppendTable();
			table.Append(logo);
			table = p.Table.AppendTable();
			table.Append(DTime.ToMMddyyyy(order_.Date,"/"));
			table.Append("To: ", String.Format("{0}\n{1}", ClientFacade.Instance.GetById(order_.ClientId).Name, ClientFacade.Instance.GetById(order_.ClientId).Address));
			table.Append("\n\n\n\n\n\n");
			table.SetColumnWidth(Table.Column.SizePolicy.Auto);
			table.Append("Invoice     #" + Utils.text.CharSpaceLeft(order_.Id.ToString(), 5, '0'),fontSize);
			table.Append("\n\n");
			table = p.Table.AppendTable();
			table.Append("Item", "Date", "Amount", "Price", "Total");
			table.SetBorder(0, RectangleStyle.Border.Bottom, 0.05f);
			table.Append("\n");
			string total = Math.Round(order_.Qty*order_.Price, 2).ToString();
			string price = Math.Round(order_.Price, 2).ToString();
			// Both amounts are padded to two decimals: a total of 12 becomes "12." then "12.0"
			// then "12.00", and 12.5 becomes "12.50".
			if ( !total.Contains('.') ) total += ".";
			if ( !price.Contains('.') ) price += ".";
			while ( total.IndexOf('.') >= total.Length-2 ) total += '0';
			while ( price.IndexOf('.') >= price.Length-2 ) price += '0';
			
			// The item text is fixed, and every cell uses the 14-point style.
			table.Append("Tandoory\nBread", fontSize, DTime.ToMMddyyyy(order_.Date,"/"), fontSize, order_.Qty.ToString(), fontSize, "$"+price, fontSize, "$"+total,fontSize);			
		}
	}
}
