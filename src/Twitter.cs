/*
 * Posts text, a URL and an image path by calling the static Post method of an Android Java class;
 * the public Post forwards straight to _Post.
 */
using UnityEngine;

public class Twitter
{
	static string MINE_CLASS_NAME = "com.posttwitter.PostTwitter";
	public static void Post(string _post_text, string _url,string _img_path)
	{
		_Post(_post_text,_url,_img_path);
	}

	/// <summary>
	/// X（Twitter）投稿
	/// </summary>
	/// <param name="_post_text"></param>
	/// <param name="_url"></param>
	/// <param name="_img_path"></param>
	static void _Post(string _post_text,string _url,string _img_path)
	{
		// A new class handle is made per post and released by the using block after the call.
		using(AndroidJavaClass jc = new AndroidJavaClass(MINE_CLASS_NAME))
		{
			jc.CallStatic("Post", _post_text, _url,_img_path);
		}
	}
}
