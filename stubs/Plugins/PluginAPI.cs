// Stand-in for the phone-services plug-in: records the SMS to compose, the URL to open and the
// payment to track (and logs each); answers the server's NRU request with empty device ids.
using tofu.god.model;
using UnityEngine;

public class PluginAPI : MonoBehaviour
{
	public static PluginAPI Instance;
	public string smsTo, smsBody, url;
	public Payment payment;

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void MessageComposer(string to, string body)
	{
		smsTo = to;
		smsBody = body;
		Debug.Log("Phone: compose SMS to " + to + ": " + body);
	}

	public void OpenURL(string _url)
	{
		url = _url;
		Debug.Log("Phone: open " + _url);
	}

	public void TrackPayment(Payment _payment)
	{
		payment = _payment;
		Debug.Log("Phone: track payment " + _payment.id);
	}

	public void requestNruInfo()
	{
		ClientRequest.SendNruInfo(Application.platform.ToString(), string.Empty, string.Empty, string.Empty);
	}
}
