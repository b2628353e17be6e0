using System;

namespace Reports
{
	/// <summary>
	/// The key by which ItemReport groups sales: a bread type and a selling price, equal by value.
	/// </summary>
	public class k<T1, T2> : Tuple<T1, T2>
	{
		public k(T1 type, T2 price) : base(type, price)
		{
		}
		public T1 Type { get { return Item1; } }
		public T2 Price { get { return Item2; } }
	}
}
