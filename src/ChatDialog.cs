using UnityEngine;

/// <summary>
/// The other player's speech bubble in Multi1; it closes by itself after a few seconds.
/// </summary>
public class ChatDialog : TalkDialog
{
	public Vector2 size = new Vector2(200, 60);

	public void Active(string text)
	{
		InitDialog(text, size);
	}
}
