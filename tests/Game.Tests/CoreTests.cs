/*
 * Drives the core services through their public entry points and checks what comes out: the event
 * bus, the game manager's frame events and pausing, touch dispatch, menus, fill bars, dropdowns,
 * toggle buttons, state flags, file helpers and language codes. Most tests first load a scene with
 * Play.Scene. Tests that build their own objects add components to new game objects, then run
 * "frames 1" through Play.Do where the components must start before the test acts. Handlers on the
 * static GameManager and TouchManager events are detached before the asserts, so a failing assert
 * cannot leave them attached for later tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CoreTests
{
	[Fact]
	public void EventBusCallsEveryRegistrationUntilUnregistered()
	{
		// Each call records the first pushed argument, so the list shows how often the handler ran
		// and with what value.
		var calls = new List<object>();
		EventBus.EventFunction handler = data => calls.Add(data[0]);
		// The same delegate is registered twice. The expected 7, 7, 8 means each registration is
		// called on its own, and each Unregister removes only one of them.
		EventBus.Register(EventBus.EventTypes.BlockCompleted, handler);
		EventBus.Register(EventBus.EventTypes.BlockCompleted, handler);
		EventBus.Push(EventBus.EventTypes.BlockCompleted, 7);
		EventBus.Unregister(EventBus.EventTypes.BlockCompleted, handler);
		EventBus.Push(EventBus.EventTypes.BlockCompleted, 8);
		// The second Unregister drops the last registration, so the push of 9 reaches no handler.
		EventBus.Unregister(EventBus.EventTypes.BlockCompleted, handler);
		EventBus.Push(EventBus.EventTypes.BlockCompleted, 9);
		Assert.Equal(new object[] { 7, 7, 8 }, calls);
	}

	[Fact]
	public void GameManagerRaisesFrameEventsAndPausesTime()
	{
		Play.Scene("Empty");
		new GameObject("GameManager").AddComponent<GameManager>();
		int updates = 0, lateUpdates = 0;
		GameManager.EngineEvent update = () => updates++, lateUpdate = () => lateUpdates++;
		GameManager.OnUpdate += update;
		GameManager.OnLateUpdate += lateUpdate;
		// Three frames are expected to raise OnUpdate and OnLateUpdate once each per frame, which
		// gives 3 and 3.
		Play.Do("frames 3");
		GameManager.OnUpdate -= update;
		GameManager.OnLateUpdate -= lateUpdate;
		Assert.Equal(new[] { 3, 3 }, new[] { updates, lateUpdates });

		// Pause is expected to set the time scale to 0 and Resume to set it back to 1, with
		// GameState following each change.
		GameManager.Pause();
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(GameManager.GameStates.Pause, GameManager.GameState);
		GameManager.Resume();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(GameManager.GameStates.Running, GameManager.GameState);
	}

	[Fact]
	public void TouchManagerDispatchesPushesAtFrameEndThenClearsThem()
	{
		Play.Scene("Empty");
		new GameObject("GameManager").AddComponent<GameManager>();
		new GameObject("TouchManager").AddComponent<TouchManager>();
		// One frame lets the new managers start before any touch is pushed.
		Play.Do("frames 1");
		var seen = new List<string>();
		TouchManager.TouchComponentEventHandler handler = (type, names) => seen.Add(type + " " + string.Join(",", names));
		TouchManager.OnTouchComponentTriggerd += handler;
		// Pushing the same touch twice is not merged: the handler later receives both names in one
		// call, "Hold A,A".
		TouchManager.Push(TouchManager.TouchTypes.Hold, "A");
		TouchManager.Push(TouchManager.TouchTypes.Hold, "A");
		// A pushed touch can be read before the frame ends, and only for the type it was pushed
		// with.
		Assert.True(TouchManager.GetTouch(TouchManager.TouchTypes.Hold, "A"));
		Assert.False(TouchManager.GetTouch(TouchManager.TouchTypes.End, "A"));
		// After the frames the handler has run exactly once, and the Hold touch has been cleared.
		Play.Do("frames 2");
		TouchManager.OnTouchComponentTriggerd -= handler;
		Assert.Equal(new[] { "Hold A,A" }, seen);
		Assert.False(TouchManager.GetTouch(TouchManager.TouchTypes.Hold, "A"));
	}

	[Fact]
	public void ClickOnATouchButtonPressesAndReleasesItAndAClickBesideItDoesNothing()
	{
		Play.Scene("Game");
		TouchButton button = Play.Get<TouchButton>("Button_Jump");
		int releases = 0;
		button.OnTouchUp = (sender, touch) => releases++;
		var pushes = new List<string>();
		TouchManager.TouchComponentEventHandler handler = (type, names) => pushes.Add(type + " " + string.Join(",", names));
		TouchManager.OnTouchComponentTriggerd += handler;
		// The click on the button is expected to push TouchDown, then End, with its name and one
		// release. The click at 5, 5 misses it and adds neither a push nor a release.
		Play.Do("click Button_Jump", "click 5 5");
		TouchManager.OnTouchComponentTriggerd -= handler;
		Assert.Equal(1, releases);
		Assert.Equal(new[] { "TouchDown Button_Jump", "End Button_Jump" }, pushes);
	}

	[Fact]
	public void MenuManagerActivatesOnlyTheNamedChildMenu()
	{
		Play.Scene("Empty");
		var manager = new GameObject("Menus");
		GameObject[] menus = { new GameObject("A"), new GameObject("B") };
		foreach (GameObject menu in menus)
		{
			// Each menu becomes a child of the manager's transform. The parent setter keeps the
			// menu's world position while it reparents.
			menu.transform.parent = manager.transform;
		}
		MenuManager menuManager = manager.AddComponent<MenuManager>();
		Play.Do("frames 1");
		menuManager.ChangeMenu("B");
		Assert.Equal(new[] { false, true }, menus.Select(m => m.activeSelf));
		// An unknown name matches no child, so every menu ends up inactive.
		menuManager.ChangeMenu("Missing");
		Assert.Equal(new[] { false, false }, menus.Select(m => m.activeSelf));
	}

	[Fact]
	public void FillBarShowsFilledCellsAndIgnoresValuesPastItsMaximum()
	{
		Play.Scene("Empty");
		FillBar bar = new GameObject("Bar").AddComponent<FillBar>();
		bar.textureFilled = new Sprite { name = "full" };
		bar.textureUnfilled = new Sprite { name = "empty" };
		// A maximum of 3 with 2 filled gives full, full, empty. SetFilledElements(4) exceeds the
		// maximum and is expected to leave the bar unchanged.
		bar.SetMaxElements(3);
		bar.SetFilledElements(2);
		bar.SetFilledElements(4);
		Assert.Equal(new[] { "full", "full", "empty" }, bar.Elements.Select(e => e.sprite.name));
		// Shrinking to one cell keeps that cell filled. SetFill(2) then yields two cells, both
		// filled.
		bar.SetMaxElements(1);
		Assert.Equal(new[] { "full" }, bar.Elements.Select(e => e.sprite.name));
		bar.SetFill(2);
		Assert.Equal(new[] { "full", "full" }, bar.Elements.Select(e => e.sprite.name));
	}

	[Fact]
	public void DropdownFoldsAndUnfoldsItsChildrenAndSumsTheirHeight()
	{
		Play.Scene("Empty");
		var root = new GameObject("Dropdown");
		var rows = new List<GameObject>();
		for (int i = 1; i <= 2; i++)
		{
			var row = new GameObject("Row" + i);
			row.transform.parent = root.transform;
			// Row1 gets a y scale of 0.5 and Row2 a y scale of 1.0, so ChildrensHeight is expected
			// to be 0.5 + 1.0 = 1.5.
			row.transform.localScale = new Vector3(1f, i * 0.5f, 1f);
			row.AddComponent<UIElement>();
			rows.Add(row);
		}
		UIDropdownElement dropdown = root.AddComponent<UIDropdownElement>();
		int changes = 0;
		dropdown.StateChanged += sender => changes++;
		// After its first frame the dropdown starts folded, with its rows inactive.
		Play.Do("frames 1");
		Assert.Equal(1.5f, dropdown.ChildrensHeight);
		Assert.All(rows, row => Assert.False(row.activeSelf));
		dropdown.FoldUnfold();
		Assert.Equal(UIDropdownElement.States.Unfolded, dropdown.State);
		Assert.All(rows, row => Assert.True(row.activeSelf));
		dropdown.FoldUnfold();
		Assert.Equal(UIDropdownElement.States.Folded, dropdown.State);
		Assert.All(rows, row => Assert.False(row.activeSelf));
		// Two FoldUnfold calls raise two StateChanged events.
		Assert.Equal(2, changes);
	}

	[Fact]
	public void ToggleButtonShowsTheSpriteOfItsState()
	{
		Play.Scene("Empty");
		UIToggleButton toggle = new GameObject("Toggle").AddComponent<UIToggleButton>();
		toggle.ActiveSprite = new Sprite { name = "on" };
		toggle.InactiveSprite = new Sprite { name = "off" };
		toggle.SetActive(true);
		Assert.Equal("on", toggle.GetComponent<SpriteRenderer>().sprite.name);
		// Toggle returns the new state. From active it flips to false and switches the sprite to
		// "off".
		Assert.False(toggle.Toggle());
		Assert.Equal("off", toggle.GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void StateFlagsAddAndRemoveAndShowTheMeshAgain()
	{
		Play.Scene("Empty");
		var go = new GameObject("Stateful");
		// The mesh renderer starts disabled. Removing the last state flag is still expected to
		// leave it enabled.
		go.AddComponent<MeshRenderer>().enabled = false;
		State state = go.AddComponent<State>();
		Play.Do("frames 1");
		state.AddState(State.States.Invulnerable);
		Assert.Equal(State.States.Invulnerable, state.Current);
		state.RemoveState(State.States.Invulnerable);
		Assert.Equal(State.States.None, state.Current);
		Assert.True(go.GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void UtilityShufflesSerialisesAndFindsDirectChildren()
	{
		int[] numbers = Enumerable.Range(0, 10).ToArray();
		// The shuffle works in place. Sorting the result must give back the same ten numbers, so
		// none are lost or duplicated.
		Utility.ShuffleArray(numbers);
		Assert.Equal(Enumerable.Range(0, 10), numbers.OrderBy(n => n));

		string folder = Directory.CreateTempSubdirectory().FullName;
		string xml = Path.Combine(folder, "pack.xml"), binary = Path.Combine(folder, "data.bin"), bad = Path.Combine(folder, "bad.bin");
		Utility.Serialize(xml, new CoinPack { SkuName = "sku", Coins = 5, Price = 0.5f });
		Assert.Equal(5, Utility.Deserialize<CoinPack>(xml).Coins);
		Utility.SerializeToBinary(binary, new GameData { Coins = 42 });
		Assert.Equal(42, Utility.DeserializeBinary<GameData>(binary).Coins);
		File.WriteAllText(bad, "not a save");
		// A file that is not a binary save is expected to yield null rather than throw.
		Assert.Null(Utility.DeserializeBinary<GameData>(bad));
		File.WriteAllBytes(bad, new byte[] { 1, 2, 255 });
		// ConvertToBinary is expected to write each input byte as a 4-byte integer. Bytes 1, 2 and
		// 255 are read back at offsets 0, 4 and 8.
		Utility.ConvertToBinary(bad, binary);
		byte[] words = File.ReadAllBytes(binary);
		Assert.Equal(new[] { 1, 2, 255 }, Enumerable.Range(0, 3).Select(i => System.BitConverter.ToInt32(words, i * 4)));

		Play.Scene("Empty");
		var parent = new GameObject("Parent");
		parent.AddComponent<SpriteRenderer>();
		var child = new GameObject("Child");
		child.transform.parent = parent.transform;
		SpriteRenderer own = child.AddComponent<SpriteRenderer>();
		new GameObject("Grandchild").transform.parent = child.transform;
		// Enumerating child.transform yields a copy of its children list, whose single entry is
		// Grandchild. That object gets a SpriteRenderer too.
		child.transform.Cast<Transform>().Single().gameObject.AddComponent<SpriteRenderer>();
		new GameObject("Bare").transform.parent = parent.transform;
		// Parent, Child and Grandchild all have a renderer, and Bare has none. Only Child's
		// renderer is expected, so the search skips the object itself and anything below the first
		// level.
		Assert.Equal(new[] { own }, Utility.GetComponentsInChildrenOnly<SpriteRenderer>(parent));
	}

	[Fact]
	public void SystemLanguagesMapToLanguageCodes()
	{
		Assert.Equal("de", LocalizationBehaviour.SystemLanguageToLanguageCode(SystemLanguage.German));
		Assert.Equal("it", LocalizationBehaviour.SystemLanguageToLanguageCode(SystemLanguage.Italian));
		// A language that has no code maps to null.
		Assert.Null(LocalizationBehaviour.SystemLanguageToLanguageCode(SystemLanguage.Unknown));
	}
}
