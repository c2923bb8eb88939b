namespace vguitar
{
#if WINDOWS || XBOX
	/// The main class.
	
	static class Program
	{
		/// The main entry point for the application.
		
		static void Main(string[] args)
		{
			using(Game1 gm = new Game1()){
				gm.Run();
			}
		}
	}
#endif
}
