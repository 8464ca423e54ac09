// Stand-in for 2D Toolkit's runtime sprite collection generator: a collection holding one sprite
// named after the texture.
using UnityEngine;

namespace tk2dRuntime
{
	public static class SpriteCollectionGenerator
	{
		public static tk2dSpriteCollectionData CreateFromTexture(Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
		{
			tk2dSpriteCollectionData data = new GameObject("SpriteCollection").AddComponent<tk2dSpriteCollectionData>();
			data.spriteNames = new[] { texture.name };
			return data;
		}
	}
}
