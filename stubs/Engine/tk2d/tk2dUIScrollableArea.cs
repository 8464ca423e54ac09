// Stand-in for 2D Toolkit's scrollable area: content length, visible length and scroll value are
// kept; contentContainer is a child GameObject made on first use.
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
	GameObject container;
	float scrollValue;

	public float ContentLength { get; set; }

	public float VisibleAreaLength { get; set; } = 100f;

	public float Value { get { return scrollValue; } set { scrollValue = Mathf.Clamp01(value); } }

	public GameObject contentContainer
	{
		get
		{
			if ((object)container == null)
			{
				container = new GameObject("contentContainer");
				container.transform.parent = transform;
				container.transform.localPosition = Vector3.zero;
			}
			return container;
		}
		set { container = value; }
	}

	/// <summary>No layout here: the measured length is the one last set.</summary>
	public float MeasureContentLength() { return ContentLength; }
}
