// Stand-in for 2D Toolkit's text mesh: keeps the text, colours and scale; host API reads .text.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	string content = string.Empty;
	Color mainColor = Color.white, secondColor = Color.white;
	Vector3 textScale = Vector3.one;
	int maxCharacters = 16;

	public string text { get { return content; } set { content = value; } }

	public Color color { get { return mainColor; } set { mainColor = value; } }

	public Color color2 { get { return secondColor; } set { secondColor = value; } }

	public Vector3 scale { get { return textScale; } set { textScale = value; } }

	public int maxChars { get { return maxCharacters; } set { maxCharacters = value; } }

	public bool inlineStyling { get; set; }

	public bool useGradient { get; set; }

	public void Commit() { }

	public void ForceBuild() { }

	/// <summary>Text size estimate: 10 units a character, 20 a line, times the scale.</summary>
	public Bounds GetEstimatedMeshBoundsForString(string str)
	{
		string[] lines = (str ?? string.Empty).Split('\n');
		int longest = 0;
		foreach (string line in lines) if (line.Length > longest) longest = line.Length;
		return new Bounds(Vector3.zero, new Vector3(10f * longest * textScale.x, 20f * lines.Length * textScale.y, 0f));
	}

	public Bounds GetBounds() { return GetEstimatedMeshBoundsForString(content); }
}
