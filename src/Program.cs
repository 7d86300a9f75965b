namespace GameJam
{
#if WINDOWS || XBOX || DESKTOPGL
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main(string[] args)
		{
			using (GameJamGame game = new GameJamGame())
			{
				game.Run();
			}
		}
	}
#endif
}
