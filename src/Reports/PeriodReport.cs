/*
 * Summarises the orders in a date range for each client and bread type, then for each type
 * alongside the quantity baked, and prints the rows in pages of up to 20. The constructor turns
 * everything into string rows in recs: a heading row, one row per client and type, then one "Total
 * for: " row per type. Create reads those rows back and picks styling and separator lines from the
 * text of each row's first cell. The row text built here and the checks in Create must therefore
 * stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELBELIA.DomainModel.Bread;
using TELBELIA.Persistence.Bread;
using TELBELIA.Report.PrintService.Bread;
using System.Windows.Forms;
using utils;

namespace Reports
{
    public class PeriodReport : Document
    {
        /// <summary>
        /// Range passed to both facade loads and printed in the title.
        /// </summary>
        private DateTime from_;
        private DateTime to_;
        /// <summary>
        /// Each row has seven cells, matching the seven-column Append in Create.
        /// </summary>
        private List<string[]> recs = new List<string[]>();
        public PeriodReport(DateTime from, DateTime to)
        {
            from_ = from;
            to_ = to;
            var all = OrderFacade.Instance.Load(from_, to_);
            // This is a deferred query, so it runs again when groupByType is built and repeats the
            // name lookups. Own is the amount still owed: 10 taken at price 2 with 15 paid gives
            // 20 - 15 = 5.
            var groupped = all.GroupBy(o => new { o.ClientId, o.Type })
                                            .Select(o => new
                                            {
                                                Taken = o.Sum(x => x.Taken),
                                                Returned = o.Sum(x => x.Returned),
                                                Paid = o.Sum(x => x.Paid),
                                                Own = o.Sum(x => x.Taken * x.Price - x.Paid),
                                                Client = o.Key.ClientId,
                                                Type = o.Key.Type,
                                                ClientName = ClientFacade.Instance.GetName(o.Key.ClientId),
                                                TypeName = BreadTypeFacade.Instance.GetById(o.Key.Type).Name
                                            });
            // Create checks this row's "Type" cell to draw a separator under it.
            recs.Add(new[] { "Type", "Client", "Taken", "Returned", "Paid", "Own", "Baked"});
            foreach (var r in groupped)
            {
                // The Baked cell stays empty on per-client rows; only the total rows carry it.
                recs.Add(new[] { r.TypeName, r.ClientName, r.Taken.ToString(), r.Returned.ToString(), "$" + r.Paid.ToString(), "$" + r.Own.ToString(), "" });
            }
            var baked = BakedFacade.Instance.Load(from_, to_);

            // Baked quantity per type id over the same range.
            var bakedByType = baked.GroupBy(x => x.Type).ToDictionary(x => x.Key, x => x.Sum(b => b.Qty));
            // Totals come from the per-client groups, so only types with orders in the range get a
            // total row. A type with orders but no baked records shows 0.
            var groupByType = groupped.GroupBy(o => o.Type).Select(o => new
            {
                Type = o.Key,
                TypeName = BreadTypeFacade.Instance.GetById(o.Key).Name,
                Taken = o.Sum(x => x.Taken),
                Returned = o.Sum(x => x.Returned),
                Paid = o.Sum(x => x.Paid),
                Own = o.Sum(x => x.Own),
                Baked = bakedByType.ContainsKey(o.Key)? bakedByType[o.Key]: 0
            }).ToList();

            foreach (var s in groupByType)
            {
                // The "Total for: " prefix is what Create matches to make the row bold and draw a
                // separator above it.
                recs.Add(new[] { "Total for: ", s.TypeName, s.Taken.ToString(), s.Returned.ToString(), "$" + s.Paid.ToString(), "$" + s.Own.ToString(), s.Baked.ToString() });
            }

        }
        public override void Create()
        {
            const int maxOrdersOnPage = 20;
            var totalRecs = recs.Count;
            var general = new Style();
            var header = general.Resize(2);
            var regular = general.Resize(1);
            Table table = null;

            // For example, 45 records give pages starting at 0, 20 and 40. The heading row appears
            // only on the first page.
            for (int index = 0; index < totalRecs; index += maxOrdersOnPage)
            {
                var page = this.AddPage();
                table = page.Table.AppendTable();
                table.Append("Report ON " + DTime.ToMMddyyyy(from_, "/") + " - " + DTime.ToMMddyyyy(to_, "/"), general.Size(14));
                table = page.Table.AppendTable();
                table.SetColumnWidth(Table.Column.SizePolicy.FitWindow);
                for (int i = index; i < index + maxOrdersOnPage && i < recs.Count; i++)
                {
                    var r = recs[i];
                    var style = regular;
                    // Total rows get a bold style and a separator across all seven columns above
                    // them.
                    if(r[0].Contains("Total"))
                    {
                        style = header.Bold;
                        table.Append("-----------------------------------------------------", 7, general.Center);
                    }
                    table.Append(r[0], style, r[1], style, r[2], style, r[3], style, r[4], style, r[5], style, r[6], style);
                    // Matches the heading row, so its separator is drawn after it.
                    if (r[0].Contains("Type"))
                    {
                        style = style.Bold;
                        table.Append("-----------------------------------------------------", 7, general.Center);
                    }

                 }
                    // Applied once each page's rows are filled.
                    table.SetColumnWidth(Table.Column.SizePolicy.FitWindow, 0, 1);

                }

            

        }
    }
}
