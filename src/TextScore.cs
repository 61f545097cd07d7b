using UnityEngine;

/// <summary>
/// Floating score or notice text: shown by Init, rises for a moment, then hides itself so PoolText can reuse it.
/// </summary>
public class TextScore : MonoBehaviour
{
	public UILabel label;
	public float speed = 0.3f;
	public float time = 0.8f;

	public void Init(string text, Color clr)
	{
		if (label == null)
			label = GetComponent<UILabel>();
		label.text = text;
		label.color = clr;
		gameObject.SetActive(true);
		CancelInvoke("Deactive");
		Invoke("Deactive", time);
	}

	void Update()
	{
		transform.position += Vector3.up * speed * Time.deltaTime;
	}

	void Deactive()
	{
		gameObject.SetActive(false);
	}
}
