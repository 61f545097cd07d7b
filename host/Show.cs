// Host: `show` prints the scene name, timeScale and every active object that shows something.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class Show
	{
		/// <summary>
		/// Builds a header with the scene name and timeScale, then appends one line per object from
		/// Engine.AllObjects that yields at least one part.
		/// </summary>
		public static string Screen()
		{
			var sb = new StringBuilder();
			sb.Append("scene ").Append(Application.loadedLevelName).Append("  timeScale ").Append(F(Time.timeScale));
			foreach (var go in Engine.AllObjects()) {
				var at = go.transform.position;
				// Objects whose x or y magnitude reaches Make.OutOfView are left out entirely.
				if (Mathf.Abs(at.x) >= Make.OutOfView || Mathf.Abs(at.y) >= Make.OutOfView) continue;
				var parts = new List<string>();
				foreach (var c in go.GetComponents<Component>()) {
					// Disabled Behaviours add nothing, but SpriteRenderer is not a Behaviour, so
					// it is reported even when disabled.
					if (c is Behaviour && !((Behaviour)c).enabled) continue;
					var s = What(c);
					if (s != null) parts.Add(s);
				}
				// A tagged object at (1.234, -2) adds "Player at 1.23,-2".
				if (go.tag == "Player" || go.tag == "enemy" || go.tag == "item")
					parts.Add(go.tag + " at " + F(at.x) + "," + F(at.y));
				// Objects with no parts print nothing; otherwise the line reads like "Root/Panel:
				// label \"Hi\"; on".
				if (parts.Count > 0) sb.Append('\n').Append(Path(go)).Append(": ").Append(string.Join("; ", parts));
			}
			return sb.ToString();
		}

		static string What(Component c)
		{
			// A widget with zero or negative finalAlpha returns null before any type check, which
			// hides transparent labels and sprites.
			if (c is UIWidget && ((UIWidget)c).finalAlpha <= 0) return null;
			if (c is UILabel) return ((UILabel)c).text == "" ? null : "label " + Q(((UILabel)c).text);
			// The suffix appears only below 1; a fillAmount of 0.5 gives " fill 0.5".
			var fill = c is UIBasicSprite && ((UIBasicSprite)c).fillAmount < 1 ? " fill " + F(((UIBasicSprite)c).fillAmount) : "";
			if (c is UISprite) return "sprite " + ((UISprite)c).spriteName + fill;
			if (c is UI2DSprite) return "sprite " + N(((UI2DSprite)c).sprite2D) + fill;
			if (c is UITexture) return "texture " + N(((UITexture)c).mainTexture) + fill;
			if (c is UIToggle) return ((UIToggle)c).value ? "on" : "off";
			if (c is Toggle) return ((Toggle)c).isOn ? "on" : "off";
			if (c is Text) return string.IsNullOrEmpty(((Text)c).text) ? null : "text " + Q(((Text)c).text);
			if (c is Image) {
				var i = (Image)c;
				return "image " + N(i.sprite) + (i.fillAmount < 1 ? " fill " + F(i.fillAmount) : "");
			}
			if (c is RawImage) return "rawimage " + N(((RawImage)c).texture);
			if (c is SpriteRenderer) return "sprite " + N(((SpriteRenderer)c).sprite);
			return null;
		}

		public static string Path(GameObject go)
		{
			var p = go.name;
			// Prepends each parent's name while walking up, giving "Root/Panel/Button".
			for (var t = go.transform.parent; t != null; t = t.parent) p = t.gameObject.name + "/" + p;
			return p;
		}

		static string N(Object o) { return o == null ? "none" : o.name == "" ? "unnamed" : o.name; }
		/// <summary>
		/// Newlines are escaped so each object stays on one output line.
		/// </summary>
		static string Q(string s) { return "\"" + (s ?? "").Replace("\n", "\\n") + "\""; }
		/// <summary>
		/// At most two decimals with a dot in every culture: 0.5f gives "0.5", 1f gives "1".
		/// </summary>
		static string F(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }
	}
}
