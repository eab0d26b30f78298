/*
 * Text that shows the bound level's score, or "n/a" while the binding holds no level.
 */
using TordeRel;

public class LevelScoreText : UIText<IBinding<Level>>
{
    protected override string GetText(IBinding<Level> levelBinding)
    {
        if (!levelBinding.IsBound) {
            return "n/a";
        }
        var level = levelBinding.Data;
        return level.score.ToString();
    }
}
