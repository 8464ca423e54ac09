// Stand-in for 2D Toolkit's text input: holds the typed Text.
using System;
using UnityEngine;

public class tk2dUITextInput : MonoBehaviour
{
	string value = string.Empty;

	public int maxCharacterLength = 30;

	public event Action<tk2dUITextInput> OnTextChange;

	public string Text
	{
		get { return value; }
		set
		{
			this.value = value ?? string.Empty;
			if (OnTextChange != null) OnTextChange(this);
		}
	}
}
