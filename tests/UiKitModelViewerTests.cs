/*
 * Runs the model viewer through the host's command-line step script and checks what it loaded and
 * where it turned. The script opens each selection list, picks its first cloned entry and enables
 * the settings checkbox. A drag then rotates the view; the same session continues with
 * Host.Program.Steps to reset the camera.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class UiKitModelViewerTests
	{
		[Fact]
		public void ModelViewerLoadsTheChosenModelAndSceneRotatesTheSceneByItsSettingAndResetsTheCamera()
		{
			World.Fresh(false);
			// Each command word is followed by its arguments: wait takes seconds, click takes a
			// scene path, and drag takes a target with x and y offsets. The "(Clone)" paths are
			// list entries instantiated at run time.
			int exit = Host.Program.Main(new[] { "ModelViewer", "wait", "0.5", "click", "ModelToggle", "click", "List/ModelSelection(Clone)",
				"click", "SceneToggle", "click", "List/SceneSelection(Clone)", "wait", "0.5", "click", "SettingsToggle", "click", "List/SettingsCheckbox(Clone)",
				"wait", "0.5", "drag", "Touch", "100", "0" });
			Assert.True(exit == 0, string.Join("\n", EngineHost.Exceptions));
			Transform viewer = GameObject.Find("ModelViewer").transform;
			Assert.Equal("Cube", viewer.Find("ModelName").GetComponent<UILabel>().text);
			Assert.Equal("Cube(Clone)", viewer.Find("ModelRoot").GetChild(0).name);
			Assert.Equal("ModelViewerScene", Application.loadedLevelName);
			// A non-identity rotation on the loaded scene shows the enabled setting made the drag
			// turn the scene as well as the pivot.
			Assert.NotEqual(Quaternion.identity, OBMEREX_ModelViewer_Scene.GetLastLoadedScene().transform.localRotation);
			Transform pivot = viewer.Find("Pivot");
			Assert.NotEqual(Quaternion.identity, pivot.localRotation);

			// Steps runs further commands in the already running session and returns 0 on success,
			// like Main.
			Assert.Equal(0, Host.Program.Steps("click", "CameraReset"));
			Assert.Equal(Quaternion.identity, pivot.localRotation);
		}
	}
}
