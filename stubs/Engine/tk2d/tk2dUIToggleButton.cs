// Stand-in for 2D Toolkit's toggle button: the IsOn state.
using System;
using UnityEngine;

public class tk2dUIToggleButton : MonoBehaviour
{
	bool on;

	public event Action<tk2dUIToggleButton> OnToggle;

	public bool IsOn
	{
		get { return on; }
		set
		{
			if (on == value) return;
			on = value;
			if (OnToggle != null) OnToggle(this);
		}
	}
}
