using TordeRel.AdProvider;

// NOTE: Google requires a LinkedApp[Gray] button which links to the developer page on Google Play.
//       Amazon requires a MoreApps[Grey] button which triggers GameCircle.ShowMoreApps().
//       Therefore we handle this button in the special case of AdProvider.ShowMoreApps().
public class MoreGamesButton : Button
{
	/// <summary>
	/// The store-specific more-apps behaviour is handled inside AdProvider.ShowMoreApps.
	/// </summary>
	protected override void OnClicked()
	{
		AdProvider.ShowMoreApps();
	}
}
