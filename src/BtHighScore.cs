/*
 * Shows the current player's leaderboard row. Init takes total stars from MapController as the
 * score. It then asks the Facebook Graph API for the player's first name and 120x120 picture, and
 * the callback fills the name label and avatar.
 */
using UnityEngine;
using Facebook.Unity;

public class BtHighScore : MonoBehaviour {
	public UILabel index;
	public UILabel name;
	public UILabel score;
	public UITexture avatar;
	public int value;

	public void Init(){
		GetPlayerInfo ();
		value = MapController.instance.TotalStars;
		// The object name is 100 minus the score, zero-padded to three digits, so a higher score
		// gives a smaller name. For example, 37 stars gives "063".
		gameObject.name = (100 - value).ToString ("000");
		score.text = value.ToString ();
	}

	void Start () {
		gameObject.name = (100 - value).ToString ("000");
		score.text = value.ToString ();
	}

	public void GetPlayerInfo(){
		string query = "/me?fields=id,first_name,picture.width(120).height(120)";
		FB.API(query, HttpMethod.GET, GetPlayerInfoCallback, null );
	}
	
	void GetPlayerInfoCallback(IGraphResult result)
	{
		if (result.Error != null){
			Debug.LogError(result.Error);
		}else{
			string userName;
			if(result.ResultDictionary.TryGetValue("first_name", out userName))
			{
				name.text = userName;
			}
			string url = GraphUtil.DeserializePictureURL(result.ResultDictionary);
			StartCoroutine(GraphUtil.LoadImgEnumerator(url, delegate(Texture pictureTexture) {
				// The avatar is left unchanged if the image fails to load.
				if (pictureTexture != null)
				{
					avatar.mainTexture = pictureTexture;
				}
			}));
		}		
	}
}
