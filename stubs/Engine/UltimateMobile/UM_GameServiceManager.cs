// Stand-in for the Ultimate Mobile game-services manager (Google Play sign-in): Connect never
// signs in; it answers OnPlayerDisconnected on the next frame and player stays null.
using System;
using UnityEngine;

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
	public static event Action OnPlayerConnected;
	public static event Action OnPlayerDisconnected;

	public UM_PlayerTemplate player { get { return null; } }

	public void Connect()
	{
		PlayerLoop.Later(() =>
		{
			if (OnPlayerDisconnected != null) OnPlayerDisconnected();
		});
	}

	public void Disconnect() { }
}
