/*
 * Reads every row of the bread type price table, ordered by Id, and leaves it to callers to pick
 * the price in force on a day.
 */
using System.Collections.Generic;
using TELBELIA.DomainModel.Bread;

namespace TELBELIA.Persistence.Bread
{
	public class BreadTypePriceFacade
	{
		public static readonly BreadTypePriceFacade Instance = new BreadTypePriceFacade();

		/// <summary>Every price of every bread type, whatever its date.</summary>
		public List<BreadTypePrice> GetList()
		{
			// Each id is read as a 64-bit integer and cast to uint.
			return Database.Query("SELECT BreadTypeId, Date, Price FROM BreadTypePrices ORDER BY Id",
				r => new BreadTypePrice { BreadTypeId = (uint)r.GetInt64(0), Date = r.GetDateTime(1), Price = r.GetFloat(2) });
		}
	}
}
