/*
 * Parses the command line into one of four reports and prints it to the default printer, returning
 * 0. Any failure, including missing arguments, a date that does not parse, or an invoice id with
 * no order that day, writes the exception's message to standard error and returns 1.
 */
using System;
using System.Globalization;
using System.Linq;
using Reports;
using TELBELIA.Persistence.Bread;
using TELBELIA.Report.PrintService.Bread;

namespace PrintReport
{
	/// <summary>
	/// Prints the report named on the command line to the default printer.
	/// </summary>
	static class Program
	{
		const string Usage = "usage: PrintReport.exe orders DATE | item DATE | period FROM TO | invoice DATE ID";

		static int Main(string[] args)
		{
			try
			{
				if (args.Length < 2 || (args[0] == "period" || args[0] == "invoice") && args.Length < 3)
					throw new ArgumentException(Usage);
				var date = DateTime.Parse(args[1], CultureInfo.InvariantCulture);
				Document report;
				switch (args[0])
				{
					case "orders":
						report = new OrdersReport(date);
						break;
					case "item":
						report = new ItemReport(date);
						break;
					case "period":
						report = new PeriodReport(date, DateTime.Parse(args[2], CultureInfo.InvariantCulture));
						break;
					case "invoice":
						// Loads that day's orders and takes the one whose Id matches; First throws
						// when none does.
						report = new InvoiceReport(OrderFacade.Instance.Load(date, date).First(o => o.Id == int.Parse(args[2])));
						break;
					default:
						throw new ArgumentException(Usage);
				}
				report.Print();
				return 0;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
				return 1;
			}
		}
	}
}
