/*
 * Drives NGUI-style components through the frame loop. A chat bubble slides in, fills in its text
 * once its sprite has widened, and hides by Invoke. A ProceduralTweenAlpha, stepped by hand each
 * frame, fades between a TweenAlpha's two ends.
 */
using UnityEngine;
using Xunit;

namespace ARPG.Tests
{
	// NGUI widgets and tweens as the game's screens drive them through the frame loop.
	public class NguiTests
	{
		public NguiTests() { EngineHost.Reset(); }

		[Fact]
		public void ChatBubbleSlidesInShowsItsTextAfterResizingAndHidesByInvoke()
		{
			GameObject go = new GameObject("Chat");
			go.SetActive(false);
			Action2DChat chat = go.AddComponent<Action2DChat>();
			chat.sprite = go.AddComponent<UISprite>();
			chat.sprite.width = 100;
			chat.label = new GameObject("Lbl").AddComponent<UILabel>();
			TweenPosition slide = go.AddComponent<TweenPosition>();
			slide.from = new Vector3(0f, -40f, 0f);
			slide.to = new Vector3(0f, 20f, 0f);
			slide.duration = 0.2f;
			slide.enabled = false;
			chat.Init(Action2D.Mode.Dungeon);

			chat.setText("Hello there", true);
			Assert.True(go.activeSelf);
			Assert.Equal("", chat.label.text);         // the text waits for the window to reach its width
			Assert.True(go.transform.localPosition.y < 0f);
			EngineHost.RunFrames(15);
			Assert.Equal("Hello there", chat.label.text);
			// The sprite must widen from its starting 100 to at least 128, and the slide must stop
			// at a y of 20 and switch itself off.
			Assert.True(chat.sprite.width >= 128);
			Assert.Equal(20f, go.transform.localPosition.y, 3);
			Assert.False(slide.enabled);
			EngineHost.RunFrames(60);                  // 3 s after the message: Invoke("show") hides the bubble
			Assert.True(go.activeSelf);
			// That makes 106 frames in all: the bubble is still up after 75 frames and gone after
			// 106.
			EngineHost.RunFrames(31);
			Assert.False(go.activeSelf);
		}

		[Fact]
		public void ProceduralAlphaFadesToTheTweensEndAndBack()
		{
			GameObject go = new GameObject("Fader");
			UISprite widget = go.AddComponent<UISprite>();
			TweenAlpha ta = go.AddComponent<TweenAlpha>();
			ta.from = 0.2f;
			ta.to = 0.9f;
			ta.enabled = false;
			ProceduralTweenAlpha fade = new ProceduralTweenAlpha(ta);
			// The constructor already sets the widget to the tween's from value of 0.2, before any
			// frame runs.
			Assert.Equal(0.2f, widget.alpha, 3);
			int shown = 0, hidden = 0;
			fade.Activate();
			// Step runs after every frame, yet shown is 1 after 20 frames, so the callback fires
			// once on arrival, not once for each frame at the end.
			for (int i = 0; i < 20; i++) { EngineHost.RunFrame(); fade.Step(() => shown++, () => hidden++); }
			Assert.Equal(0.9f, widget.alpha, 3);
			Assert.Equal(1, shown);
			fade.Deactivate();
			for (int i = 0; i < 20; i++) { EngineHost.RunFrame(); fade.Step(() => shown++, () => hidden++); }
			Assert.Equal(0.2f, widget.alpha, 3);
			Assert.Equal(1, hidden);
			Assert.Equal(1, shown);
		}
	}
}
