using System.Linq;
using TELBELIA.DomainModel.Bread;

namespace TELBELIA.Persistence.Bread
{
	public class ClientFacade
	{
		public static readonly ClientFacade Instance = new ClientFacade();

		/// <summary>The client with that id, or null when there is none.</summary>
		public Client GetById(uint id)
		{
			return Database.Query("SELECT Name, Address FROM Clients WHERE Id = @p0",
				r => new Client { Name = r.GetString(0), Address = r.IsDBNull(1) ? null : r.GetString(1) }, id).FirstOrDefault();
		}

		public string GetName(uint id)
		{
			return GetById(id).Name;
		}
	}
}
