// Stand-in for 2D Toolkit's sliced sprite: a sprite with dimensions.
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
	Vector2 size = new Vector2(100f, 100f);

	public Vector2 dimensions { get { return size; } set { size = value; } }
}
