namespace TELBELIA.Report.PrintService.Bread
{
	public class Page
	{
		/// <summary>The page's body: the tables appended to it, one below the other.</summary>
		public Table Table { get; } = new Table();
	}
}
