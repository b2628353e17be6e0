using System;

namespace TELBELIA.DomainModel.Bread
{
	/// <summary>
	/// A bread type's list price from the given day on.
	/// </summary>
	public class BreadTypePrice
	{
		public uint BreadTypeId { get; set; }
		public DateTime Date { get; set; }
		public float Price { get; set; }
	}
}
