/*
 * Drives the stack_scene_test scenes, where key presses stack child scenes with arguments and exit
 * them with results. The Stack script loads the main scene, a system scene, two chained scenes and
 * a sub chain of three. Keys A and B stack and exit the main chain, C and D the sub chain, and E
 * logs the current stack as a tree.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SceneStackTests
{
	const string Stack = @"
scene stack_scene_test1
scene stack_scene_test_sys
scene stack_scene_test2
scene stack_scene_test3
scene stack_scene_test_sub1
scene stack_scene_test_sub2
scene stack_scene_test_sub3
frames 2
";

	static string Text(Host host, string path) => host.Get<Text>(path).text;

	[Fact]
	public void StackedScenesPassTheirArgumentsAndReturnTheirResultsInExitOrder()
	{
		var host = new Host(Stack + "key A\nframes 2\nkey A\nframes 2\nkey E\nframes 1");
		Assert.Equal("arg from scene1 to scene2", Text(host, "stack_scene_test2/m_TextArg"));
		Assert.Equal("arg from scene2 to scene3", Text(host, "stack_scene_test3/m_TextArg"));
		var id = ((SceneStackBase)host.script.main).stackIncId;
		// Each scene is indented one space per level and numbered from stackIncId upward. The sys
		// scene and scene2 are siblings under scene1, and scene3 sits under scene2. Carriage
		// returns are removed so the check holds with either line ending.
		Assert.Equal($"stack_scene_test1 {id}\n stack_scene_test_sys {id + 1}\n stack_scene_test2 {id + 2}\n  stack_scene_test3 {id + 3}\n", host.log[^1].Replace("\r", ""));

		host.log.Clear();
		host.Run("call stack_scene_test2 SceneExit\nframes 2");
		Assert.Empty(host.log);
		// SceneExit on scene2 while scene3 is stacked above it logs nothing and leaves scene3
		// loaded.
		Assert.NotNull(GameObject.Find("stack_scene_test3"));

		host.Run("key B\nframes 3");
		Assert.Equal("res:scene result from scene3", Text(host, "stack_scene_test2/m_TextRes"));
		Assert.Null(GameObject.Find("stack_scene_test3"));
		host.Run("key B\nframes 3");
		Assert.Equal("res:scene result from scene2", Text(host, "m_TextRes"));
		// Exits run from the top down. Each B press ends the top scene, hands its result to the
		// scene below, and logs exit, end and unloaded in that order.
		Assert.Equal(new[] { "scene exit", "scene end", "scene unloaded", "scene exit", "scene end", "scene unloaded" }, host.log);
	}

	[Fact]
	public void ASecondStackWhileOneIsOpenDoesNothing()
	{
		var host = new Host(Stack + "key A\nframes 2\ncall stack_scene_test1 StackScene\nframes 2");
		Assert.Single(host.log, "load scene start");
		// Only one load line appears, and the two children are the sys scene and scene2.
		Assert.Equal(2, ((SceneStackBase)host.script.main).childSceneCount);
	}

	[Fact]
	public void TheSubChainStacksAndExitsThroughItsOwnScenes()
	{
		var host = new Host(Stack + "key C\nframes 2\nkey C\nframes 2\nkey C\nframes 2");
		Assert.Equal("arg from sub scene2 to sub scene3", Text(host, "stack_scene_test_sub3/m_TextArg"));
		host.Run("key D\nframes 3");
		Assert.Equal("res:sub scene result from scene3", Text(host, "stack_scene_test_sub2/m_TextRes"));
		host.Run("key D\nframes 3\nkey D\nframes 3");
		Assert.Equal("res:scene result from sub scene1", Text(host, "m_TextRes"));
		// Three D presses unwind the sub chain, unloading each sub scene once, and the result of
		// sub scene1 reaches the main scene.
		Assert.Equal(3, host.log.FindAll(l => l == "scene unloaded").Count);
	}

	[Fact]
	public void ASceneStartedOnItsOwnHasNoArgument()
	{
		var host = new Host("scene stack_scene_test2\nframes 1");
		Assert.Equal(new[] { "sceneArg is null" }, host.log);
		// A scene loaded directly, not stacked, gets a null argument and logs that it is null.
		Assert.Null(((SceneStackBase)host.script.main).userData.sceneArg);
	}

	[Fact]
	public void TheTutorialWipesInThenStacksTheTutorialUntilItExits()
	{
		var host = new Host("scene testTutorial\nscene TutorialRoot SceneStackBase\nframes 20");
		Assert.NotNull(GameObject.Find("common(Clone)"));
		Assert.Equal("AudioListener", GameObject.Find("AudioListener").scene.name);
		Assert.Null(GameObject.Find("TutorialRoot"));
		host.Run("frames 16");
		// After 20 frames the shared common copy exists but TutorialRoot does not. It is stacked
		// only once the FADE image is fully opaque, and Exit unloads it.
		Assert.Equal(1f, host.Get<Image>("WipeManager/FADE").color.a);
		Assert.NotNull(GameObject.Find("TutorialRoot"));
		host.Run("call TutorialRoot Exit\nframes 3");
		Assert.Null(GameObject.Find("TutorialRoot"));
		Assert.False(SceneManager.GetSceneByName("TutorialRoot").isLoaded);
	}

	[Fact]
	public void EachKeypadEnterAlternatesAWipeInAndOut()
	{
		var host = new Host("scene ui_test_tips_wipe\nkey KeypadEnter\nframes 1");
		Assert.Equal(1f, host.Get<Image>("WipeManager/Main").color.a);
		host.Run("key KeypadEnter\nframes 40\nkey KeypadEnter\nframes 1");
		// Presses alternate between wipe in and wipe out, starting with wipe in, which makes the
		// Main image fully opaque within a frame.
		Assert.Equal(new[] { "wipe in", "wipe out", "wipe in" }, host.log);
		Assert.Equal(0f, host.Get<Image>("WipeManager/UI").color.a);
	}
}
