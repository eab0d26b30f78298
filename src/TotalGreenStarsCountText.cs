/// <summary>
/// Displays the stunt scorer's green star count prefixed with "x", for example "x3".
/// </summary>
public class TotalGreenStarsCountText : UIText<StuntScorer>
{
	protected override string GetText(StuntScorer stuntScorer)
	{
		return "x" + stuntScorer.totalGreenStars;
	}
}
