// Stand-in for 2D Toolkit's sprite collection: only the sprite names it holds.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	internal string[] spriteNames = new string[0];

	internal string SpriteName(int id) { return id >= 0 && id < spriteNames.Length ? spriteNames[id] : name + "/" + id; }
}
