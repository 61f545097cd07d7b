/*
 * Passes left and right on-screen button presses to PlayerController and records whether each one
 * is held. The drag handlers use those flags so that dragging a finger onto or off a button sends
 * exactly one matching down or up call.
 */
using UnityEngine;

public class MoveController : MonoBehaviour
{

	bool isTouchLeft;
	bool isTouchRight;

	public void OnMoveLeftDown ()
	{
		PlayerController.instance.OnMoveLeftDown ();
		isTouchLeft = true;
	}

	public void OnMoveLeftUp ()
	{
		PlayerController.instance.OnMoveLeftUp ();
		isTouchLeft = false;
	}

	public void OnMoveRightDown ()
	{
		PlayerController.instance.OnMoveRightDown ();
		isTouchRight = true;
	}

	public void OnMoveRightUp ()
	{
		PlayerController.instance.OnMoveRightUp ();
		isTouchRight = false;
	}

	public void DragOutRight ()
	{
		if (isTouchRight)
			OnMoveRightUp ();
	}

	public void DragOverRight ()
	{
		if (!isTouchRight)
			OnMoveRightDown ();
	}

	public void DragOutLeft ()
	{
		if (isTouchLeft)
			OnMoveLeftUp ();
	}

	public void DragOverLeft ()
	{
		if (!isTouchLeft)
			OnMoveLeftDown ();
	}
}
