/// <summary>
/// The part of TokenReplacingLocalizedText that turns the service into the token's text.
/// </summary>
public partial class TokenReplacingLocalizedText<T>
{
	/// <summary>
	/// Default: the service's ToString, or an empty string for null.
	/// </summary>
	protected virtual void GetValueString(T service, out string serviceString)
	{
		serviceString = service == null ? string.Empty : service.ToString();
	}
}
