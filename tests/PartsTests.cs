/*
 * Builds small components on bare GameObjects and drives them by hand with pointer events, button
 * calls and stepped frames. It checks BGM volumes in the mixer, sounds and effects made per press,
 * fades, tap versus drag, and a few one-purpose helpers. The last test boots to reach the splash
 * scene and times its change to the title.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PartsTests : GameTest
{
	[Fact]
	public void BgmVolumesRunFromMinusEightyToZeroDecibelsAndStayOffWhenBgmIsOff()
	{
		SoundManager sound = SoundManager.Instance;
		sound.BGMVolume = 0.5f;
		sound.BGMSellVolume = 0.25f;
		// Volume maps linearly from -80 dB at 0 to 0 dB at 1: 0.5 gives -40 and 0.25 gives -60.
		Assert.Equal(-40, Mixer("BGMVolume"));
		Assert.Equal(-60, Mixer("BGMSellVolume"));
		Assert.Equal(0.5f, sound.BGMVolume);

		sound.EnabledBGM = false;
		sound.BGMVolume = 1;
		// With BGM off, setting 1 still leaves the mixer at -80, and both properties read 0.
		Assert.Equal(-80, Mixer("BGMVolume"));
		Assert.Equal(0, sound.BGMVolume);
		Assert.Equal(0, sound.BGMSellVolume);
	}

	[Fact]
	public void ASoundEffectPlaysOnceAndGoesAndAMissingOneMakesNone()
	{
		Assert.Null(ShotSE.InstantiateSe("Sounds/none"));
		ShotSE se = ShotSE.InstantiateSe("Sounds/eat");
		PlayerLoop.Step();
		Assert.True(se.GetComponent<AudioSource>().isPlaying);
		Assert.False(se.GetComponent<AudioSource>().loop);
		// At 1/60 s a frame, the sound is still there after 26 steps, about 0.43 s, and gone by
		// 36, 0.6 s.
		PlayerLoop.Run(25);
		Assert.True(se != null);
		PlayerLoop.Run(10);
		Assert.True(se == null);
	}

	[Fact]
	public void PlaySoundPlaysItsOwnSource()
	{
		var silent = new GameObject("Silent").AddComponent<PlaySound>();
		silent.SoundPlay();
		var go = new GameObject("Sound");
		AudioSource source = go.AddComponent<AudioSource>();
		go.AddComponent<PlaySound>().SoundPlay();
		Assert.True(source.isPlaying);
	}

	[Fact]
	public void AnEffectButtonSoundsAndShowsItsEffectOncePerPressAndNotWhenOff()
	{
		var go = new GameObject("Effect");
		go.transform.position = new Vector3(100, 200);
		Button button = go.AddComponent<Button>();
		go.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sounds/yu");
		EffectButton effect = go.AddComponent<EffectButton>();
		effect.buttonEffectPrefab = Resources.Load<GameObject>("Prefabs/EvolutionEffect");

		var press = new PointerEventData();
		// Two downs with the same event still make one sound and one effect, and the event ends up
		// used.
		effect.OnPointerDown(press);
		effect.OnPointerDown(press);
		Assert.True(press.used);
		Assert.Single(Object.FindObjectsOfType<ShotSE>());
		Fadeout shown = Object.FindObjectsOfType<Fadeout>().Single();
		Assert.Equal(200, shown.transform.position.y);

		button.interactable = false;
		effect.OnPointerDown(new PointerEventData());
		Assert.Single(Object.FindObjectsOfType<ShotSE>());
	}

	[Fact]
	public void FadeoutLowersAlphaAndGoesAtTheEndOnlyWhenAsked()
	{
		var kept = new GameObject("Kept");
		SpriteRenderer sprite = kept.AddComponent<SpriteRenderer>();
		Text text = new GameObject("Text").AddComponent<Text>();
		text.transform.SetParent(kept.transform);
		kept.AddComponent<Fadeout>().fadeTime = 0.5f;
		var gone = new GameObject("Gone");
		Fadeout fade = gone.AddComponent<Fadeout>();
		fade.fadeTime = 0.5f;
		fade.destroyWhenEnd = true;

		// Sixteen frames are about 0.27 s of the 0.5 s fade; the child Text fades in step with the
		// sprite.
		PlayerLoop.Run(16);
		Assert.InRange(sprite.color.a, 0.45f, 0.55f);
		Assert.Equal(sprite.color.a, text.color.a);
		// By 36 frames, 0.6 s, the fade is over, and only the object with destroyWhenEnd is gone.
		PlayerLoop.Run(20);
		Assert.True(gone == null);
		Assert.True(kept != null);
	}

	[Fact]
	public void TouchUpDragIsATapOrOneDragOutPerPress()
	{
		var touch = new GameObject("Touch").AddComponent<TouchUpDrag>();
		int taps = 0, drags = 0;
		touch.OnTouchUpInside.AddListener(() => taps++);
		touch.OnDragOut.AddListener(() => drags++);

		var press = new PointerEventData();
		touch.OnPointerDown(press);
		// A move to (10, 10) stays a tap; a 40-pixel move makes one drag-out despite two drag
		// events, and that press gives no tap.
		press.position = new Vector2(10, 10);
		touch.OnDrag(press);
		touch.OnPointerUp(press);
		Assert.Equal(1, taps);

		touch.OnPointerDown(press);
		press.position = new Vector2(40, 0);
		touch.OnDrag(press);
		touch.OnDrag(press);
		touch.OnPointerUp(press);
		Assert.Equal(1, taps);
		Assert.Equal(1, drags);
	}

	[Fact]
	public void TheSmallPartsDoTheirOneThing()
	{
		var go = new GameObject("Parts");
		SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
		SortingLayerSetter setter = go.AddComponent<SortingLayerSetter>();
		// The layer and order are private fields, so reflection sets them.
		typeof(SortingLayerSetter).GetField("_sortingLayerName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(setter, "Dialog");
		typeof(SortingLayerSetter).GetField("_sortingOrder", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(setter, 5);
		go.AddComponent<FpsChanger>();
		var target = new GameObject("Target");
		go.AddComponent<CloseButton>().CloseTarget = target;
		PlayerLoop.Step();
		Assert.Equal("Dialog", sprite.sortingLayerName);
		Assert.Equal(5, sprite.sortingOrder);
		Assert.Equal(60, Application.targetFrameRate);

		go.GetComponent<CloseButton>().OnPushCloseButton();
		PlayerLoop.Step();
		Assert.True(target == null);
		Assert.False(go.AddComponent<IgnoreTouch>().IsRaycastLocationValid(new Vector2(1, 1), null));
	}

	[Fact]
	public void TheSplashFadesToTheTitleAfterTwoSeconds()
	{
		Boot();
		Load("SplashScene");
		// A hundred frames, about 1.67 s, still leave the splash up; the title must come within 60
		// more frames.
		PlayerLoop.Run(100);
		Assert.Equal("SplashScene", Application.loadedLevelName);
		Until(() => Application.loadedLevelName == "TitleScene", 60);
	}
}
