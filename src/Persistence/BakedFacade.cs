using System;
using System.Collections.Generic;
using TELBELIA.DomainModel.Bread;

namespace TELBELIA.Persistence.Bread
{
	public class BakedFacade
	{
		public static readonly BakedFacade Instance = new BakedFacade();

		/// <summary>
		/// What was baked from one day to another, both included; of one bread type, or of all
		/// when type is null.
		/// </summary>
		public List<Baked> Load(DateTime from, DateTime to, uint? type = null)
		{
			return Database.Query("SELECT Date, Type, Qty FROM Baked WHERE Date BETWEEN @p0 AND @p1 AND (@p2 IS NULL OR Type = @p2) ORDER BY Id",
				r => new Baked { Date = r.GetDateTime(0), Type = (uint)r.GetInt64(1), Qty = r.GetInt32(2) },
				Database.Day(from), Database.Day(to), type);
		}
	}
}
