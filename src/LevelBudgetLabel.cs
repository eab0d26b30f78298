/*
 * Shows the bound level's budget after a slash, so a budget of 500 gives "/ 500".
 */
using TordeRel;

public class LevelBudgetLabel: UIText<IBinding<Level>>
{
	protected override string GetText(IBinding<Level> level)
	{
		int budget = level.Data.configuration.budget;
		return "/ " + budget;
	}
}
