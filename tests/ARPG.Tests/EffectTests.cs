/*
 * Checks that TextureScroll's material offset equals Time.time × 0.5 on x and × 0.1 on y after
 * eleven frames. The assembly attribute stops xUnit from running test classes in parallel, since
 * they all reset one static EngineHost.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ARPG.Tests
{
	// J34: the 001_part effects run through the engine stand-in's frame loop.
	public class EffectTests
	{
		public EffectTests() { EngineHost.Reset(); }

		[Fact]
		public void TextureScrollMovesTheOffsetByTimeTimesRate()
		{
			GameObject go = new GameObject("scroll");
			go.AddComponent<MeshRenderer>();
			TextureScroll scroll = go.AddComponent<TextureScroll>();
			scroll.Urefreshtime = 0.5f;
			EngineHost.RunFrames(10);
			float t = Time.time;
			EngineHost.RunFrame();
			Vector2 offset = go.renderer.material.mainTextureOffset;
			Assert.True(t > 0f);
			Assert.Equal(t * 0.5f, offset.x, 4);
			Assert.Equal(t * 0.1f, offset.y, 4);
			Assert.Equal(new Vector2(0.5f, 0.5f), go.renderer.material.mainTextureScale);
		}
	}
}
