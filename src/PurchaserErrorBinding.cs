/*
 * Exposes the Purchaser's current error string as binding data, null or empty when there is none.
 */
using TordeRel;

public class PurchaserErrorBinding : ServiceToBinding<Purchaser, string>
{
	protected override string GetData(Purchaser source)
	{
		return source.error;
	}
}
