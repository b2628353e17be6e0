/*
 * Loads the orders between two days, both included, together with each client's name, and orders
 * them by Id.
 */
using System;
using System.Collections.Generic;
using TELBELIA.DomainModel.Bread;

namespace TELBELIA.Persistence.Bread
{
	public class OrderFacade
	{
		public static readonly OrderFacade Instance = new OrderFacade();

		/// <summary>
		/// The orders dated from one day to another, both included, in the order they were stored.
		/// </summary>
		public List<Order> Load(DateTime from, DateTime to)
		{
			// The LEFT JOIN keeps an order whose client has no row and leaves its ClientInfo null.
			// Time adds the stored time of day to the order's date, so a date of 2026-12-13 and a
			// time of '09:30' give 2026-12-13 09:30. Both days are bound as YYYY-MM-DD text, so
			// BETWEEN compares them as strings.
			return Database.Query(
				"SELECT o.Id, o.Date, o.Time, o.ClientId, c.Name, o.Type, o.Qty, o.Price, o.Taken, o.Returned, o.Paid " +
				"FROM Orders o LEFT JOIN Clients c ON c.Id = o.ClientId WHERE o.Date BETWEEN @p0 AND @p1 ORDER BY o.Id",
				r => new Order
				{
					Id = r.GetInt32(0),
					Date = r.GetDateTime(1),
					Time = r.IsDBNull(2) ? (DateTime?)null : r.GetDateTime(1) + r.GetDateTime(2).TimeOfDay,
					ClientId = (uint)r.GetInt64(3),
					ClientInfo = r.IsDBNull(4) ? null : r.GetString(4),
					Type = (uint)r.GetInt64(5),
					Qty = (uint)r.GetInt64(6),
					Price = r.GetFloat(7),
					Taken = r.GetInt32(8),
					Returned = r.GetInt32(9),
					Paid = r.GetFloat(10)
				},
				Database.Day(from), Database.Day(to));
		}
	}
}
