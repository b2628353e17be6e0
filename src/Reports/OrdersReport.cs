/*
 * Builds a printable list of one day's orders that have nothing taken or returned yet, sorted by
 * time of day, followed by a quantity total for each bread type. The constructor loads, filters
 * and sorts the orders once. Create then lays them out in pages of up to 20 rows, each under a
 * dated title and a column heading. It sums quantities per type as it prints and appends the
 * totals block to the last page's table.
 */
using System;
using System.Collections.Generic;
using TELBELIA.DomainModel.Bread;
using TELBELIA.Persistence.Bread;
using TELBELIA.Report.PrintService.Bread;

namespace Reports
{
    public class OrdersReport : Document
    {
        /// <summary>
        /// Report date, used only in the page title.
        /// </summary>
        private DateTime dt;
        /// <summary>
        /// Filtered orders in print order, filled by the constructor and read by Create.
        /// </summary>
        private List<Order> orders = new List<Order>();
        public OrdersReport(DateTime date)
        {
            dt = date;
            // SortedList keeps its keys ascending, so orders print earliest first. Orders with no
            // time use TimeSpan.Zero and come before any timed order.
            var ordByTime = new SortedList<TimeSpan, List<Order>>();
            var allorders = OrderFacade.Instance.Load(date, date);
            foreach (var o in allorders)
                if (o.Taken == 0 && o.Returned == 0)
                {
                    var key = (o.Time == null) ? TimeSpan.Zero : o.Time.Value.TimeOfDay;
                    if (!ordByTime.ContainsKey(key)) ordByTime[key] = new List<Order>();
                    ordByTime[key].Add(o);
                }
            // Orders that share a time stay in the order Load returned them.
            foreach (var key in ordByTime.Keys)
            {
                orders.AddRange(ordByTime[key]);
            }


        }
        public override void Create()
        {
            const int maxOrdersOnPage = 20;
            // This total sets the page count, not the order count alone. For example, 25 orders
            // and 4 bread types give 30, so pages start at index 0 and 20.
            var totalRecs = orders.Count + BreadTypeFacade.Instance.GetList().Count + 1;
            var totalBread = new Dictionary<uint, uint>();
            var general = new Style();
            var header = general.Resize(2);
            var regular = general.Resize(1);
            Table table = null;

            for (int index = 0; index < totalRecs; index += maxOrdersOnPage)
            {
                var page = this.AddPage();
                table = page.Table.AppendTable();
                table.Append("ORDERS ON " + DTime.ToMMddyyyy(dt, "/"), general.Size(14));
                table = page.Table.AppendTable();
                table.Append("#", header, "TYPE", header, "CLIENT", header, "QUANTITY", header);
                table.SetColumnWidth(Table.Column.SizePolicy.FitWindow);

                // Also bounded by orders.Count, so a page beyond the last order gets only its
                // title and heading.
                for (int i = index; i < index + maxOrdersOnPage && i < orders.Count; i++)
                {
                    var ord = orders[i];
                    var number = ord.Id.ToString();
                    if (ord.Time != null)
                    {
                        number += " " + DTime.ToPM_AM_Time(ord.Time.Value.TimeOfDay);
                    }
                    table.Append(number, regular, BreadTypeFacade.Instance.GetById(ord.Type).Name, regular, ord.ClientInfo,
                        regular, ord.Qty.ToString(), regular);
                    // Quantities are summed per type id while the rows print, and the totals block
                    // reads this dictionary.
                    if (!totalBread.ContainsKey(ord.Type)) totalBread[ord.Type] = 0;
                    totalBread[ord.Type] += ord.Qty;
                }

            }
            // totalRecs is at least 1, so here table holds the last page's row table and the
            // totals land below the final orders.
            if (table != null)
            {
                // The 4 matches the table's four columns.
                table.Append(
                    "--------------------------------------TOTAL-----------------------------------------------",
                    header, 4);
                foreach (var h in totalBread.Keys)
                {
                    table.Append(BreadTypeFacade.Instance.GetById(h).Name, header, 3, totalBread[h].ToString(), header);
                }
                table.Append("------------------------------------------------------------------------------------------"
                , 4, header);
            }




        }
    }
}
