/*
 * Checks scene loading. A singleton keeps its instance across Application.LoadLevel while a plain
 * object is destroyed, and a second copy added later is gone after one frame. An object with
 * DontDestroyOnLoadObject keeps its child, which can be found by path right after the load, with
 * no frame run.
 */
using UnityEngine;
using Xunit;

namespace ARPG.Tests
{
	/// <summary>
	/// An empty subclass that gives MonoBehaviourSingleton a concrete type to test.
	/// </summary>
	public class TestSingleton : MonoBehaviourSingleton<TestSingleton> { }

	// The engine rules the game's own base classes rest on, run through them.
	public class EngineTests
	{
		public EngineTests() { EngineHost.Reset(); }

		[Fact]
		public void SingletonSurvivesASceneLoadAndASecondCopyDestroysItself()
		{
			EngineHost.RegisterScene("EngineTestScene", "SceneRoot");
			TestSingleton first = TestSingleton.GetInstance();
			GameObject plain = new GameObject("plain");
			Application.LoadLevel("EngineTestScene");
			EngineHost.RunFrame();
			Assert.True(plain == null);
			Assert.Same(first, TestSingleton.GetInstance());
			Assert.NotNull(GameObject.Find("SceneRoot"));

			GameObject second = new GameObject("second");
			second.AddComponent<TestSingleton>();
			EngineHost.RunFrame();
			Assert.True(second == null);
			Assert.Same(first, TestSingleton.GetInstance());
		}

		[Fact]
		public void DontDestroyOnLoadObjectKeepsItsHierarchyAcrossLoads()
		{
			EngineHost.RegisterScene("EngineTestScene", "SceneRoot");
			GameObject keep = new GameObject("Keep");
			GameObject child = new GameObject("Child");
			child.transform.parent = keep.transform;
			keep.AddComponent<DontDestroyOnLoadObject>();
			Application.LoadLevel("EngineTestScene");
			Assert.Same(child, GameObject.Find("Keep/Child"));
			Assert.Same(child.transform, keep.transform.Find("Child"));
		}
	}
}
