using TordeRel;

public class ReplaySavegameScoreText : UIText<IBinding<ReplaySavegame>>
{
    protected override string GetText(IBinding<ReplaySavegame> replaySavegame)
    {
        return replaySavegame.Data.score.ToString();
    }
}
