using UnityEngine;

public class MenuItems : MonoBehaviour
{
	public UIScrollView scrView;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Keeps the local y of the items within 0..197 every frame.
		if (transform.localPosition.y > 197) {
			transform.localPosition = new Vector3 (transform.localPosition.x, 197, transform.localPosition.z);
		} else if (transform.localPosition.y < 0) {
			transform.localPosition = new Vector3 (transform.localPosition.x, 0, transform.localPosition.z);
		}
	}
}
