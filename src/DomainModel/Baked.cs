using System;

namespace TELBELIA.DomainModel.Bread
{
	/// <summary>
	/// A quantity of one bread type baked on one day.
	/// </summary>
	public class Baked
	{
		public DateTime Date { get; set; }
		public uint Type { get; set; }
		public int Qty { get; set; }
	}
}
