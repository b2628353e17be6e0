/*
 * Builds a landscape printed report of bread items for one date. The constructor loads that day's
 * orders, the baked quantity summed per type and the price per type. CreateLines makes one row per
 * type from orders with ClientId 10, which fill the kitchen columns, then one row per type and
 * price from the other orders, which fill the sold, discount and leftover columns. Both passes
 * draw on the same per-type baked count, and the kitchen rows draw from it first. Create splits
 * the rows into pages, writes one table per page with merged cells for a type's price rows, and
 * adds a total row to the last table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TELBELIA.Persistence.Bread;
using TELBELIA.DomainModel.Bread;
using TELBELIA.Report.PrintService.Bread;

namespace Reports
{
	public class ItemReport: Document
	{
		List<Order> orders_;
		Dictionary<uint, int> bakedByType_;
		Dictionary<uint, float> priceByType_;

		DateTime dt;
		public ItemReport( DateTime date )
		{
			dt= date;

			orders_=OrderFacade.Instance.Load( dt, dt );
			// Groups the day's baked records by type and sums their Qty, giving one total per
			// type.
			bakedByType_=BakedFacade.Instance.Load( dt, dt, null )
				.GroupBy( x => x.Type )
				.ToDictionary( x => x.Key, x => x.Sum( d => d.Qty ) );

			// For each type, keeps the price of the latest entry dated on or before the report
			// date. For example, entries of 1.80 and 2.00 dated before the report date, and 2.20
			// dated after it, give 2.00.
			priceByType_=BreadTypePriceFacade.Instance.GetList()
				.Where( d => d.Date <= dt )
				.GroupBy( x => x.BreadTypeId )
				.ToDictionary( x => x.Key, x => x.OrderBy( s => s.Date ).Last().Price );
		}
		public class Line
		{
			public uint TypeId;
			public string TypeName;
			public bool Kitchen;
			public int? RowSpan;

			public float Price;

			public int Baked;
			public float BakedMoney;

			public int? ToKitchen;
			public float? ToKitchenMoney;

			public int? Sold;
			public float? SoldMoney;

			public float? Discount;

			public int? Left;
			public float? LeftMoney;


		}
		/// <summary>
		/// Changes bakedByType_ as it goes, so a second call starts from the reduced counts.
		/// </summary>
		List<Line> CreateLines()
		{
			var lines=new List<Line>();

			foreach( var o in orders_.Where( o => o.ClientId==10u )
				.GroupBy( x => x.Type ).ToDictionary( x => x.Key, x => x.ToList() )
				.OrderBy( x => x.Key ) )
			{
				// A type with no price on or before the report date stops the whole report with
				// this message.
				if( !priceByType_.ContainsKey( o.Key ) )
					throw new Exception( String.Format( "Please, input price for {0} on {1}", BreadTypeFacade.Instance.GetById( o.Key ).Name, dt.ToShortDateString() ) );

				var row=new Line();
				row.RowSpan=1;
				row.Kitchen=true;

				row.TypeId=o.Key;
				row.TypeName=BreadTypeFacade.Instance.GetById( o.Key ).Name;
				row.Price=priceByType_[ o.Key ];
				var baked=bakedByType_.ContainsKey( o.Key ) ? bakedByType_[ o.Key ] : 0;
				// Kitchen baked is capped at the kitchen quantity. For example, 50 baked and 30
				// ordered gives Baked 30; 50 baked and 60 ordered gives Baked 50.
				row.Baked=(int)( bakedByType_.ContainsKey( o.Key ) ? Math.Min( bakedByType_[ o.Key ], o.Value.Sum( x => x.Qty ) ) : 0 );
				row.BakedMoney=row.Baked*row.Price;
				row.ToKitchen=(int)( o.Value.Sum( x => x.Qty ) );
				row.ToKitchenMoney=row.Price*row.ToKitchen;

				lines.Add( row );

				// Stores what the kitchen did not take, so the sales rows see only the rest. With
				// 50 baked and 30 for the kitchen, 20 remains; with 60 for the kitchen, 0 remains.
				bakedByType_[ o.Key ]=baked>row.Baked ? baked-row.Baked : 0;
			}

			var salesByTypeAndPrice=orders_.Where( o => o.ClientId!=10u )
				.GroupBy( x => new { x.Type, x.Price } );

			var soldByType=orders_.Where( o => o.ClientId!=10u )
				.GroupBy( x => x.Type )
				.ToDictionary( x => x.Key, x => x.Sum( b => b.Qty ) );

			var types=new HashSet<uint>();

			foreach( var o in salesByTypeAndPrice.OrderBy( x => x.Key.Type ) )
			{
				if( !priceByType_.ContainsKey( o.Key.Type ) )
					throw new Exception( String.Format( "Please, input price for {0} on {1}", BreadTypeFacade.Instance.GetById( o.Key.Type ).Name, dt.ToShortDateString() ) );

				var row=new Line();

				if( !types.Contains( o.Key.Type ) )
				{
					// Only the first row of a type gets RowSpan, set to the number of distinct
					// prices it sold at. Later rows of that type keep it null and are drawn with
					// the sold columns only.
					row.RowSpan=salesByTypeAndPrice.Count( x => x.Key.Type==o.Key.Type );
					types.Add( o.Key.Type );
				}

				row.TypeId=o.Key.Type;
				row.TypeName=BreadTypeFacade.Instance.GetById( o.Key.Type ).Name;
				row.Price=priceByType_[ o.Key.Type ];
				var baked=bakedByType_.ContainsKey( o.Key.Type ) ? bakedByType_[ o.Key.Type ] : 0;
				// The first price row of a type takes all the remaining baked. The entry is then
				// set to 0, so later price rows of the type show Baked 0.
				row.Baked=bakedByType_.ContainsKey( o.Key.Type ) ? bakedByType_[ o.Key.Type ] : 0;
				row.BakedMoney=row.Baked*row.Price;
				row.Sold=(int)( o.Sum( x => x.Qty ) );
				row.SoldMoney=row.Sold*o.Key.Price;
				// Discount is the gap between the list price and the price charged, times the
				// quantity. For example, 10 sold at 1.50 against a list price of 2.00 gives 5.00.
				row.Discount=row.Sold*( row.Price-o.Key.Price );
				row.Left=0;
				row.LeftMoney=0;
				// Leftovers are counted only on the first row of a type, and only when the type is
				// flagged Leavings. With several prices, all non-kitchen sales of the type are
				// subtracted at once through soldByType.
				if( row.RowSpan.HasValue & BreadTypeFacade.Instance.GetById( o.Key.Type ).Leavings )
				{
					// For example, with 40 baked and 10 sold at one price and 15 at another, Left
					// is 40 - 25 = 15.
					if( row.RowSpan.Value>1 )
						row.Left=baked-(int)( soldByType[ o.Key.Type ] );
					else
						row.Left=( row.Baked-( row.Sold.HasValue ? row.Sold : 0 ) );

					row.LeftMoney=row.Left*row.Price;
				}

				bakedByType_[ o.Key.Type ]=baked>row.Baked ? baked-row.Baked : 0;
				lines.Add( row );
			}

			return lines;
		}

		public override void Create()
		{
			Landscape=true;

			var s_Default=new Style();
			var s_Header=s_Default.VCenter;
			var s_Title=s_Default.Center.Bold.Resize( 4 ).VCenter;
			var s_Footer=s_Default.Bold.Center.VCenter;

			var s_Number=s_Default.Right.VCenter;
			var s_Total=s_Default.Right.Bold;

			var lines=CreateLines();

			// The Sum calls over nullable values skip nulls, so rows without kitchen or sales
			// figures add nothing.
			var totalLine=new Line()
			{
				TypeName="TOTAL",

				BakedMoney=lines.Sum( x => x.BakedMoney ),

				ToKitchenMoney=lines.Sum( x => x.ToKitchenMoney ),

				SoldMoney=lines.Sum( x => x.SoldMoney ),

				Discount=lines.Sum( x => x.Discount ),

				LeftMoney=lines.Sum( x => x.LeftMoney ),
			};
			// Splits the rows into pages of up to 20. A type whose price rows would run on to the
			// next page starts that page, unless it alone fills this one: then its span ends here
			// and its remaining rows start a span there.
			var LINE_COUNT=20;
			var data=new List<Line[]>();
			while( lines.Any() )
			{
				var count=Math.Min( LINE_COUNT, lines.Count );
				// A row with a null RowSpan would begin the next page in the middle of a type, so
				// the cut is moved.
				if( count<lines.Count && !lines[ count ].RowSpan.HasValue )
				{
					var head=lines.FindLastIndex( count-1, x => x.RowSpan.HasValue );
					// Example: count is 20 and the last type head before row 20 is at index 17, so
					// this page gets 17 rows and the type starts the next page.
					if( head>0 )
						count=head;
					else
					{
						// Example: the first type has 25 price rows, so row 20 becomes a head with
						// span 5 and row 0 keeps span 20.
						lines[ count ].RowSpan=lines[ 0 ].RowSpan-count;
						lines[ 0 ].RowSpan=count;
					}
				}
				var rows=lines.Take( count ).ToArray();
				data.Add( rows );
				lines.RemoveRange( 0, rows.Length );
			}

			Table tbl=null;

			// These columns (type, price, baked, kitchen and leftover) hold one value per type and
			// are merged down its price rows. Columns 6 to 8 (sold, sold sum and discount) differ
			// per price.
			var spanCols=new List<int> { 0, 1, 2, 3, 4, 5, 9, 10 };

			foreach( var pagedata in data )
			{
				var p=AddPage();

				tbl=p.Table.AppendTable();
				tbl.SetBorder( RectangleStyle.Border.Left| RectangleStyle.Border.Right, null, .01f );
				tbl.Append( "Report on "+DTime.ToMMddyyyy( dt, "/" ), s_Title );
				tbl.Append( "\n" );

				tbl=p.Table.AppendTable();

				tbl.Append(
					"Type", s_Footer,
					"Price", s_Footer,
					"Baked\nqty", s_Footer,
					"Baked\nsum", s_Footer,
					"For kitchen\nqty", s_Footer,
					"For kitchen\nsum", s_Footer,
					"Sold\nqty", s_Footer,
					"Sold\nsum", s_Footer,
					"Discount", s_Footer,
					"Left\nqty", s_Footer,
					"Left\nsum", s_Footer );

				// Row 0 holds the column headers, so the data rows start at 1.
				var rowIndex=0;
				foreach( var line in pagedata )
				{
					rowIndex++;

					var sToKitchen=line.ToKitchen.HasValue ? line.ToKitchen.Value.ToString() : "";
					var sToKitchenMoney=line.ToKitchenMoney.HasValue ? line.ToKitchenMoney.Value.ToString( "C" ) : "";

					var sSold=line.Sold.HasValue ? line.Sold.ToString() : "";
					var sSoldMoney=line.SoldMoney.HasValue ? line.SoldMoney.Value.ToString( "C" ) : "";

					var sDiscount=line.Discount.HasValue ? line.Discount.Value.ToString( "C" ) : "";

					var sLeft=line.Left.HasValue ? line.Left.ToString() : "";
					var sLeftMoney=line.LeftMoney.HasValue ? line.LeftMoney.Value.ToString( "C" ) : "";



					if( line.RowSpan.HasValue )
					{
						tbl.Add( 0, rowIndex,
							line.TypeName, s_Header,
							line.Price.ToString( "C" ), s_Number,
							line.Baked.ToString(), s_Number,
							line.BakedMoney.ToString( "C" ), s_Number,

							sToKitchen, s_Number,
							sToKitchenMoney, s_Number,

							sSold, s_Number,
							sSoldMoney, s_Number,

							sDiscount, s_Number,

							sLeft, s_Number,
							sLeftMoney, s_Number
							);

						if( line.RowSpan.Value>1 )
							spanCols.ForEach( col => tbl.GetItem( col, rowIndex ).RowSpan=line.RowSpan.Value );
					}
					else
					{
						// A continuation row writes only the sold, sold sum and discount cells,
						// starting at column 6.
						tbl.Add( 6, rowIndex,
							sSold, s_Number,
							sSoldMoney, s_Number,
							sDiscount, s_Number
							);
					}
				}


			}
			// tbl is still null only when there were no rows at all. Otherwise the totals and
			// column widths go to the last page's table only.
			if( tbl!=null )
			{
				var sBakedMoney=totalLine.BakedMoney.ToString( "C" );
				var sToKitchenMoney=totalLine.ToKitchenMoney.HasValue ? totalLine.ToKitchenMoney.Value.ToString( "C" ) : "";

				var sSoldMoney=totalLine.SoldMoney.HasValue ? totalLine.SoldMoney.Value.ToString( "C" ) : "";

				var sDiscount=totalLine.Discount.HasValue ? totalLine.Discount.Value.ToString( "C" ) : "";

				var sLeftMoney=totalLine.LeftMoney.HasValue ? totalLine.LeftMoney.Value.ToString( "C" ) : "";

				tbl.Append(
					totalLine.TypeName, s_Footer,
					"", s_Total,
					"", s_Total,
					sBakedMoney, s_Total,

					"", s_Total,
					sToKitchenMoney, s_Total,

					"", s_Total,
					sSoldMoney, s_Total,

					sDiscount, s_Total,

					"", s_Total,
					sLeftMoney, s_Total
					);

				tbl.SetBorder( RectangleStyle.Border.Left| RectangleStyle.Border.Right, null, .01f );

				tbl.SetColumnWidth( Table.Column.SizePolicy.Auto );
				tbl.SetColumnWidth( Table.Column.SizePolicy.Fixed, 0 );
				tbl.WidthPolicy=Item.SizePolicy.Auto;
			}
		}

	}
}
