// Stand-in for 2D Toolkit's clipped sprite: a sprite with a clip rectangle (0..1).
using UnityEngine;

public class tk2dClippedSprite : tk2dBaseSprite
{
	Rect clip = new Rect(0, 0, 1, 1);

	public Rect ClipRect { get { return clip; } set { clip = value; } }
}
