/*
 * Holds a client's name and an address that may be null.
 */
namespace TELBELIA.DomainModel.Bread
{
	public class Client
	{
		public string Name { get; set; }
		public string Address { get; set; }
	}
}
