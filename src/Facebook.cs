using System;
using System.Collections.Generic;
using Services;

/// <summary>
/// The social dialogs: invites and the game requests that carry gifts to friends.
/// </summary>
public static class Facebook
{
	/// <summary>
	/// The request ids of a game request that was sent.
	/// </summary>
	public static event Action<Dictionary<string, object>> onGameDialogSucceded;

	/// <summary>
	/// The error code and message of a game request that was not sent.
	/// </summary>
	public static event Action<int, string> onGameDialogFailed;

	public static void ShowAppInviteDialog()
	{
		SignIn.Invite();
	}

	public static void ShowGameDialog(string title, string message, List<string> friendIds)
	{
		if (!SignIn.IsLoggedIn)
		{
			if (onGameDialogFailed != null)
			{
				onGameDialogFailed(1, "Not logged in");
			}
			return;
		}

		Dictionary<string, object> requestIds = new Dictionary<string, object>();
		foreach (string id in SignIn.SendRequest(title, message, friendIds))
		{
			requestIds[id] = title;
		}
		if (onGameDialogSucceded != null)
		{
			onGameDialogSucceded(requestIds);
		}
	}
}
