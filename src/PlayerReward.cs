/// <summary>
/// A reward reported by an ad provider: the amount of this reward and the running total the
/// provider has granted so far.
/// </summary>
public class PlayerReward
{
	public readonly string name;
	public readonly int amount;
	public readonly int totalAmount;

	public PlayerReward(string name, int amount, int totalAmount)
	{
		this.name = name;
		this.amount = amount;
		this.totalAmount = totalAmount;
	}
}
