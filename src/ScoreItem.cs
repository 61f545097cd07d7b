using UnityEngine;

/// <summary>
/// A leaderboard row on MapDetail: rank, name, score and Facebook avatar.
/// </summary>
public class ScoreItem : MonoBehaviour
{
	public UILabel rank;
	public UILabel userName;
	public UILabel score;
	public UITexture avatar;

	public void Init(string facebookId, string data, string pUserName, string pRank)
	{
		rank.text = pRank;
		userName.text = pUserName;
		score.text = data;
		if (facebookId != string.Empty)
			FacebookManager.LoadImgFromID(facebookId, (Texture texture) => avatar.mainTexture = texture);
	}

	// The player's own row: position and score from the server, name and avatar from Facebook.
	public void InitPlayerPosition(string position, string data)
	{
		rank.text = position;
		score.text = data;
		if (FacebookManager.player != null)
		{
			userName.text = FacebookManager.player.userName;
			if (FacebookManager.player.avatar != null)
				avatar.mainTexture = FacebookManager.player.avatar;
		}
	}
}
