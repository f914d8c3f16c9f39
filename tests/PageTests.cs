/*
 * Tests that build the example page, advance the clock and check behaviour through the
 * time-stamped lines Debug.Log prints. The constructor clears every object and coroutine and
 * captures the console, so each test starts from an empty world. The DataManager singleton is
 * never reset, so its current page and voice flag carry from one test to the next, and tests that
 * depend on them set them first or put them back. Times turns matching lines into their time
 * stamps for the asserts to compare.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time in the stand-in's one world.
public class PageTests {

	/// <summary>
	/// Every printed line, each starting with Time.time to two decimals.
	/// </summary>
	StringWriter output = new StringWriter();

	public PageTests()
	{
		Host.Unload();
		System.Console.SetOut(output);
	}

	// The times of the printed lines that contain what.
	float[] Times(string what)
	{
		return output.ToString().Split('\n').Where(l => l.Contains(what)).Select(l => float.Parse(l.Split(' ')[0])).ToArray();
	}

	[Fact]
	public void ObjectSetUpTakesClipLengthAndWrapModeAndLogsErrors()
	{
		AnimManager fox = ExamplePage.Build(2).animatedObjects[0];
		// The length comes from the one-second clip, and the stand wrap mode reaches the Animation
		// state.
		Assert.Equal(1, fox.objectAnimations[2].length);
		Assert.Equal(WrapMode.Loop, fox.animPool["sit"].wrapMode);

		// Between them, an AnimManager with no Animation and one whose only clip was never added
		// to its Animation must log all three errors.
		new GameObject("empty").AddComponent<AnimManager>();
		var ghost = new GameObject("ghost");
		ghost.SetActive(false);
		AnimManager broken = ghost.AddComponent<AnimManager>();
		broken.animPool = ghost.AddComponent<Animation>();
		broken.objectAnimations = new[] { new AnimClipInformation { clip = new AnimationClip { name = "lost" } } };
		ghost.SetActive(true);
		Assert.Contains("error: Object doesn't have Animation Component", output.ToString());
		Assert.Contains("error: No animation clips", output.ToString());
		Assert.Contains("error: Couldn't find animation clip lost", output.ToString());
	}

	[Fact]
	public void PageStartPlaysStartClipWhenLoadingEndsThenStands()
	{
		// Page 1 is made current so that page 2 counts as forward whatever an earlier test left.
		DataManager.GetInstance().SetCurrentBookAndPageById(1, 1);
		ExamplePage.Build(2);
		// Loading lasts one second from the first frame, so no clip yet; by 2.5 s, enter and one
		// stand clip after it have started.
		Host.Run(1);
		Assert.Empty(Times("fox: clip"));
		Host.Run(1.5f);
		Assert.Single(Times("fox: clip enter"));
		Assert.Equal(2, Times("fox: clip").Length);
	}

	[Fact]
	public void StartClipGoesBackOnAnEarlierPageOfTheSameBook()
	{
		ExamplePage.Build(2);
		Host.Run(1.5f);
		Host.Unload();
		ExamplePage.Build(1);
		Host.Run(1.5f);
		Assert.Single(Times("fox: clip leave"));

		// Book 2 page 0 after book 1 page 1 is forward although the page number falls, because the
		// book changed.
		DataManager.GetInstance().SetCurrentBookAndPageById(2, 0);
		Assert.True(DataManager.GetInstance().IsCurrentModeForward());
	}

	[Fact]
	public void OneStandClipHoldsForItsCyclesAtATime()
	{
		ExamplePage.Build(2);
		Host.Run(20);
		float[] clips = Times("fox: clip");
		for(int i = 1; i < clips.Length; i++)
		{
			// Clips of 1 s, maxAnimLoop 3: 1 or 2 cycles, then a frame or two to pick the next.
			Assert.InRange(clips[i] - clips[i - 1], 1, 2.2f);
		}
	}

	[Fact]
	public void TouchPlaysItsClipOnlyWhenItCanInterrupt()
	{
		AnimManager fox = ExamplePage.Build(2).animatedObjects[0];
		// A tap before any clip has started, then NONE and SWIPE, play nothing; the tap near 4.5 s
		// plays jump, and the tap half a second later falls inside that one-second clip, which
		// cannot be interrupted, so one jump is printed.
		fox.setNewTouch(TouchType.TAP);
		Host.Run(4);
		fox.setNewTouch(TouchType.NONE);
		fox.setNewTouch(TouchType.SWIPE);
		Host.Run(0.5f);
		Assert.Empty(Times("clip jump"));
		fox.setNewTouch(TouchType.TAP);
		Host.Run(0.5f);
		fox.setNewTouch(TouchType.TAP);
		Host.Run(1);
		Assert.Single(Times("clip jump"));
	}

	[Fact]
	public void TouchClipPlaysAfterItsDelayWithItsSoundAndParticles()
	{
		AnimManager fox = ExamplePage.Build(2).animatedObjects[0];
		Host.Run(4);
		float touched = Time.time;
		fox.setNewTouch(TouchType.TAP);
		Host.Run(1);
		// Jump starts 0.25 s after the tap, to two decimals, and its boing and particles are
		// printed at the same times.
		Assert.Equal(touched + 0.25f, Times("clip jump").Single(), 2);
		Assert.Equal(Times("clip jump"), Times("fox: sound boing"));
		Assert.Equal(Times("clip jump"), Times("fox: particles"));
	}

	[Fact]
	public void VoicePlaysAfterItsDelayMutedWhileVoiceIsOff()
	{
		// Voice is off only while the page is built, yet the voice that plays 1.5 s in is muted;
		// voiceOn is put back so later tests are unaffected.
		DataManager.GetInstance().voiceOn = false;
		BookManager page = ExamplePage.Build(2);
		DataManager.GetInstance().voiceOn = true;
		Host.Run(1.4f);
		Assert.Empty(Times("sound voice"));
		Host.Run(0.2f);
		Assert.Single(Times("page 2: sound voice (muted)"));
		page.setVoiceOn(true);
		Assert.False(page.audio.mute);
	}

	[Fact]
	public void LabelsShowTheTextOfTheirKey()
	{
		BookManager page = ExamplePage.Build(2);
		// One frame lets the labels start; title has an entry in the Localization resource, while
		// note has none and keeps its key.
		Host.Run(0.1f);
		UILabel[] labels = page.textObjects[0].GetComponentsInChildren<UILabel>();
		Assert.Equal("The Little Fox Wakes Up", labels[0].text);
		Assert.Equal("note", labels[1].text);
	}

	[Fact]
	public void SoundsRestartOrLeaveOnePlayingAndStop()
	{
		FxController fx = ExamplePage.Build(2).animatedObjects[0].GetComponent<FxController>();
		// Without the flag a playing yawn restarts, so two print; with it the playing yawn is left
		// alone, and growl is not an id, so nothing prints. After stopSound the flag no longer
		// holds yawn back.
		fx.playSound(fx.clipAudios[0], false);
		fx.playSound(fx.clipAudios[0], false);
		fx.playSound(fx.clipAudios[0], true);
		fx.playMobSound("yawn", true);
		fx.playMobSound("growl", false);
		Assert.Equal(2, Times("sound yawn").Length);
		fx.stopSound("yawn");
		fx.playMobSound("yawn", true);
		Assert.Equal(3, Times("sound yawn").Length);
	}

	[Fact]
	public void SoundFadesThenMutesAndReferenceSoundStopsForAnother()
	{
		AnimManager fox = ExamplePage.Build(2).animatedObjects[0];
		FxController fx = fox.GetComponent<FxController>();
		AudioSource sound = fx.getAudioSource();
		// The reference sound starts once for two requests, and another sound stops it; stopSounds
		// fades the volume close to zero by 0.5 s and to zero by 1 s, and mute comes on a frame
		// later.
		fox.gameObject.SendMessage("playReferenceSound");
		fox.gameObject.SendMessage("playReferenceSound");
		Assert.Single(Times("fox: sound purr"));
		fx.playMobSound("yawn", false);
		Assert.False(fox.audio.isPlaying);

		fox.gameObject.SendMessage("stopSounds");
		Host.Run(0.5f);
		Assert.InRange(sound.volume, 0.001f, 0.1f);
		Host.Run(0.5f);
		Assert.Equal(0, sound.volume);
		Assert.False(sound.mute);
		Host.Run(0.1f);
		Assert.True(sound.mute);
	}
}
