// Stand-in for the Facebook SDK's FB: there is no Facebook here. Init succeeds (next frame), Login
// and API answer not signed in (next frame); IsLoggedIn stays false.
using System;
using UnityEngine;

public static class FB
{
	public static bool IsInitialized { get; internal set; }

	public static bool IsLoggedIn { get { return false; } }

	public static string UserId { get { return string.Empty; } }

	public static string AccessToken { get { return string.Empty; } }

	public static DateTime AccessTokenExpiresAt { get { return DateTime.MinValue; } }

	public static void Init(Action onInitComplete)
	{
		IsInitialized = true;
		if (onInitComplete != null) PlayerLoop.Later(onInitComplete);
	}

	public static void Login(string scope, Action<FBResult> callback) { Fail(callback); }

	public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback) { Fail(callback); }

	public static void Logout() { }

	static void Fail(Action<FBResult> callback)
	{
		if (callback != null) PlayerLoop.Later(() => callback(new FBResult("Not signed in to Facebook")));
	}
}
