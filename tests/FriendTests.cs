using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The friend search and friend list screens against the answers of data/friend: user 205 found by the search;
// a friend list of 201 (friend) and 202 (asking to be one).
public class FriendTests
{
	static void Scene30Friends()
	{
		SeqScene.Create("friend");
		LDBManager.Instance.GetTable<LdbUser>().SetNow("2026-12-13 12:00:00");
		// friend_max is a non-public instance field, so it is set by reflection on the table
		// instance; its 30 is the denominator of the "1/30", "2/30" and "0/30" count labels
		// asserted below.
		typeof(LdbUser).GetField("friend_max", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(LDBManager.Instance.GetTable<LdbUser>(), 30);
		// The message popup the screens open; the search test reads its text and takes no popup as
		// a null message.
		SeqScene.MessagePopup<ui_popup_message>("ui_popup_message");
	}

	// a user banner prefab as the search result and remove popups hold it
	static GameObject UserBanner()
	{
		UserBanner banner = SeqScene.Asset("Prefabs/test/UserBanner").AddComponent<UserBanner>();
		banner.teamNameLabel = Scene.At(banner.gameObject, "TeamName").AddComponent<UILabel>();
		banner.levelLeagueLabel = Scene.At(banner.gameObject, "LevelLeague").AddComponent<UILabel>();
		banner.emblem = Scene.At(banner.gameObject, "Emblem");
		return banner.gameObject;
	}

	// Search by id 205, yes on the result: the friend list is fetched to check the relation; a stranger gets the
	// friend request, a friend only the message.
	[Theory]
	[InlineData(false, "205", null)]
	[InlineData(true, null, "already friends")]
	public void SearchedUserGetsTheFriendRequestUnlessAlreadyAFriend(bool friend, string requested, string message)
	{
		Scene30Friends();
		// Only in the friend case is the FriendList answer replaced, with one row for user 205.
		// The relation check then finds 205 already listed; otherwise the scene's own answer is
		// used.
		if (friend) TestServer.Write("FriendList", "{\"result\":0,\"data\":{\"00\":{\"00\":{\"00\":205,\"01\":\"Harbour FC\",\"02\":12,\"03\":\"3\",\"04\":\"2026-12-13 10:00:00\",\"05\":-1,\"06\":10001,\"07\":3,\"08\":3,\"09\":1,\"10\":0}},\"01\":0}}");
		ui_popup_search_result_match result = SeqScene.Popup<ui_popup_search_result_match>("ui_popup_search_result_match");
		result.bannerParent = Scene.At(result.gameObject, "Banner");
		result.bannerPrefab = UserBanner();
		result.message = Scene.At(result.gameObject, "Message").AddComponent<UILabel>();
		// The found team's name fills {0}, so the popup reads "Harbour FC?" as asserted below.
		result.message.text = "{0}?";
		ui_search_username screen = SeqScene.Screen<ui_search_username>(s => {
			s.myUserId = Scene.At(s.gameObject, "MyUserId").AddComponent<UILabel>();
			s.friendUserIdInput = Scene.At(s.gameObject, "UserIdInput").AddComponent<UIInput>();
			// The text the screen shows when the searched user is already a friend; the second
			// case expects it as the popup message.
			s.TEXT_SEARCH_FRIEND_ERROR = "already friends";
		});

		screen.SendMessage("OnSubmit", "205");
		// Waits up to 120 frames for the result popup opened by the search answer, then reads the
		// id the search command sent.
		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<ui_popup_search_result_match>() != null, 120));
		Assert.Equal("205", NetworkManager.Instance.GetCmd<NwCmdSearchUserId>().Params["search_code"]);
		ui_popup_search_result_match shown = Object.FindObjectOfType<ui_popup_search_result_match>();
		Assert.Equal("Harbour FC?", shown.message.text);
		EngineLoop.RunFrames(30);
		// The yes tap comes 30 frames after the popup appears, as on the remove popup below.
		shown.SendMessage("TouchYesButton");

		// Done is false when the friend list command fails or has no answer within 300 frames.
		Assert.True(Scene.Done(NetworkManager.Instance.GetCmd<NwCmdFriendList>()));
		EngineLoop.RunFrames(30);
		// A null expectation means the apply command sent no user id, as in the friend case.
		Assert.Equal(requested, (string)NetworkManager.Instance.GetCmd<NwCmdFriendApply>().Params["approval_user_id"]);
		ui_popup_message popup = Object.FindObjectOfType<ui_popup_message>();
		// A missing popup maps to null, so the stranger case asserts that no message was shown.
		Assert.Equal(message, popup == null ? null : popup.message.text);
	}

	// Accepting 202's request makes it a friend; removing 201 (yes on the remove popup) takes it off the list.
	// Each sends the friend and the new status, and the screen's banners and count follow the list.
	[Theory]
	[InlineData(202, "TouchFriendAcceptationButton", LdbFriend.FriendStatus.Friend, new[] { 201, 202 }, "2/30")]
	[InlineData(201, "TouchFriendKaijoButton", LdbFriend.FriendStatus.Dissolve, new[] { 202 }, "0/30")]
	public void AcceptAndRemoveChangeTheFriendList(int user, string button, LdbFriend.FriendStatus status, int[] listed, string count)
	{
		Scene30Friends();
		ui_popup_friend_kaijo remove = SeqScene.Popup<ui_popup_friend_kaijo>("ui_popup_friend_kaijo");
		remove.bannerParent = Scene.At(remove.gameObject, "Banner");
		remove.bannerPrefab = UserBanner();
		remove.message = Scene.At(remove.gameObject, "Message").AddComponent<UILabel>();
		remove.message.text = "{0}";
		FriendListBanner banner = SeqScene.Asset("Prefabs/test/FriendListBanner").AddComponent<FriendListBanner>();
		banner.gameObject.AddComponent<UIButtonColorInChildren>();
		foreach (string child in new[] { "friendIcon", "friendKaijoButton", "cancelButton", "acceptationRejectionButton", "emblem", "starIcon" })
			typeof(FriendListBanner).GetField(child).SetValue(banner, Scene.At(banner.gameObject, child));
		foreach (string label in new[] { "teamNameLabel", "levelLeagueLabel", "lastPlayTimeLabel" })
			typeof(FriendListBanner).GetField(label).SetValue(banner, Scene.At(banner.gameObject, label).AddComponent<UILabel>());
		banner.TEXT_FORMAT_LASTPLAY = "{0} ago";
		banner.TEXT_BEFORE_DAY = "d";
		banner.TEXT_BEFORE_HOUR = "h";
		banner.TEXT_BEFORE_MINUTE = "m";
		Scene.At(banner.gameObject, "Body");
		banner.playerIconPrefab = SeqScene.Asset("Prefabs/test/PlayerIcon");
		banner.playerIconPrefab.AddComponent<PlayerIconBase>();
		ui_friend_list screen = SeqScene.Screen<ui_friend_list>(s => {
			s.friendCountLabel = Scene.At(s.gameObject, "Count").AddComponent<UILabel>();
			s.bannerPrefab = banner.gameObject;
			s.bannerParent = Scene.At(s.gameObject, "ScrollPanel/Banners");
			s.bannerParent.AddComponent<UIGrid>();
			s.scrollPanel = Scene.At(s.gameObject, "ScrollPanel").AddComponent<UIPanel>();
		});
		// The scene's list has two rows, 201 and 202, so two banners appear; only 201 is a friend,
		// hence "1/30".
		Assert.True(EngineLoop.RunUntil(() => Banners(screen).Length == 2, 300));
		Assert.Equal("1/30", screen.friendCountLabel.text);

		LdbFriend friends = LDBManager.Instance.GetTable<LdbFriend>();
		// The button message gets the table's row for the user; First throws if the user is not
		// listed.
		screen.SendMessage(button, friends.friend.First(f => f.user_id == user));
		// Only the remove button opens the remove popup; accepting has none, so ask stays null and
		// no yes tap is sent.
		YesNoButtonPopup ask = Object.FindObjectOfType<ui_popup_friend_kaijo>();
		if (ask != null) {
			EngineLoop.RunFrames(30);
			ask.SendMessage("TouchYesButton");
		}
		NwCmdFriendListUpdate update = NetworkManager.Instance.GetCmd<NwCmdFriendListUpdate>();
		// Accepting 202 gives two friends and two banners ("2/30"). Removing 201 leaves one
		// banner, 202 still asking, and no friends ("0/30").
		Assert.True(EngineLoop.RunUntil(() => screen.friendCountLabel.text == count && Banners(screen).Length == listed.Length, 300));
		Assert.Equal(user.ToString(), update.Params["friend_user_id"]);
		Assert.Equal(((int)status).ToString(), update.Params["status"]);
		Assert.Equal(listed, friends.friend.Select(f => f.user_id).OrderBy(id => id));
		// If the user is still listed, its row must carry the new status.
		Assert.DoesNotContain(friends.friend, f => f.user_id == user && f.status != status);
	}

	static FriendListBanner[] Banners(ui_friend_list screen)
	{
		// Without the includeInactive flag, GetComponentsInChildren skips inactive banners, so
		// only shown banners count.
		return screen.bannerParent.GetComponentsInChildren<FriendListBanner>();
	}

	// A friend's team profile: defence sums of power 10, speed 5 and technique 20 (players of masters 1, 2, 3 of those
	// attributes) show the technique badge.
	[Fact]
	public void FriendTeamProfileShowsTheAttributeOfTheLargestDefenceSum()
	{
		Scene.Fresh();
		Scene.Ldb();
		System.Collections.Hashtable table = Scene.Masters();
		LdbGame.GamePlayer[] players = new LdbGame.GamePlayer[3];
		int[] defence = { 10, 5, 20 };
		// Player i gets master id 1+i with attribute i and defence 10, 5 or 20. The technique
		// player's 20 is the largest sum, so the badge sprite is "text_TCH".
		for (int i = 0; i < players.Length; i++) {
			PlayerMasterAsset m = ScriptableObject.CreateInstance<PlayerMasterAsset>();
			m.player_id = 1 + i;
			m.attribute = i;	// POWER, SPEED, TECHNIQUE
			table[m.player_id] = m;
			players[i].player_id = m.player_id;
			players[i].player_mng_id = 11 + i;
			players[i].current.defence = defence[i];
		}
		LdbFriend friends = LDBManager.Instance.GetTable<LdbFriend>();
		// An empty friend list and an empty bench leave only these three starters in the sums.
		friends.friend = new LdbFriend.Friend[0];
		friends.friend_detail.players = players;
		friends.friend_detail.bench_players = new LdbGame.GamePlayer[0];
		FormationContents contents = new GameObject("FormationContents").AddComponent<FormationContents>();
		contents.formation = Scene.At(contents.gameObject, "Formation");
		contents.attribute = Scene.At(contents.gameObject, "Attribute");
		contents.spr_attribute = Scene.At(contents.gameObject, "Attribute/Text").AddComponent<UISprite>();
		contents.spr_attribute_effect = Scene.At(contents.gameObject, "Attribute/Light").AddComponent<UISprite>();
		contents.spr_field_attribute_effect = Scene.At(contents.gameObject, "FieldEffect").AddComponent<UISprite>();
		contents.fieldTexture = Scene.At(contents.gameObject, "Field").AddComponent<UITexture>();
		contents.camera3D = Scene.At(contents.gameObject, "Camera3D").AddComponent<Camera>();
		contents.playerIconParent = Scene.At(contents.formation, "Icons");
		contents.playerIconPrefab = SeqScene.Asset("Prefabs/test/PlayerIconB");
		contents.playerIconPrefab.AddComponent<PlayerIconB>();

		// The Friend type makes Init read the team from friend_detail filled above.
		contents.Init(ui_popup_team_profile.Type.Friend, 0, false, -1);
		Assert.Equal("text_TCH", contents.spr_attribute.spriteName);
	}
}
