/*
 * Each test loads the Game scene, then advances frames, presses keys, touches or clicks buttons,
 * sends messages and reloads scenes through Play.Do. It then checks the player, powerups, pickups,
 * traps, platforms and menus by their positions, states, sounds, animations and pushed events.
 * Play.Pushed returns a list that grows by one entry per push of the given event type. Play.Use
 * activates a powerup, and Play.RunOut lets it expire. Positions set on the player stand for
 * places in the scene's layout, such as a trap, coins or the spinner.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// What the Game scene does, played through the host's commands.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Looked up by name on every access, because a restart or scene load replaces the player with
	/// a new object.
	/// </summary>
	private static Player Player
	{
		get { return Play.Get<Player>("Player"); }
	}

	[Fact]
	public void PlayerRunsByKeysAndButtonsFacingItsWayWithTheRunningSound()
	{
		Play.Scene("Game");
		// Twenty frames of A move the player left into -1.5 to -0.5 and turn it to 180 degrees.
		// The first AudioSource plays the running clip.
		Play.Do("key A 20");
		Assert.InRange(Player.transform.position.x, -1.5f, -0.5f);
		Assert.Equal(180f, Player.transform.eulerAngles.y);
		AudioSource primary = Player.GetComponents<AudioSource>()[0];
		Assert.True(primary.isPlaying);
		Assert.Equal("Run_2D", primary.clip.name);
		// Holding the right button for 30 frames takes the player past x 0 and turns it to 0
		// degrees. Afterwards the running sound has stopped.
		Play.Do("touch Button_Right 30");
		Assert.True(Player.transform.position.x > 0f);
		Assert.Equal(0f, Player.transform.eulerAngles.y);
		Assert.False(primary.isPlaying);
	}

	[Fact]
	public void JumpOnTheSpotRisesThenLandsAndIsReported()
	{
		Play.Scene("Game");
		List<object[]> jumped = Play.Pushed(EventBus.EventTypes.PlayerJumped);
		List<object[]> onSpot = Play.Pushed(EventBus.EventTypes.PlayerJumpedOnSpot);
		CharacterController2D controller = Player.GetComponent<CharacterController2D>();
		AudioSource primary = Player.GetComponents<AudioSource>()[0];
		// Jumping without moving pushes PlayerJumped and PlayerJumpedOnSpot once each.
		Play.Do("touch Button_Jump", "frames 10");
		Assert.True(controller.IsJumping);
		Assert.True(Player.transform.position.y > -3.5f);
		Assert.Equal(new[] { 1, 1 }, new[] { jumped.Count, onSpot.Count });
		Play.Do("frames 90");
		Assert.True(controller.IsGrounded);
		// The player is back on the ground at y -4 to two decimals, and no sound is playing.
		Assert.Equal(-4f, Player.transform.position.y, 2);
		Assert.False(primary.isPlaying);
		Play.Do("key Space");
		// The second jump, made with Space, is counted too and starts the jump clip.
		Assert.Equal(2, jumped.Count);
		Assert.Equal("Jump_2D", primary.isPlaying ? primary.clip.name : null);
	}

	[Fact]
	public void TrapCostsALifeThenProtectsForOneSecond()
	{
		Play.Scene("Game");
		var outside = new Vector3(0f, -4f);
		var atTrap = new Vector3(-1.9f, -4f);
		Player.transform.position = atTrap;
		// Two frames at the trap cost one life. The screen dump shows the hit sound and the Hit
		// animation.
		string screen = Play.Do("frames 2", "show");
		Assert.Equal(Player.MaxLifes - 1, Player.Lifes);
		Assert.Contains("Player_Hit_2D", screen);
		Assert.Contains("animation Hit", screen);
		// Losing a life alone does not unlock trap_victim. The explicit PlayerDied push naming
		// Trap does.
		Assert.False(AchievmentManager.IsUnlocked("trap_victim"));
		EventBus.Push(EventBus.EventTypes.PlayerDied, "Trap");
		Assert.True(AchievmentManager.IsUnlocked("trap_victim"));

		// Leaving and re-entering within four frames costs nothing, because the player is still
		// protected.
		Player.transform.position = outside;
		Play.Do("frames 2");
		Player.transform.position = atTrap;
		Play.Do("frames 2");
		Assert.Equal(Player.MaxLifes - 1, Player.Lifes);

		Player.transform.position = outside;
		// After 60 frames away the protection has run out, so the next contact costs another life.
		Play.Do("frames 60");
		Player.transform.position = atTrap;
		Play.Do("frames 2");
		Assert.Equal(Player.MaxLifes - 2, Player.Lifes);
	}

	[Fact]
	public void CoinPickupIsReportedAndAdvancesCoinAchievmentsByItsValue()
	{
		Play.Scene("Game");
		List<object[]> collected = Play.Pushed(EventBus.EventTypes.CoinCollected);
		Player.transform.position = new Vector3(-1f, -4f);
		string screen = Play.Do("frames 2", "show");
		Assert.Single(collected);
		Assert.Contains("Coin_Collected_2D", screen);
		// A coin advances the achievement by its type's numeric value, here Stone's.
		Assert.Equal((int)Coin.Types.Stone, AchievmentManager.CountIncrements("coin_collector"));
	}

	[Fact]
	public void SpawnPointsFollowTheChanceTierAndPickupsFillSlotsUntilTheBarIsFull()
	{
		Play.Scene("Game");
		// At the base PowerupChance level there are two spawn points and one pickup. One upgrade
		// level and a reload leave only the gold point but two pickups.
		Assert.Equal(new[] { "PowerupSpawn_Silver", "PowerupSpawn_Gold" }, Object.FindObjectsOfType<PowerupSpawn>().Select(s => s.name));
		Assert.Single(Object.FindObjectsOfType<PowerupPickup>());
		UpgradeManager.IncreaseUpgradeLevel("PowerupChance");
		Play.Do("load Game", "frames 1");
		Assert.Equal(new[] { "PowerupSpawn_Gold" }, Object.FindObjectsOfType<PowerupSpawn>().Select(s => s.name));
		Assert.Equal(2, Object.FindObjectsOfType<PowerupPickup>().Length);

		var pool = PathologicalGames.PoolManager.Pools["All"];
		PowerUpManager manager = Player.GetComponent<PowerUpManager>();
		foreach (string powerUp in new[] { "Star", "Teleport", "CoinMagnet" })
		{
			// Three powerups are spawned from the All pool onto the player. With two slots, Star
			// and Teleport fill them and CoinMagnet stays behind as a pickup.
			pool.Spawn(powerUp, Player.transform.position, Quaternion.identity);
			Play.Do("frames 2");
		}
		Assert.True(manager.IsFull);
		Assert.Equal(new[] { "Pickup_Star", "Pickup_Teleport" }, manager.SlotButtons.Select(b => b.GetComponent<PowerUpSlot>().Icon.name));
		Assert.Equal("CoinMagnet(Clone)", Object.FindObjectsOfType<PowerupPickup>().Last().name);
		Assert.True(manager.SlotButtons[0].transform.parent.parent.animation.isPlaying);
		Assert.NotNull(GameObject.Find("PickupEffect(Clone)"));
		Play.Do("frames 60");
		// The pickup effect is gone within 60 frames.
		Assert.Null(GameObject.Find("PickupEffect(Clone)"));
	}

	[Fact]
	public void StarMakesThePlayerInvulnerableUntilItsTimeIsUp()
	{
		Play.Scene("Game");
		Star star = Play.Use<Star>();
		PowerUpManager manager = Player.GetComponent<PowerUpManager>();
		Assert.Same(star, manager.CurrentActivePowerup);
		Assert.False(Player.IsVulnerable);
		// Using Star empties its slot and shows the Star hint and particles. RunOut restores
		// vulnerability and removes the particles.
		Assert.Equal("Empty", manager.SlotButtons[0].GetComponent<PowerUpSlot>().Name);
		Assert.Equal(LanguageManager.GetText("StarHint"), Play.Get<PowerupHint>("PowerupHint(Clone)").Describtion.text);
		Assert.NotNull(GameObject.Find("StarParticles(Clone)"));
		Play.RunOut(star);
		Assert.True(Player.IsVulnerable);
		Assert.Null(GameObject.Find("StarParticles(Clone)"));
	}

	[Fact]
	public void SupermanFliesUpThroughTheLevelUntilItsTimeIsUp()
	{
		Play.Scene("Game");
		Superman superman = Play.Use<Superman>();
		Play.Do("frames 60");
		Assert.True(Player.transform.position.y > -2f);
		// While the player flies, collisions between the player and ground layers are ignored, so
		// it passes up through the level. RunOut turns them back on.
		Assert.True(Physics2D.GetIgnoreLayerCollision(Scenes.PlayerLayer, Scenes.GroundLayer));
		Assert.False(Player.IsVulnerable);
		Play.RunOut(superman);
		Assert.False(Physics2D.GetIgnoreLayerCollision(Scenes.PlayerLayer, Scenes.GroundLayer));
		Assert.True(Player.IsVulnerable);
	}

	[Fact]
	public void TimefreezeStopsAnimationsProjectilesSpawnsSoundsAndScalersUntilItsTimeIsUp()
	{
		Play.Scene("StartScreen");
		// Starting from StartScreen brings the MusicPlayer along, and 125 frames in Game are
		// expected to leave a projectile to watch.
		Play.Do("load Game", "frames 125");
		AudioSource music = MusicPlayer.Instance.GetComponent<AudioSource>();
		Transform projectile = Object.FindObjectOfType(typeof(Projectile)) is Projectile p ? p.transform : null;
		// A stopped AudioSource with the music clip checks that unfreezing restarts only the
		// sources that were playing.
		AudioSource idle = new GameObject("Idle").AddComponent<AudioSource>();
		idle.clip = music.clip;
		Timefreeze timefreeze = Play.Use<Timefreeze>();
		Animation spinner = Play.Get<Animation>("Spinner");
		Vector3 scale = Play.Get<Transform>("Scaler").localScale;
		float x = projectile.position.x;
		// During the freeze the spin speed is 0, the projectile keeps its x, the spawner is
		// disabled, the music is paused, the scaler keeps its scale and an overlay is shown.
		Play.Do("frames 30");
		Assert.Equal(0f, spinner["Spin"].speed);
		Assert.Equal(x, projectile.position.x);
		Assert.False(Play.Get<ProjectileSpawn>("ProjectileSpawn").enabled);
		Assert.False(music.isPlaying);
		Assert.Equal(scale, Play.Get<Transform>("Scaler").localScale);
		Assert.NotNull(GameObject.Find("FreezeOverlay(Clone)"));
		Play.RunOut(timefreeze);
		// Two frames after RunOut everything moves again: spin speed 1, the projectile past its
		// old x, the scale changed.
		Play.Do("frames 2");
		Assert.Equal(1f, spinner["Spin"].speed);
		Assert.True(projectile.position.x > x);
		Assert.True(Play.Get<ProjectileSpawn>("ProjectileSpawn").enabled);
		Assert.True(music.isPlaying);
		Assert.False(idle.isPlaying);
		Assert.NotEqual(scale, Play.Get<Transform>("Scaler").localScale);
	}

	[Fact]
	public void TeleportMovesThePlayerToATappedFreePointUntilItsTimeIsUp()
	{
		Play.Scene("Game");
		Teleport teleport = Play.Use<Teleport>();
		// The UI is hidden while the teleport is active.
		Assert.Null(GameObject.Find("UI"));
		// A tap at (-1.5, -1.5) is expected to leave x at 0. The tap at (1, 2.5) moves the player
		// there.
		Play.Do(Play.TouchAt(-1.5f, -1.5f));
		Assert.Equal(0f, Player.transform.position.x, 2);
		Play.Do(Play.TouchAt(1f, 2.5f));
		Assert.Equal(1f, Player.transform.position.x, 2);
		Assert.Equal(2.5f, Player.transform.position.y, 1);
		Assert.NotNull(GameObject.Find("TeleportIn(Clone)"));
		Play.RunOut(teleport);
		Assert.NotNull(GameObject.Find("UI"));
		// Deactivating the player during a second teleport still brings the UI back.
		Play.Use<Teleport>();
		Player.gameObject.SetActive(false);
		Assert.NotNull(GameObject.Find("UI"));
	}

	[Fact]
	public void CoinMagnetPullsNearCoinsToThePlayerUntilItsTimeIsUp()
	{
		Play.Scene("Game");
		List<object[]> collected = Play.Pushed(EventBus.EventTypes.CoinCollected);
		CoinMagnet magnet = Play.Use<CoinMagnet>();
		Play.Do("frames 30");
		// Within 30 frames only the stone coin is pulled in and collected. The gold coin stays at
		// x -1.5.
		Assert.Equal(new[] { "Coin_Stone" }, collected.Select(c => ((Coin)c[0]).name));
		Assert.Equal(-1.5f, Play.Get<Transform>("Coin_Gold").position.x);
		Play.RunOut(magnet);
	}

	[Fact]
	public void BoostLiftsTheProtectedPlayerThroughTheLevelUntilStopped()
	{
		Play.Scene("Game");
		Boost boost = Player.GetComponent<Boost>();
		// StartBoost and StopBoost are sent as messages to the Player object.
		Play.Do("send Player StartBoost", "frames 30");
		Assert.True(boost.IsBoosting);
		Assert.True(Player.transform.position.y > -3f);
		Assert.False(Player.IsVulnerable);
		// Boosting makes the player invulnerable and ignores collisions between the player and
		// trap layers. StopBoost restores both and removes the effect.
		Assert.True(Physics2D.GetIgnoreLayerCollision(Scenes.PlayerLayer, Scenes.TrapLayer));
		Assert.NotNull(GameObject.Find("BoostEffect(Clone)"));
		Play.Do("send Player StopBoost");
		Assert.False(boost.IsBoosting);
		Assert.True(Player.IsVulnerable);
		Assert.False(Physics2D.GetIgnoreLayerCollision(Scenes.PlayerLayer, Scenes.TrapLayer));
		Assert.Null(GameObject.Find("BoostEffect(Clone)"));
	}

	[Fact]
	public void CharacterAnimationFollowsRunningJumpingAndSuperman()
	{
		Play.Scene("Game");
		SkeletonAnimation skeleton = Play.Get<SkeletonAnimation>("Player");
		Assert.Equal("Idle", skeleton.AnimationName);
		// Ten frames of D switch the skeleton from Idle to the run cycle.
		Play.Do("key D 10");
		Assert.Equal("Run_cycle", skeleton.AnimationName);
		// The player is put back at x 0 and left for 30 frames before the jump. The takeoff shows
		// after 5 frames and flying after 45 more.
		Player.transform.position = new Vector3(0f, -4f);
		Play.Do("frames 30", "key Space", "frames 5");
		Assert.Equal("Jump_takeoff", skeleton.AnimationName);
		Play.Do("frames 45");
		Assert.Equal("Jump_fly", skeleton.AnimationName);
		// Sixty frames let the jump end before Superman starts its own takeoff and flight
		// animations.
		Play.Do("frames 60");
		Play.Use<Superman>();
		Play.Do("frames 1");
		Assert.Equal("RockTED_takeoff", skeleton.AnimationName);
		Play.Do("frames 30");
		Assert.Equal("RockTED_fly", skeleton.AnimationName);
	}

	[Fact]
	public void PlayerRidesTheMovingPlatformAndLeavesItByJumpingOrOntoGround()
	{
		Play.Scene("Game");
		Transform platform = Play.Get<Transform>("MovingPlatform");
		// Placed 0.15 above the platform, the player becomes the platform's child within 5 frames.
		Player.transform.position = platform.position + new Vector3(0f, 0.15f);
		Play.Do("frames 5");
		Assert.Same(platform, Player.transform.parent);
		float start = platform.position.y, offset = Player.transform.position.y - start;
		Play.Do("frames 60");
		Assert.True(platform.position.y > start + 0.5f);
		// As a child, its world y is the platform's plus its local offset, so the gap stays the
		// same while the platform rises.
		Assert.Equal(offset, Player.transform.position.y - platform.position.y, 2);
		// Jumping detaches the player from the platform.
		Play.Do("key Space", "frames 5");
		Assert.Null(Player.transform.parent);
		Play.Do("frames 60");
		Player.transform.position = platform.position + new Vector3(0f, 0.15f);
		Play.Do("frames 5");
		// Moving onto the ground while parented also detaches it.
		Player.transform.position = new Vector3(0f, -4f);
		Play.Do("frames 2");
		Assert.Null(Player.transform.parent);
	}

	[Fact]
	public void UpgradesAndTheDevDealAddLivesAndSlots()
	{
		Play.Scene("Game");
		// The base values are 3 lives and 2 slots. One Heart level adds 2 lives and the dev deal
		// adds 1 slot, giving 5 and 3 after a reload, and a powerup bar of 3 cells.
		Assert.Equal(new[] { 3, 2 }, new[] { Player.MaxLifes, Player.GetComponent<PowerUpManager>().SlotCount });
		UpgradeManager.IncreaseUpgradeLevel(UpgradeManager.UpgradeIds.Heart);
		GameDataManager.GameData.DevDealBought = true;
		Play.Do("load Game", "frames 1");
		Assert.Equal(new[] { 5, 3 }, new[] { Player.MaxLifes, Player.GetComponent<PowerUpManager>().SlotCount });
		Assert.Equal(3, Play.Get<FillBar>("PowerupBar").Elements.Count);
	}

	[Fact]
	public void PauseMenuShowsTheHeightAndResumesRestartsOrLeaves()
	{
		Play.Scene("Game");
		// At height 2.3 the pause menu shows "2" with the Meters label.
		Player.transform.position = new Vector3(0f, 2.3f);
		Play.Do("frames 1", "send IngameMenuManager ShowMenuById 1", "frames 1");
		PauseMenu menu = (PauseMenu)Object.FindObjectOfType(typeof(PauseMenu));
		Assert.Equal(new[] { "2", "Meters" }, new[] { menu.Height.text, menu.HeightLabel.text });
		Assert.Equal("Header_Pause_en", menu.Header.sprite.name);
		Assert.Equal(GameManager.GameStates.Pause, GameManager.GameState);
		Play.Do("touch Button_Resume");
		Assert.False(menu.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);

		Player before = Player;
		// Restart replaces the player and sets the game running again.
		Play.Do("send IngameMenuManager ShowMenuById 1", "touch Button_Restart", "frames 1");
		Assert.NotSame(before, Player);
		Assert.Equal(GameManager.GameStates.Running, GameManager.GameState);
		Play.Do("send IngameMenuManager ShowMenuById 1", "frames 1", "touch Button_MainMenu");
		Assert.NotNull(GameObject.Find("MainMenu"));
	}

	[Fact]
	public void ReviveMenuChargesADoublingCostOrScores()
	{
		Play.Scene("Game");
		GameDataManager.GameData.Coins = 250;
		List<object[]> revived = Play.Pushed(EventBus.EventTypes.Revived);
		List<object[]> scored = Play.Pushed(EventBus.EventTypes.Scored);
		Play.Do("send IngameMenuManager ShowMenuById 2", "frames 1");
		ReviveMenu menu = (ReviveMenu)Object.FindObjectOfType(typeof(ReviveMenu));
		Assert.Equal("250", menu.TotalCoins.text);
		// The first revive costs 100, taking 250 coins to 150. The second costs 200, more than is
		// left, so Yes turns grey and does nothing.
		Assert.Equal("Revive for <color=#faf283>100</color>", menu.CostsText.text);
		Play.Do("touch Button_Yes");
		Assert.Single(revived);
		Assert.Equal(150, GameDataManager.GameData.Coins);
		Assert.False(menu.gameObject.activeSelf);

		Play.Do("send IngameMenuManager ShowMenuById 2", "frames 1");
		Assert.Contains(">200<", menu.CostsText.text);
		Assert.Equal(Color.grey, menu.YesText.color);
		Play.Do("touch Button_Yes");
		Assert.Single(revived);
		Assert.True(menu.gameObject.activeSelf);
		// No ends the run with one Scored push and closes the menu.
		Play.Do("touch Button_No");
		Assert.Single(scored);
		Assert.False(menu.gameObject.activeSelf);
	}

	[Fact]
	public void UnlockedAchievmentPopsUpWithItsRewardUntilUnshown()
	{
		Play.Scene("Game");
		// The jump unlocks first_jump. Its popup shows the name, the 50-coin reward and the cup
		// sprite for the language.
		Play.Do("key Space");
		Assert.Equal("Hop in Place", Play.Get<TextMesh>("AchievmentName").text);
		Assert.Equal("50 Coins", Play.Get<TextMesh>("AchievmentReward").text);
		Assert.Equal("Cup_en", Play.Get<SpriteRenderer>("Cup").sprite.name);
		Assert.True(Play.Get<Animation>("AchievmentUnlocked").isPlaying);
		// A cloth-set reward shows the ClothSetUnlocked text instead of an amount.
		EventBus.Push(EventBus.EventTypes.PowerupMaxUpgraded, "Star");
		Assert.Equal(LanguageManager.GetText("ClothSetUnlocked"), Play.Get<TextMesh>("AchievmentReward").text);
		Play.Do("send AchievmentUnlocked Unshow");
		// After Unshow, the popup's name text can no longer be found.
		Assert.Null(GameObject.Find("AchievmentName"));
	}

	[Fact]
	public void AnimationRewindsOnContactAndPlaysAgainAfterTheRestOfItsClip()
	{
		Play.Scene("Game");
		GameObject spinner = GameObject.Find("Spinner");
		Play.Do("frames 78");
		// After 78 frames, the player is moved onto the spinner at x 2.1 for two frames.
		Player.transform.position = new Vector3(2.1f, -4f);
		Play.Do("frames 2");
		Player.transform.position = new Vector3(0f, -4f);
		// Contact stops the animation and hides and disables the spinner.
		Assert.False(spinner.animation.isPlaying);
		Assert.False(spinner.GetComponent<SpriteRenderer>().enabled);
		Assert.False(spinner.GetComponent<BoxCollider2D>().enabled);
		// The spinner stays stopped for 30 frames. It plays and shows again within 15 more, once
		// the rest of its clip has passed.
		Play.Do("frames 30");
		Assert.False(spinner.animation.isPlaying);
		Play.Do("frames 15");
		Assert.True(spinner.animation.isPlaying);
		Assert.True(spinner.GetComponent<SpriteRenderer>().enabled);
	}
}
