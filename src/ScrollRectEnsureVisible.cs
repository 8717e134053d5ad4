using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits beside a ScrollRect and scrolls its content so that an item stands in the middle of the
/// viewport.
/// </summary>
public class ScrollRectEnsureVisible : MonoBehaviour {

	public void CenterOnItem(RectTransform item)
	{
		ScrollRect scroll = GetComponent<ScrollRect>();
		Vector3 offset = scroll.viewport.position - item.position;
		scroll.content.localPosition += new Vector3(offset.x, offset.y, 0f);
	}
}
