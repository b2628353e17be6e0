namespace TELBELIA.DomainModel.Bread
{
	public class BreadType
	{
		public string Name { get; set; }
		/// <summary>Whether leftovers are counted for this type.</summary>
		public bool Leavings { get; set; }
	}
}
