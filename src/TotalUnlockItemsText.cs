/// <summary>
/// Shows the Levels service's collectedUnlockItems count as plain text.
/// </summary>
public class TotalUnlockItemsText : UIText<Levels> {
	protected override string GetText(Levels levels) {
		return levels.collectedUnlockItems.ToString();
	}
}
