/*
 * Wraps the Prime31 Facebook Android plugin as a scene singleton. Awake registers the instance and
 * initialises the plugin, and callers then log in, request publish permission and post. Every post
 * result goes to OnPostFinishHandler, which logs out on error and fires the one-shot onPostFinish
 * callback.
 */
using UnityEngine;
using Prime31;

public class FbManager : MonoBehaviour
{
	private static FbManager instance = null;


	public FacebookSessionDefaultAudience audience;
	public OnPostFinish onPostFinish;
	public delegate void OnPostFinish(string error, object result);


	public static FbManager Instance
	{
		get { return instance; }
	}


	void Awake()
	{
		instance = this;

		audience = FacebookSessionDefaultAudience.Everyone;
		FacebookAndroid.init(true);
	}

	public void Login()
	{
		FacebookAndroid.login();
	}

	public void Logout()
	{
		FacebookAndroid.logout();
	}

	public bool isLoggedIn()
	{
		// Reports logged in only when the session is valid and already holds publish_actions, so a
		// read-only session returns false.
		return FacebookAndroid.isSessionValid() && FacebookAndroid.getSessionPermissions().Contains("publish_actions");
	}

	public bool ReauthorizeWithPublishPermissions()
	{
		// Returns true when a publish-permission login was started, and false when publish_actions
		// was already granted and nothing was requested.
		if(!FacebookAndroid.getSessionPermissions().Contains("publish_actions"))
		{
			string[] perms = new string[]{ "publish_actions" };
			FacebookAndroid.loginWithPublishPermissions(perms);
			return true;
		}

		return false;
	}

	public void PostMessage(string message)
	{
		Facebook.instance.postMessage(message, OnPostFinishHandler);
	}

	public void PostMessage(string message, string link, string linkName)
	{
		Facebook.instance.postMessageWithLink(message, link, linkName, OnPostFinishHandler);
	}

	private void OnPostFinishHandler(string error, object result)
	{
		// The logout on error needs a session that passes isLoggedIn, so an error with a read-only
		// session is only passed on.
		if(!string.IsNullOrEmpty(error) && isLoggedIn())
		{
			Logout();
		}

		if(onPostFinish != null)
		{
			onPostFinish(error, result);
			// Cleared after one call, so each post must set its own callback.
			onPostFinish = null;
		}
	}
}
