// Stand-in for the Pixtel PXInapp SMS billing plug-in: no SMS is sent and no server is reached. It answers unpaid:
// it knows no products, nothing is paid, no code is accepted and every payment fails to be sent.
using UnityEngine;

public static class PXInapp
{
	/// <summary>The game's side of the plug-in's payment results.</summary>
	public interface PaymentCallback
	{
		void onPayment(PXInappProduct product, int result);
	}

	/// <summary>Results of checkPayment and initiatePayment other than a paid product's id.</summary>
	const int NotPaid = -2, SendImpossible = -3;

	public static void create(MonoBehaviour owner, string appKey, bool testMode)
	{
	}

	public static void setPaymentCallback(PaymentCallback paymentCallback)
	{
	}

	public static void resume()
	{
	}

	public static void destroy()
	{
	}

	public static void reset()
	{
	}

	public static string getUrl(string page)
	{
		return string.Empty;
	}

	public static PXInappProduct getInappProduct(int id)
	{
		return null;
	}

	public static int checkPayment(int id)
	{
		return NotPaid;
	}

	public static int checkPaymentCode(string code)
	{
		return NotPaid;
	}

	public static int initiatePayment(int id)
	{
		return SendImpossible;
	}

	public static int clearPayment(int id)
	{
		return NotPaid;
	}

	public static int getPaymentAskforSmsCode()
	{
		return 0;
	}
}

/// <summary>A product as the plug-in describes it.</summary>
public class PXInappProduct
{
	public int id;
	public int amount;
	public string priceString;
}

/// <summary>The plug-in's web view; nothing is shown.</summary>
public static class PXInappUnity
{
	public static void loadWebView(string url)
	{
	}
}
