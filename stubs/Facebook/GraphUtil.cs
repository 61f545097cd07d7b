// Stand-in for GraphUtil (Facebook "Friend Smash" sample utility): picture URLs and blank picture textures.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class GraphUtil
{
	public static string DeserializePictureURL(object userObject)
	{
		var user = userObject as IDictionary<string, object>;
		object picture;
		if (user == null || !user.TryGetValue("picture", out picture)) return null;
		var data = (IDictionary<string, object>)((IDictionary<string, object>)picture)["data"];
		return (string)data["url"];
	}

	public static string GetPictureQuery(string facebookID, int width, int height)
	{
		return "/" + facebookID + "/picture?g&width=" + width + "&height=" + height;
	}

	// Pictures are not downloaded: the texture is blank (no URL, no callback).
	public static IEnumerator LoadImgEnumerator(string imgURL, Action<Texture> callback)
	{
		yield return null;
		if (!string.IsNullOrEmpty(imgURL)) callback(new Texture2D(1, 1));
	}
}
