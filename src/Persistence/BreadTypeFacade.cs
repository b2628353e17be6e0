/*
 * Reads bread types from the BreadTypes table through Database.Query, ordered by Id; GetList takes
 * every row and GetById only the row with one id.
 */
using System.Collections.Generic;
using System.Linq;
using TELBELIA.DomainModel.Bread;

namespace TELBELIA.Persistence.Bread
{
	public class BreadTypeFacade
	{
		public static readonly BreadTypeFacade Instance = new BreadTypeFacade();

		public List<BreadType> GetList()
		{
			return Load("");
		}

		/// <summary>The bread type with that id, or null when there is none.</summary>
		public BreadType GetById(uint id)
		{
			return Load(" WHERE Id = @p0", id).FirstOrDefault();
		}

		List<BreadType> Load(string where, params object[] values)
		{
			return Database.Query("SELECT Name, Leavings FROM BreadTypes" + where + " ORDER BY Id",
				r => new BreadType { Name = r.GetString(0), Leavings = r.GetBoolean(1) }, values);
		}
	}
}
