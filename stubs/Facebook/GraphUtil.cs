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

	public static string GetPictureQuery(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false)
	{
		string query = string.Format("/{0}/picture", facebookID);
		string param = width != null ? "&width=" + width : "";
		param += height != null ? "&height=" + height : "";
		param += type != null ? "&type=" + type : "";
		if (onlyURL) param += "&redirect=false";
		if (param != "") query += "?g" + param;
		return query;
	}

	// Pictures are not downloaded: the texture is blank, sized as the URL asks (no URL, no callback).
	public static IEnumerator LoadImgEnumerator(string imgURL, Action<Texture> callback)
	{
		yield return null;
		if (string.IsNullOrEmpty(imgURL)) yield break;
		int w = 50, h = 50;
		int q = imgURL.IndexOf('?');
		if (q >= 0)
			foreach (string kv in imgURL.Substring(q + 1).Split('&'))
			{
				if (kv.StartsWith("width=")) int.TryParse(kv.Substring(6), out w);
				if (kv.StartsWith("height=")) int.TryParse(kv.Substring(7), out h);
			}
		callback(new Texture2D(w, h));
	}
}
