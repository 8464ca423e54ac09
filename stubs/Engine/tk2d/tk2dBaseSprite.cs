// Stand-in for 2D Toolkit's base sprite: keeps the current sprite name (CurrentSpriteName), its
// id, colour and scale; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	static readonly List<string> spriteNames = new List<string>();
	string currentName;
	int currentId = -1;
	Color spriteColor = Color.white;
	Vector3 spriteScale = Vector3.one;

	/// <summary>The name given to the last SetSprite (null before any); host API for reading the screen.</summary>
	public string CurrentSpriteName { get { return currentName; } }

	public Color color { get { return spriteColor; } set { spriteColor = value; } }

	public Vector3 scale { get { return spriteScale; } set { spriteScale = value; } }

	public int spriteId { get { return currentId; } set { SetSprite(value); } }

	public tk2dSpriteCollectionData Collection { get; private set; }

	/// <summary>Sprite ids are global here: one id per distinct name.</summary>
	public int GetSpriteIdByName(string name)
	{
		lock (spriteNames)
		{
			int id = spriteNames.IndexOf(name);
			if (id < 0) { spriteNames.Add(name); id = spriteNames.Count - 1; }
			return id;
		}
	}

	public bool SetSprite(string spriteName)
	{
		currentName = spriteName;
		currentId = GetSpriteIdByName(spriteName);
		return true;
	}

	public void SetSprite(int newSpriteId)
	{
		currentId = newSpriteId;
		lock (spriteNames) currentName = newSpriteId >= 0 && newSpriteId < spriteNames.Count ? spriteNames[newSpriteId] : newSpriteId.ToString();
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		Collection = newCollection;
		currentId = newSpriteId;
		currentName = newCollection.SpriteName(newSpriteId);
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		Collection = newCollection;
		return SetSprite(spriteName);
	}

	public Bounds GetBounds() { return new Bounds(Vector3.zero, new Vector3(100f * spriteScale.x, 100f * spriteScale.y, 0f)); }

	public void Build() { }

	public void ForceBuild() { }
}
