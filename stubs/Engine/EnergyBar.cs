// Stand-in for the Energy Bar Toolkit bar: keeps its fill value ValueF (0..1).
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
	float fill = 1f;

	public float ValueF { get { return fill; } set { fill = Mathf.Clamp01(value); } }
}
