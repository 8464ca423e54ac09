using UnityEngine;

/// <summary>
/// The VIP scene: shows the user's VIP level and shows it again once a VIP is registered.
/// </summary>
public class VipScreen : MonoBehaviour
{
	public static VipScreen Instance;
	public tk2dTextMesh txtVip;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		txtVip.text = "VIP " + Config.user.vip;
	}

	public void VipRegiterSuccess()
	{
		txtVip.text = "VIP " + Config.user.vip;
	}

	void Back()
	{
		LockScene.Instance.LoadLevelBack();
	}
}
