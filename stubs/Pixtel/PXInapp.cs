// Stand-in for the Pixtel PXInapp SMS billing plug-in: no SMS is sent and no server is reached. It knows the products that
// the start lists (AddProduct), as the developer lists them at Pixtel, and keeps the device's paid products in a file of
// the persistent data folder. It answers unpaid: each payment reaches the payment callback as not sent, unless a test's
// own call to ApproveNextPayment lets it be paid.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class PXInapp
{
	/// <summary>The game's side of the plug-in's payment results.</summary>
	public interface PaymentCallback
	{
		void onPayment(PXInappProduct product, int result);
	}

	/// <summary>How long a payment's SMS takes to be answered.</summary>
	public const float smsSeconds = 1f;

	/// <summary>Results of checkPayment, initiatePayment and the payment callback other than a paid product's id.</summary>
	const int InProgress = -1, NotPaid = -2, SendImpossible = -3;

	static readonly Dictionary<int, PXInappProduct> products = new Dictionary<int, PXInappProduct>();
	static readonly HashSet<int> inProgress = new HashSet<int>();
	static MonoBehaviour owner;
	static PaymentCallback paymentCallback;
	static bool approveNextPayment;

	/// <summary>Lists a product at Pixtel, as the developer does.</summary>
	public static void AddProduct(int id, int amount, string priceString)
	{
		products[id] = new PXInappProduct { id = id, amount = amount, priceString = priceString };
	}

	/// <summary>Only tests call this: the next payment's SMS is sent and paid.</summary>
	public static void ApproveNextPayment()
	{
		approveNextPayment = true;
	}

	static string paidPath
	{
		get { return Path.Combine(Application.persistentDataPath, "PXInappPayments.txt"); }
	}

	/// <summary>The products that this device has paid for.</summary>
	static List<int> paid
	{
		get { return File.Exists(paidPath) ? File.ReadAllLines(paidPath).Select(int.Parse).ToList() : new List<int>(); }
	}

	static void SetPaid(int id, bool isPaid)
	{
		List<int> ids = paid;
		ids.Remove(id);
		if (isPaid)
			ids.Add(id);
		File.WriteAllLines(paidPath, ids.Select(i => i.ToString()));
	}

	public static void create(MonoBehaviour owner, string appKey, bool testMode)
	{
		PXInapp.owner = owner;
		approveNextPayment = false;
		inProgress.Clear();
	}

	public static void setPaymentCallback(PaymentCallback paymentCallback)
	{
		PXInapp.paymentCallback = paymentCallback;
	}

	public static void resume()
	{
	}

	public static void destroy()
	{
	}

	/// <summary>Test mode: forgets this device's payments.</summary>
	public static void reset()
	{
		File.Delete(paidPath);
	}

	public static string getUrl(string page)
	{
		return string.Empty;
	}

	public static PXInappProduct getInappProduct(int id)
	{
		PXInappProduct product;
		return products.TryGetValue(id, out product) ? product : null;
	}

	public static int checkPayment(int id)
	{
		return paid.Contains(id) ? id : inProgress.Contains(id) ? InProgress : NotPaid;
	}

	/// <summary>No SMS with a code is ever sent, so no code is valid.</summary>
	public static int checkPaymentCode(string code)
	{
		return NotPaid;
	}

	public static int initiatePayment(int id)
	{
		if (!products.ContainsKey(id))
			return SendImpossible;
		inProgress.Add(id);
		bool approved = approveNextPayment;
		approveNextPayment = false;
		owner.StartCoroutine(Answer(id, approved));
		return 0;
	}

	static IEnumerator Answer(int id, bool approved)
	{
		yield return new WaitForSeconds(smsSeconds);
		inProgress.Remove(id);
		if (approved)
			SetPaid(id, true);
		paymentCallback.onPayment(products[id], approved ? id : SendImpossible);
	}

	/// <summary>Consumes a paid product, so that it can be bought again.</summary>
	public static int clearPayment(int id)
	{
		if (!paid.Contains(id))
			return NotPaid;
		SetPaid(id, false);
		return 0;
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
