/*
 * Each test except the last starts a new game in the StartScreen scene through Play, usually opens
 * a menu by sending MenuManager a ChangeMenu command, and advances frames. It then checks the
 * scene's objects, the game data, events recorded on EventBus or console output. The last test
 * runs the example as a separate process under a German locale, feeds host commands on standard
 * input and reads the printed screen.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// What the StartScreen scene does, and the example started as a user starts it.
/// </summary>
public class MenuTests
{
	[Fact]
	public void AchievmentListShowsEveryAchievmentAndClosesToTheMainMenu()
	{
		Play.Scene("StartScreen");
		// The jump is pushed before the menu opens, so FirstJump's Hook is expected enabled below
		// while PowerupUser's stays disabled.
		EventBus.Push(EventBus.EventTypes.PlayerJumped);
		Play.Do("send MenuManager ChangeMenu AchievmentMenu", "frames 2");
		Assert.Equal(9, UnityEngine.Object.FindObjectsOfType<UIAchievmentElement>().Length);
		UIAchievmentElement jump = Play.Get<UIAchievmentElement>("FirstJump");
		UIAchievmentElement cloth = Play.Get<UIAchievmentElement>("PowerupUser");
		Assert.Equal(new[] { LanguageManager.GetText("FirstJump"), "Reward: 50 Coins" }, new[] { jump.Name.text, jump.Reward.text });
		Assert.Equal("Reward:  Headband", cloth.Reward.text);
		Assert.Equal(new[] { true, false }, new[] { jump.Hook.enabled, cloth.Hook.enabled });
		Assert.Equal("Header_Achievement_en", Play.Get<SpriteRenderer>("Header").sprite.name);
		Play.Do("touch Button_Close");
		Assert.NotNull(GameObject.Find("MainMenu"));
		Assert.Null(GameObject.Find("AchievmentMenu"));
	}

	[Fact]
	public void DraggingScrollsTheAchievmentListWithinItsRows()
	{
		Play.Scene("StartScreen");
		Play.Do("send MenuManager ChangeMenu AchievmentMenu", "frames 2");
		// A 320-pixel drag moves the camera to -4. A later 600-pixel drag stops at -7.2 instead of
		// -11.5, and two 600-pixel drags back stop at 3.6, so both ends of the list are bounds.
		Play.Do("drag 240 200 240 520");
		Assert.Equal(-4f, Camera.main.transform.position.y, 2);
		Play.Do("drag 240 100 240 700");
		Assert.Equal(-7.2f, Camera.main.transform.position.y, 2);
		Play.Do("drag 240 700 240 100", "drag 240 700 240 100");
		Assert.Equal(3.6f, Camera.main.transform.position.y, 2);
	}

	[Fact]
	public void UpgradeShopSellsLevelsUpToTheMaximum()
	{
		Play.Scene("StartScreen");
		GameDataManager.GameData.Coins = 700;
		// Listeners are registered before any purchase so that every push is counted.
		List<object[]> upgraded = Play.Pushed(EventBus.EventTypes.PowerupUpgraded);
		List<object[]> maxed = Play.Pushed(EventBus.EventTypes.PowerupMaxUpgraded);
		Play.Do("send MenuManager ChangeMenu UpgradeMenu", "frames 2");
		UIUpgradeElement heart = Play.Get<UIUpgradeElement>("Heart");
		Assert.Equal(new[] { "Hearts", "200" }, new[] { heart.Name.text, heart.Price.text });
		// TouchAt turns the world point into screen coordinates through the main camera. Log
		// captures console output so the analytics line can be checked.
		string log = Play.Log(Play.TouchAt(2.2f, 3f), Play.TouchAt(2.2f, 3f), Play.TouchAt(2.2f, 3f));
		Assert.Equal(2, UpgradeManager.GetUpgradeLevel("Heart"));
		// Only two touches are paid, at 200 and then 500. The third finds Heart at its maximum
		// level 2, and the expected balance adds 50 back.
		Assert.Equal(700 - 200 - 500 + 50, GameDataManager.GameData.Coins);
		Assert.Equal(new[] { 2, 1 }, new[] { upgraded.Count, maxed.Count });
		Assert.Contains("Analytics: Shop / PowerupUpgraded / Heart / 2", log);
		Assert.Equal("-----", heart.Price.text);
		Assert.Equal("Toggle_Off", heart.ToggleButton.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(2, heart.LevelProgress.Elements.Count(e => e.sprite.name == "Slot_Filled"));
		Assert.Equal(Color.grey, Play.Get<UIUpgradeElement>("PowerupSlot").ButtonName.color);
	}

	[Fact]
	public void EquippingClothRedressesThePreview()
	{
		Play.Scene("StartScreen");
		Play.Do("send MenuManager ChangeMenu CustomizeMenu", "frames 1");
		Spine.Skeleton ted = Play.Get<SkeletonAnimation>("Ted").skeleton;
		Assert.Equal("Casual_head", ted.FindSlot("slt_head").attachment.Name);
		// The preview is redressed at once, with no frames advanced, and only the head slot
		// changes.
		ClothManager.SetEquiped(ClothData.Slots.Head, 9);
		Assert.Equal("Knight_head", ted.FindSlot("slt_head").attachment.Name);
		Assert.Equal("Casual_body", ted.FindSlot("slt_body").attachment.Name);
	}

	[Fact]
	public void DevDealAsksBillingWhichLeavesItUnpaidAndThanksOnceBought()
	{
		Play.Scene("StartScreen");
		Play.Do("send MenuManager ChangeMenu DevDealMenu", "frames 1");
		DevDealMenu menu = Play.Get<DevDealMenu>("DevDealMenu");
		Assert.Equal(new[] { "Buy", "Support us" }, new[] { menu.ButtonLabel.text, menu.SupportUs.text });
		Assert.Equal("DevDeal_en", menu.Deal.sprite.name);
		// Touching Buy only prints a request naming the sku. The flag stays false and no thank-you
		// shows until the purchase event arrives.
		string log = Play.Log("touch Button_Buy");
		Assert.Contains("sku_devdeal", log);
		Assert.False(GameDataManager.GameData.DevDealBought);
		Assert.False(menu.ThankYou.activeSelf);
		GameDataManager.GameData.DevDealBought = true;
		// The thank-you appears only once the flag is set and InAppPurchaseDone is pushed with the
		// deal's sku.
		EventBus.Push(EventBus.EventTypes.InAppPurchaseDone, DevDealMenu.Sku);
		Assert.True(menu.ThankYou.activeSelf);
		Assert.Equal("ThankYou_en", menu.ThankYou.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Toggle_Off", menu.ToggleButton.GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void MusicFadesToAnotherClipAndSoundsMute()
	{
		Play.Scene("StartScreen");
		AudioSource music = MusicPlayer.Instance.GetComponent<AudioSource>();
		AudioClip menu = music.clip, game = Resources.Load<AudioClip>("Audio/Music/Game");
		Assert.True(music.isPlaying);
		MusicPlayer.Instance.FadeTo(game);
		// After 30 frames the old clip is about half faded. After 35 more the new clip has
		// replaced it, and after 70 more the volume is back to full.
		Play.Do("frames 30");
		Assert.Equal(0.5f, music.volume, 1);
		Play.Do("frames 35");
		Assert.Same(game, music.clip);
		Play.Do("frames 70");
		Assert.Equal(1f, music.volume);
		// While muted, PlayMusic neither unmutes the source nor swaps its clip.
		MusicPlayer.Instance.IsMuted = true;
		MusicPlayer.Instance.PlayMusic(menu);
		Assert.True(music.mute);
		Assert.Same(game, music.clip);
		MusicPlayer.Instance.IsMuted = false;
		MusicPlayer.Instance.PlayMusic(menu);
		// Setting IsMuted right after AddComponent must already mute the new player's AudioSource.
		MusicPlayer early = new GameObject("Music").AddComponent<MusicPlayer>();
		early.IsMuted = true;
		Assert.True(early.GetComponent<AudioSource>().mute);

		// SoundMuted is checked through the global AudioListener.pause.
		AudioManager.SoundMuted = true;
		Assert.True(AudioListener.pause);
		AudioManager.SoundMuted = false;
		Assert.False(AudioListener.pause);

		AnimatedAudio logo = Play.Get<AnimatedAudio>("Logo");
		logo.Play(game);
		Assert.Same(game, logo.GetComponent<AudioSource>().clip);
		Assert.True(logo.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void FacebookLoaderInstallsTheIOSImplementation()
	{
		Play.Scene("StartScreen");
		Assert.IsType<Facebook.IOSFacebook>(FB.FacebookImpl);
		Assert.Same(FB.FacebookImpl, Facebook.FBComponentFactory.GetComponent<Facebook.IOSFacebook>(Facebook.IfNotExist.ReturnNull));
	}

	[Fact]
	public void ExampleStartsInGermanUnderAGermanLocale()
	{
		var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll") + " Game")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
		};
		// The locale comes from LANG, and a fresh data directory makes the run start without saved
		// data.
		start.Environment["LANG"] = "de_DE.UTF-8";
		start.Environment["XDG_DATA_HOME"] = Directory.CreateTempSubdirectory().FullName;
		using (Process example = Process.Start(start))
		{
			// The commands open ingame menu 2, run one frame, print the screen and quit.
			example.StandardInput.Write("send IngameMenuManager ShowMenuById 2\nframes 1\nshow\nquit\n");
			example.StandardInput.Close();
			// Input is closed and output read to its end before waiting, so the process is never
			// blocked on a full output pipe.
			string screen = example.StandardOutput.ReadToEnd();
			example.WaitForExit();
			Assert.Contains("YesText (-1.00, -1.00): text \"Ja\"", screen);
			Assert.Contains("sprite Header_Revive_de", screen);
		}
	}
}
