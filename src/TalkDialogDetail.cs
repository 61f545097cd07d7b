using UnityEngine;

/// <summary>
/// The first-visit hint on MapDetail: step 1 asks to pick a stage, step 2 (a stage was picked) tells how to go on and
/// closes by itself.
/// </summary>
public class TalkDialogDetail : TalkDialog
{
	public Vector2 size = new Vector2(360, 100);
	static readonly string[] texts = { "Pick a stage to see its missions.", "Clear the main mission to open the next stage. Tap Play to start!" };

	public int Step
	{
		set
		{
			// Only while the hint is on (first visit).
			if (gameObject.activeInHierarchy)
				InitDialog(texts[value - 1], size, value == 1);
		}
	}

	void Start()
	{
		Step = 1;
	}
}
