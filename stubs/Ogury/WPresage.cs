// Stand-in for the Ogury (Presage) ads plug-in: no ad server is reached, so every ad request answers "not found".
namespace WPresage
{
	public interface IADHandler
	{
		void OnAdNotFound();
	}

	public class WPresage
	{
		public static void Initialize()
		{
		}

		public static void AdToServe(string placement, IADHandler handler)
		{
			handler.OnAdNotFound();
		}
	}
}
