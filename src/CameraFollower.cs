using UnityEngine;

/// <summary>
/// Stage camera: follows target sideways (the local hero in Multi1) and closes in on the hero when the stage ends.
/// </summary>
public class CameraFollower : MonoBehaviour
{
	public static CameraFollower instance;
	public Transform target;
	public float smooth = 5f;
	Camera cam;
	float endSize;

	void Awake()
	{
		instance = this;
		cam = GetComponent<Camera>();
	}

	void LateUpdate()
	{
		// Unscaled, so the end move also runs while the game is frozen.
		float t = smooth * Time.unscaledDeltaTime;
		if (target != null)
		{
			Vector3 pos = transform.position;
			pos.x = Mathf.Lerp(pos.x, target.position.x, t);
			transform.position = pos;
		}
		if (endSize > 0 && cam != null)
			cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, endSize, t);
	}

	public void OnGameOver()
	{
		EndMove(0.8f);
	}

	public void OnVictory()
	{
		EndMove(0.9f);
	}

	void EndMove(float zoom)
	{
		if (PlayerController.instance != null)
			target = PlayerController.instance.transform;
		if (cam != null && endSize == 0)
			endSize = cam.orthographicSize * zoom;
	}
}
