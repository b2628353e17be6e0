namespace utils
{
	public static class Utils
	{
		public static class text
		{
			/// <summary>
			/// Pads the string on the left with the character up to the length; a longer string
			/// stays as it is.
			/// </summary>
			public static string CharSpaceLeft(string s, int length, char c)
			{
				return s.PadLeft(length, c);
			}
		}
	}
}
