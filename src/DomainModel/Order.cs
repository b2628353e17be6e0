using System;

namespace TELBELIA.DomainModel.Bread
{
	/// <summary>
	/// A client's order of one bread type for one day.
	/// </summary>
	public class Order
	{
		public int Id { get; set; }
		public DateTime Date { get; set; }
		/// <summary>The pickup time; null when none was given.</summary>
		public DateTime? Time { get; set; }
		public uint ClientId { get; set; }
		/// <summary>The client as shown on reports: the client's name.</summary>
		public string ClientInfo { get; set; }
		/// <summary>The bread type's id.</summary>
		public uint Type { get; set; }
		public uint Qty { get; set; }
		/// <summary>The selling price of one loaf.</summary>
		public float Price { get; set; }
		public int Taken { get; set; }
		public int Returned { get; set; }
		public float Paid { get; set; }
	}
}
