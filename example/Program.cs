// Plays the engine's part for a page: builds it as a scene load does, runs frames, and stands in for a
// touch, the voice toggle and an animation event.
using UnityEngine;

// Page 2 counts as a forward move here, so the fox opens with its enter clip.
BookManager page = ExamplePage.Build(2);
AnimManager fox = page.animatedObjects[0];
FxController fx = fox.GetComponent<FxController>();
AudioSource sound = fx.getAudioSource();
// Six seconds cover the one-second loading screen, the voice due 1.5 s in and the enter clip, so
// an interruptible stand clip is on when the tap comes.
Host.Run(6);
// The tap plays jump 0.25 s later with its boing sound and particles, and jump itself cannot be
// interrupted.
fox.setNewTouch(TouchType.TAP);
Host.Run(2);
fx.playMobSound("yawn", false);
page.setVoiceOn(false);
// The fade takes about a second: the first log shows a volume near zero, the second zero and
// muted.
fox.gameObject.SendMessage("stopSounds");
Host.Run(0.5f);
Debug.Log("fox: sound volume " + sound.volume);
Host.Run(1);
Debug.Log("fox: sound volume " + sound.volume + ", muted " + sound.mute);
// The DataManager singleton outlives the unload and keeps page 2 as current.
Host.Unload();
// Page 1 after page 2 of the same book is backward, so the fox plays leave instead of enter.
ExamplePage.Build(1);
Host.Run(4);

public static class ExamplePage {

	// Page pageId of book 1: a loading screen, the page with its voice and labels, and a fox.
	public static BookManager Build(int pageId)
	{
		new GameObject("loading screen").AddComponent<LoadingScreen>().showTime = 1;

		var book = new GameObject("page " + pageId);
		// Inactive until set up: AddComponent on an active object runs Awake at once, so
		// SetActive(true) later wakes the components with their fields in place.
		book.SetActive(false);
		book.AddComponent<AudioSource>();
		var page = book.AddComponent<BookManager>();
		page.bookId = 1;
		page.pageId = pageId;
		page.voiceClipToPlay = new AudioClip { name = "voice" };
		page.delayToPlayVoice = 1.5f;
		var text = new GameObject("text", book);
		new GameObject("title", text).AddComponent<UILabel>().text = "title";
		new GameObject("note", text).AddComponent<UILabel>().text = "note";
		page.textObjects = new[] { text };

		var fox = new GameObject("fox");
		fox.SetActive(false);
		var anim = fox.AddComponent<Animation>();
		fox.AddComponent<AudioSource>().clip = new AudioClip { name = "purr" };
		fox.AddComponent<FxController>().clipAudios = new[] { Sound("yawn") };
		var tap = Clip(anim, "jump", AnimType.TOUCH);
		tap.touchType = TouchType.TAP;
		tap.canBeInterupted = false;
		tap.delay = 0.25f;
		tap.clips = Sound("boing");
		tap.particleSystemToEmitOnce = fox.AddComponent<ParticleSystem>();
		var animManager = fox.AddComponent<AnimManager>();
		animManager.animPool = anim;
		animManager.objectAnimations = new[] { Clip(anim, "enter", AnimType.START_PAGE_ANIM_FWD), Clip(anim, "leave", AnimType.START_PAGE_ANIM_BACK), Clip(anim, "sit", AnimType.STAND), Clip(anim, "wag", AnimType.STAND), tap };
		page.animatedObjects = new[] { animManager };
		fox.SetActive(true);
		book.SetActive(true);
		return page;
	}

	static AnimClipInformation Clip(Animation anim, string name, AnimType type)
	{
		// One-second clips, added to anim under their names; stand clips loop, the rest play once.
		var clip = new AnimationClip { name = name, length = 1 };
		anim.AddClip(clip);
		return new AnimClipInformation { clip = clip, type = type, maxAnimLoop = 3, canBeInterupted = true, wrapMode = type == AnimType.STAND ? WrapMode.Loop : WrapMode.Once };
	}

	static ClipAudio Sound(string name)
	{
		return new ClipAudio { id = name, audioClips = new[] { new AudioClip { name = name } } };
	}
}
