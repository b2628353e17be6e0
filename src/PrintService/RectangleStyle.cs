using System;

namespace TELBELIA.Report.PrintService.Bread
{
	public class RectangleStyle
	{
		/// <summary>The sides of a rectangle that get a line.</summary>
		[Flags]
		public enum Border
		{
			Left = 1,
			Right = 2,
			Bottom = 4
		}
	}
}
