/// <summary>
/// The part of Token2ReplacingLocalizedText that turns the two services into the tokens' texts.
/// </summary>
public partial class Token2ReplacingLocalizedText<T1, T2>
{
	/// <summary>
	/// Default: each service's ToString, or an empty string for null.
	/// </summary>
	protected virtual void GetValueStrings(T1 service1, out string service1String, T2 service2, out string service2String)
	{
		service1String = service1 == null ? string.Empty : service1.ToString();
		service2String = service2 == null ? string.Empty : service2.ToString();
	}
}
