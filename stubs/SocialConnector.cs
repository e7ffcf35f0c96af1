// Stand-in for the SocialConnector plugin (the OS share sheet), written as the global class the game
// calls. Plain: a share is only logged.
using UnityEngine;

public static class SocialConnector
{
	/// <summary>Shares a text, a URL and an image file: logged through Debug.Log.</summary>
	public static void Share(string text, string url, string textureUrl)
	{
		Debug.Log("SocialConnector.Share: text=\"" + text + "\" url=\"" + url + "\" image=\"" + textureUrl + "\"");
	}
}
