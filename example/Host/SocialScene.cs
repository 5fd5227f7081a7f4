using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The social part: the services kept for the run (the backend session, the friends, the social
/// sign-in, the leaderboard), the gifts, the social gifts form with its send product and the
/// prefab of a received gift, the friend picker, and the leaderboard rows that forms show.
/// </summary>
public static class SocialScene
{
	public static UIFormShopSocialGifts Gifts { get; private set; }
	public static UIFormFriendsInviter Inviter { get; private set; }

	/// <summary>
	/// The Start scene's services, which stay for the run.
	/// </summary>
	public static void BuildServices()
	{
		new GameObject("WebBackendHandler").AddComponent<WebBackendHandler>();
		new GameObject("Friends").AddComponent<Friends>();
		new GameObject("FacebookLoginHandler").AddComponent<FacebookLoginHandler>();
		GameObject go = new GameObject("Leaderboard");
		go.SetActive(false);
		Leaderboard leaderboard = go.AddComponent<Leaderboard>();
		Loader.Set(leaderboard, "useFill", true);
		Loader.Set(leaderboard, "fillNames", new[] { "Olaf", "Sven", "Ingrid", "Leif" });
		go.SetActive(true);
	}

	public static UIForm[] BuildForms(GameObject canvas)
	{
		new GameObject("GiftReward").AddComponent<GiftReward>();
		Inviter = BuildInviter(canvas);

		Gifts = Loader.Form<UIFormShopSocialGifts>(canvas, false, 0.3F);
		GameObject content = Loader.Create("Content", Gifts.gameObject);
		content.SetActive(true);
		Loader.Set(Gifts, "contentTransform", content.transform);
		Loader.Set(Gifts, "maskTransform", Loader.Create("Mask", Gifts.gameObject).transform);
		GameObject scroll = Loader.Create("Scroll", Gifts.gameObject);
		Loader.Set(Gifts, "scrollRect", scroll.AddComponent<UIHorizontalScrollRect>());
		scroll.SetActive(true);
		Loader.Set(Gifts, "openingGiftKey", "GIFT_OPENING");
		Loader.Set(Gifts, "openingFailedKey", "GIFT_OPENING_FAILED");
		Loader.Set(Gifts, "giftListDelay", 0.1F);
		Loader.Set(Gifts, "_acceptGiftPrefab", GiftPrefab());
		ShopScene.Shop(Gifts, new UIProduct[] { SendProduct(Gifts.gameObject) });
		return new UIForm[] { Inviter, Gifts };
	}

	/// <summary>
	/// The product that sends gifts: its button, and the time left until the next send.
	/// </summary>
	private static UIProductSocialGiftSend SendProduct(GameObject shop)
	{
		UIProductSocialGiftSend send = ShopScene.Product<UIProductSocialGiftSend>(shop, "SendGifts");
		GameObject go = send.gameObject;
		Loader.Set(send, "buttonText", Loader.Text("Text", go, "SEND"));
		GameObject time = Loader.Create("Time", go);
		Loader.Set(send, "timeParent", time);
		Loader.Set(send, "hoursText", Loader.Text("Hours", time));
		Loader.Set(send, "minutesText", Loader.Text("Minutes", time));
		Loader.Set(send, "secondsText", Loader.Text("Seconds", time));
		GameObject button = Loader.Create("Send", go);
		Loader.Set(send, "buttonBehaviour", button.AddComponent<UIButtonBehaviour>());
		button.SetActive(true);
		Loader.Set(send, "sendCompleteKey", "GIFT_SENT");
		Loader.Set(send, "facebookGiftTitleKey", "GIFT_TITLE");
		Loader.Set(send, "facebookGiftDescriptionKey", "GIFT_DESCRIPTION");
		return send;
	}

	/// <summary>
	/// A received gift: the friend's picture and line, the chest it comes in, and its claim button.
	/// </summary>
	private static UIProductSocialGiftClaim GiftPrefab()
	{
		GameObject go = Loader.Create("ReceivedGift");
		go.AddComponent<Button>();
		UIProductSocialGiftClaim claim = go.AddComponent<UIProductSocialGiftClaim>();
		Loader.Set(claim, "button", go.GetComponent<Button>());
		GameObject picture = Loader.Create("Picture", go);
		Loader.Set(claim, "profilePicture", picture.AddComponent<Image>());
		picture.SetActive(true);
		Loader.Set(claim, "defaultPicture", Resources.Load<Sprite>("Textures/Blank"));
		Loader.Set(claim, "receivedGiftText", Loader.Text("Line", go));
		UIChest present = RewardsScene.BuildChest(go);
		present.gameObject.SetActive(true);
		Loader.Set(claim, "present", present);
		GameObject button = Loader.Create("Claim", go);
		Loader.Set(claim, "buttonBehaviour", button.AddComponent<UIButtonBehaviour>());
		button.SetActive(true);
		Loader.Set(claim, "_rtTransform", go.transform);
		Loader.Set(claim, "widthAnimationCurve", AnimationCurve.Linear(0F, 0F, 1F, 1F));
		Loader.Set(claim, "recievedGiftKey", "GIFT_RECEIVED");
		Resources.Add("Prefabs/ReceivedGift", go);
		return claim;
	}

	/// <summary>
	/// The friend picker: a row for each friend with its toggle, the toggle for all, and the send
	/// and back buttons.
	/// </summary>
	private static UIFormFriendsInviter BuildInviter(GameObject canvas)
	{
		UIFormFriendsInviter inviter = Loader.Form<UIFormFriendsInviter>(canvas, false, 0.3F);
		GameObject content = Loader.Create("Content", inviter.gameObject);
		content.SetActive(true);
		Loader.Set(inviter, "contentTransform", content.transform);
		Loader.Set(inviter, "maskTransform", Loader.Create("Mask", inviter.gameObject).transform);
		Loader.Set(inviter, "backButton", Loader.Button("Back", inviter.gameObject, "BACK"));
		GameObject send = Loader.Create("Send", inviter.gameObject);
		Loader.Set(inviter, "sendButton", send.AddComponent<UIButtonBehaviour>());
		send.SetActive(true);
		Loader.Set(inviter, "gridLayoutGroup", content.AddComponent<GridLayoutGroup>());
		GameObject scroll = Loader.Create("Scroll", inviter.gameObject);
		Loader.Set(inviter, "scrollRect", scroll.AddComponent<ScrollRect>());
		scroll.SetActive(true);
		GameObject all = Loader.Create("All", inviter.gameObject);
		Toggle toggleAll = all.AddComponent<Toggle>();
		toggleAll.isOn = false;
		all.SetActive(true);
		Loader.Set(inviter, "checkAllToggle", toggleAll);

		GameObject row = Loader.Create("Friend");
		UISelectableFriend friend = row.AddComponent<UISelectableFriend>();
		Loader.Set(friend, "_nameText", Loader.Text("Name", row));
		GameObject picture = Loader.Create("Picture", row);
		Loader.Set(friend, "_picture", picture.AddComponent<Image>());
		picture.SetActive(true);
		Toggle toggle = row.AddComponent<Toggle>();
		toggle.isOn = false;
		Loader.Set(friend, "_selectedToggle", toggle);
		Loader.Set(friend, "_rtTransform", row.transform);
		Resources.Add("Prefabs/SelectableFriend", row);
		Loader.Set(inviter, "selectableFriendsPrefab", friend);
		return inviter;
	}

	/// <summary>
	/// A leaderboard on a form: its rows, and the lock over it while the player is signed out.
	/// </summary>
	public static UILeaderboardContent Leaderboard(GameObject parent)
	{
		GameObject go = Loader.Create("Leaderboard", parent);
		UILeaderboardContent content = go.AddComponent<UILeaderboardContent>();
		GameObject rows = Loader.Create("Rows", go);
		rows.SetActive(true);
		Loader.Set(content, "contentTransform", rows.transform);
		Loader.Set(content, "loggedInLockable", ShopScene.Lockable(go));

		GameObject row = Loader.Create("Row");
		UILeaderboardPlayer player = row.AddComponent<UILeaderboardPlayer>();
		Loader.Set(player, "_positionText", Loader.Text("Position", row));
		Loader.Set(player, "_nameText", Loader.Text("Name", row));
		Loader.Set(player, "_pointsText", Loader.Text("Points", row));
		Loader.Set(player, "_playerObj", Loader.Create("Player", row));
		Resources.Add("Prefabs/LeaderboardRow", row);
		Loader.Set(content, "leaderboardPrefab", player);
		go.SetActive(true);
		return content;
	}
}
