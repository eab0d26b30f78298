/*
 * Displays the bound level's index as text, or "n/a" while the binding is unbound.
 */
using TordeRel;

public class LevelIndexText : UIText<IBinding<Level>> {
	protected override string GetText(IBinding<Level> levelBinding) {
		if (!levelBinding.IsBound) {
			return "n/a";
		}
		Level level = levelBinding.Data;
		return level.index.ToString();
	}
}
