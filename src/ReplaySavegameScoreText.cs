/*
 * Shows the bound replay savegame's score in its default string form.
 */
using TordeRel;

public class ReplaySavegameScoreText : UIText<IBinding<ReplaySavegame>>
{
    protected override string GetText(IBinding<ReplaySavegame> replaySavegameBinding)
    {
        return replaySavegameBinding.Data.score.ToString();
    }
}
