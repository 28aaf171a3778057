using UnityEngine;

/// <summary>
/// The store's id of this app, for the gift links.
/// </summary>
public static class SKU
{
	public static string appId
	{
		get { return Application.bundleIdentifier; }
	}
}
