/*
 * Wraps the Prime31 Twitter Android plugin as a singleton that logs in and out, posts status
 * updates and reads the configuration to learn the short URL length. Request results arrive
 * through TwitterManager events. requestDidFinishEvent and requestDidFailEvent turn them into an
 * error string, log out on the failures they detect, and fire the one-shot onPostFinish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class TwManager : MonoBehaviour
{
	private static TwManager instance = null;


	public string consumerKey;
	public string consumerSecret;

	public OnPostFinish onPostFinish;
	public delegate void OnPostFinish(string error, object result);

	/// <summary>
	/// Default used until a configuration response supplies short_url_length.
	/// </summary>
	private int shortUrlLength = 22;

	public static TwManager Instance
	{
		get { return instance; }
	}

	public int ShortUrlLength
	{
		get { return shortUrlLength; }
		set { shortUrlLength = value; }
	}


	void Awake()
	{
		instance = this;

		// Awake runs before Start, so the plugin is initialised before Start checks the login.
		TwitterAndroid.init(consumerKey, consumerSecret, "twitterplugin");
	}

	void Start()
	{
		if(isLoggedIn())
		{
			GetConfiguration();
		}
	}

	public void Login()
	{
		TwitterAndroid.showLoginDialog();
	}

	public void Logout()
	{
		TwitterAndroid.logout();
		// Re-initialises with the same keys as Awake after logging out.
		TwitterAndroid.init(consumerKey, consumerSecret, "twitterplugin");
	}

	public bool isLoggedIn()
	{
		return TwitterAndroid.isLoggedIn();
	}

	public void PostMessage(string message)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("status", message);

		TwitterAndroid.postStatusUpdate(message);
	}

	public void GetConfiguration()
	{
		TwitterAndroid.performRequest("GET", "1.1/help/configuration.json");
	}

	void OnEnable()
	{
		TwitterManager.requestDidFinishEvent += requestDidFinishEvent;
		TwitterManager.requestDidFailEvent += requestDidFailEvent;
	}

	void OnDisable()
	{
		TwitterManager.requestDidFinishEvent -= requestDidFinishEvent;
		TwitterManager.requestDidFailEvent -= requestDidFailEvent;
	}

	private void requestDidFinishEvent(object result)
	{
		string error = null;

		if(result != null)
		{
			Prime31.Utils.logObject(result);

			IDictionary info = (IDictionary)result;
			if(info.Contains("errors"))
			{
				// Each entry's message replaces the error string, so with several entries only the
				// last message remains. A code of 89 on any entry logs out.
				IList errors = (IList)info["errors"];
				foreach(var err in errors)
				{
					IDictionary _err = (IDictionary)err;
					if(_err.Contains("message"))
					{
						error = "message:" + _err["message"];
					}

					if(_err.Contains("code"))
					{
						error += "\ncode:" + _err["code"];

						if(int.Parse(_err["code"].ToString()) == 89)
						{
							if(isLoggedIn())
							{
								Logout();
							}
						}
					}
				}
			}
			else if(info.Contains("short_url_length"))
			{
				shortUrlLength = int.Parse(info["short_url_length"].ToString());
			}
		}
		else
		{
			// A null result counts as an error and logs out.
			error = "result is null.";
			if(isLoggedIn())
			{
				Logout();
			}
		}

		// Fires for any finished request, including the configuration reply, and is then cleared.
		if(onPostFinish != null)
		{
			onPostFinish(error, result);
			onPostFinish = null;
		}
	}

	private void requestDidFailEvent(string error)
	{
		// Any failed request logs out before the error is passed on.
		if(isLoggedIn())
		{
			Logout();
		}

		if(onPostFinish != null)
		{
			onPostFinish(error, null);
			onPostFinish = null;
		}
	}
}
