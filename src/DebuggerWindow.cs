using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On-screen log (toggled from the Menu): while enabled it keeps the last lines logged and shows them in text.
/// </summary>
public class DebuggerWindow : MonoBehaviour
{
	public UILabel text;
	public int maxLines = 20;
	List<string> lines = new List<string>();

	void OnEnable()
	{
		Application.logMessageReceived += OnLog;
		if (text != null)
			text.gameObject.SetActive(true);
	}

	void OnDisable()
	{
		Application.logMessageReceived -= OnLog;
		if (text != null)
			text.gameObject.SetActive(false);
	}

	void OnLog(string condition, string stackTrace, LogType type)
	{
		lines.Add(type == LogType.Log ? condition : type + ": " + condition);
		if (lines.Count > maxLines)
			lines.RemoveAt(0);
		if (text != null)
			text.text = string.Join("\n", lines.ToArray());
	}
}
