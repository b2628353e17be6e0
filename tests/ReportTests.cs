/*
 * Builds a fresh SQLite database for each test and prints a report to a PreviewPrintController, so
 * nothing reaches a printer. It then checks the rows laid out on the report's pages. Database must
 * run before printing. Tests run one at a time because they all rewrite test.db.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Data.Sqlite;
using Reports;
using TELBELIA.Report.PrintService.Bread;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bread.Tests
{
	/// <summary>
	/// Each test makes the database from the shipped schema, prints a report as the example does,
	/// to previews, and reads what the report laid out.
	/// </summary>
	public class ReportTests
	{
		static readonly DateTime Day = new DateTime(2026, 12, 13);
		/// <summary>
		/// These rows are shared by every test: client 2 has no address, and Tandoor counts
		/// leftovers while Rye does not.
		/// </summary>
		const string Rows =
			"INSERT INTO Clients VALUES (1, 'Cafe', '1 Main St'), (2, 'Deli', NULL);" +
			"INSERT INTO BreadTypes VALUES (1, 'Tandoor', 1), (2, 'Rye', 0);";
		/// <summary>50 Tandoor baked; 10 to the kitchen, 20 sold at the list price.</summary>
		const string KitchenAndSelling =
			"INSERT INTO BreadTypePrices (BreadTypeId, Date, Price) VALUES (1, '2026-12-01', 2);" +
			"INSERT INTO Baked (Date, Type, Qty) VALUES ('2026-12-13', 1, 50);" +
			"INSERT INTO Orders (Date, ClientId, Type, Qty, Price) VALUES ('2026-12-13', 10, 1, 10, 2), ('2026-12-13', 1, 1, 20, 2);";

		public ReportTests()
		{
			// Fixes the culture so that money and dates come out as "$2.00" and "12/13/2026", as
			// the expected strings need.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
		}

		static void Database(string rows)
		{
			// Deleting the file first leaves no row from an earlier test. The schema, the shared
			// rows and the test's own rows then run as one batch.
			File.Delete("test.db");
			using (var connection = new SqliteConnection(ConfigurationManager.ConnectionStrings["Bread"].ConnectionString))
			using (var command = connection.CreateCommand())
			{
				connection.Open();
				command.CommandText = File.ReadAllText("schema.sql") + Rows + rows;
				command.ExecuteNonQuery();
			}
		}

		static PreviewPageInfo[] Print(Document report)
		{
			var controller = new PreviewPrintController();
			report.PrintController = controller;
			report.Print();
			return controller.GetPreviewPageInfo();
		}

		/// <summary>A page's rows, nested tables' rows in their place, each its cells' texts joined by '|'.</summary>
		static List<string> Texts(Table table)
		{
			// A row whose first cell is a table is replaced by that table's rows. Null cells,
			// which stand in the columns a span covers, join as empty text.
			return table.Rows.SelectMany(row => row.FirstOrDefault() is Table
				? Texts((Table)row[0])
				: new List<string> { string.Join("|", row.Select(cell => (cell as Text)?.Value)) }).ToList();
		}

		static List<string> PrintedRows(Document report)
		{
			Print(report);
			return Texts(report.Pages[0].Table);
		}

		[Fact]
		public void OrdersReport_ListsOrdersNotTakenByPickupTime_WithTotalsPerType()
		{
			// Order 4 is fully taken and order 5 falls on the day before, so neither is listed.
			// The orders with no time come first, then the rest by pickup time.
			Database("INSERT INTO Orders (Id, Date, Time, ClientId, Type, Qty, Price, Taken) VALUES " +
				"(1, '2026-12-13', '09:30', 1, 1, 5, 2, 0), (2, '2026-12-13', NULL, 2, 2, 3, 3.5, 0), " +
				"(3, '2026-12-13', '07:15', 2, 1, 4, 2, 0), (4, '2026-12-13', NULL, 1, 1, 7, 2, 7), (5, '2026-12-12', NULL, 1, 1, 9, 2, 0);");
			var rows = PrintedRows(new OrdersReport(Day));
			Assert.Equal(new[] { "ORDERS ON 12/13/2026", "#|TYPE|CLIENT|QUANTITY", "2|Rye|Deli|3", "3 7:15 AM|Tandoor|Deli|4", "1 9:30 AM|Tandoor|Cafe|5" }, rows.Take(5));
			Assert.Contains("TOTAL", rows[5]);
			Assert.Equal(new[] { "Rye|||3", "Tandoor|||9" }, rows.Skip(6).Take(2));
		}

		[Fact]
		public void PeriodReport_SumsPerClientAndType_WithTotalsAndBaked()
		{
			Database("INSERT INTO Orders (Date, ClientId, Type, Qty, Price, Taken, Returned, Paid) VALUES " +
				"('2026-12-12', 1, 1, 10, 2, 10, 1, 15), ('2026-12-13', 1, 1, 5, 2, 5, 0, 10), " +
				"('2026-12-13', 2, 1, 4, 2, 4, 0, 8), ('2026-12-14', 2, 1, 9, 2, 9, 0, 0);" +
				"INSERT INTO Baked (Date, Type, Qty) VALUES ('2026-12-12', 1, 20), ('2026-12-13', 1, 10), ('2026-12-14', 1, 99);");
			// The period covers 12/12 and 12/13, so the 12/14 order and the 99 baked that day are
			// left out. The total's 19 is 15 + 4, $33 is 25 + 8 paid, and 30 is 20 + 10 baked.
			var rows = PrintedRows(new PeriodReport(Day.AddDays(-1), Day));
			Assert.Equal("Report ON 12/12/2026 - 12/13/2026", rows[0]);
			Assert.Equal(new[] { "Tandoor|Cafe|15|1|$25|$5|", "Tandoor|Deli|4|0|$8|$0|" }, rows.Skip(3).Take(2));
			Assert.Equal("Total for: |Tandoor|19|1|$33|$5|30", rows.Last());
		}

		[Fact]
		public void ItemReport_ShowsKitchenAndSellingRows_WithTotals()
		{
			Database(KitchenAndSelling);
			// The order for client 10 fills the first row. The other 40 of the 50 baked, at $2,
			// give $80, and the total of $100 is $20 + $80.
			var rows = PrintedRows(new ItemReport(Day));
			Assert.Equal(new[]
			{
				"Tandoor|$2.00|10|$20.00|10|$20.00|||||",
				"Tandoor|$2.00|40|$80.00|||20|$40.00|$0.00|20|$40.00",
				"TOTAL|||$100.00||$20.00||$40.00|$0.00||$40.00"
			}, rows.Skip(3));
		}

		[Fact]
		public void InvoiceReport_ShowsPaddedNumberClientAndMoney()
		{
			// Id 42 is padded with zeros to five digits, the client's name and address share one
			// cell on two lines, and 2 × $1.50 gives $3.00.
			Database("INSERT INTO Orders (Id, Date, ClientId, Type, Qty, Price) VALUES (42, '2026-12-13', 1, 1, 2, 1.5);");
			var rows = PrintedRows(new InvoiceReport(TELBELIA.Persistence.Bread.OrderFacade.Instance.Load(Day, Day).Single()));
			Assert.Contains("To: |Cafe\n1 Main St", rows);
			Assert.Contains("Invoice     #00042", rows);
			Assert.Equal("Tandoory\nBread|12/13/2026|2|$1.50|$3.00", rows.Last());
		}

		[Fact]
		public void ItemReport_WithoutPriceInForce_AsksForIt()
		{
			// The only Tandoor price starts the day after the report, so no price is in force on
			// the report's day and printing throws.
			Database("INSERT INTO BreadTypePrices (BreadTypeId, Date, Price) VALUES (1, '2026-12-14', 2);" +
				"INSERT INTO Orders (Date, ClientId, Type, Qty, Price) VALUES ('2026-12-13', 1, 1, 10, 2);");
			var error = Assert.Throws<Exception>(() => Print(new ItemReport(Day)));
			Assert.Equal("Please, input price for Tandoor on 12/13/2026", error.Message);
		}

		[Fact]
		public void ItemReport_TakesPriceInForce_GivesARowAPrice_AndLeftoversOnlyForLeavings()
		{
			// On 12/13 the $2 price from 12/10 is in force, not the later $3. Deli's order at
			// $1.50 gets its own row: 15 × $1.50 = $22.50, with 15 × $0.50 = $7.50 below list.
			// Only Tandoor shows leftovers, 50 − 20 − 15 = 15.
			Database("INSERT INTO BreadTypePrices (BreadTypeId, Date, Price) VALUES (1, '2026-12-01', 1), (1, '2026-12-10', 2), (1, '2026-12-20', 3), (2, '2026-12-01', 3.5);" +
				"INSERT INTO Baked (Date, Type, Qty) VALUES ('2026-12-13', 1, 50), ('2026-12-13', 2, 20);" +
				"INSERT INTO Orders (Date, ClientId, Type, Qty, Price) VALUES ('2026-12-13', 1, 1, 20, 2), ('2026-12-13', 2, 1, 15, 1.5), ('2026-12-13', 1, 2, 10, 3.5);");
			var report = new ItemReport(Day);
			var rows = PrintedRows(report);
			Assert.Equal(new[]
			{
				"Tandoor|$2.00|50|$100.00|||20|$40.00|$0.00|15|$30.00",
				"||||||15|$22.50|$7.50",
				"Rye|$3.50|20|$70.00|||10|$35.00|$0.00|0|$0.00"
			}, rows.Skip(3).Take(3));
			var table = (Table)report.Pages[0].Table.Rows[1][0];
			Assert.Equal(2, table.GetItem(0, 1).RowSpan);
		}

		[Fact]
		public void ItemReport_KeepsATypesPriceRowsOnOnePage_OrSpansThemAgainOnTheNext()
		{
			// Makes 42 orders, each at its own price i: 19 Tandoor rows and 23 Rye rows. The Rye
			// rows are split 20 and 3 over the next two pages.
			Database("INSERT INTO BreadTypePrices (BreadTypeId, Date, Price) VALUES (1, '2026-12-01', 2), (2, '2026-12-01', 3.5);" +
				"WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 42) " +
				"INSERT INTO Orders (Date, ClientId, Type, Qty, Price) SELECT '2026-12-13', 1, CASE WHEN i <= 19 THEN 1 ELSE 2 END, 1, i FROM n;");
			var report = new ItemReport(Day);
			Print(report);
			var heads = report.Pages.Select(page => (Table)page.Table.Rows[1][0]).Select(table => table.GetItem(0, 1));
			Assert.Equal(new[] { "Tandoor", "Rye", "Rye" }, heads.Select(cell => (cell as Text)?.Value));
			Assert.Equal(new[] { 19, 20, 3 }, heads.Select(cell => cell.RowSpan));
		}

		[Fact]
		public void Print_ItemReportInLandscape_TwiceWithTheSameNumbers()
		{
			Database(KitchenAndSelling);
			var report = new ItemReport(Day);
			var landscape = false;
			// Records the page settings each page is printed with, to check that the report asks
			// for landscape.
			report.PrintPage += (sender, e) => landscape = e.PageSettings.Landscape;
			Assert.Single(Print(report));
			var first = Texts(report.Pages[0].Table);
			// The second print reuses the pages made by the first, so it gives the same rows.
			Assert.Single(Print(report));
			Assert.True(landscape);
			Assert.Equal(first, Texts(report.Pages.Last().Table));
		}

		[Fact]
		public void Print_ReportWithNoPage_PrintsNone()
		{
			Database("");
			// With no orders and nothing baked, the report makes no page and nothing is printed.
			Assert.Empty(Print(new ItemReport(Day)));
		}
	}
}
