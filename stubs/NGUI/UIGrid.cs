// Stand-in for NGUI 3.x UIGrid (Tasharen): lays its children out in cells, as NGUI does.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	// Inactive children take no cell.
	public bool hideInactive = true;

	public bool repositionNow { set { if (value) enabled = true; } }

	void Start()
	{
		Reposition();
		enabled = false;
	}

	void Update()
	{
		Reposition();
		enabled = false;
	}

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeInHierarchy) list.Add(t);
		}
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.Compare(a.name, b.name));
		else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		return list;
	}

	// Cells run right then down (Horizontal) or down then right (Vertical), maxPerLine per line (0 = one line);
	// the pivot then shifts the block (TopLeft: first cell at the origin).
	public void Reposition()
	{
		List<Transform> list = GetChildList();
		int x = 0, y = 0, maxX = 0, maxY = 0;
		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			maxX = Mathf.Max(maxX, x);
			maxY = Mathf.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		if (pivot == UIWidget.Pivot.TopLeft) return;
		int p = (int)pivot;
		float px = (p % 3) * 0.5f, py = 1f - (p / 3) * 0.5f;
		int cols = arrangement == Arrangement.Horizontal ? maxX : maxY;
		int rows = arrangement == Arrangement.Horizontal ? maxY : maxX;
		Vector3 offset = new Vector3(Mathf.Lerp(0f, cols * cellWidth, px), Mathf.Lerp(-rows * cellHeight, 0f, py), 0f);
		foreach (Transform t in list) t.localPosition -= offset;
	}
}
