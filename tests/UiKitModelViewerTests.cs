using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class UiKitModelViewerTests
	{
		private static GameObject Node(string name, Transform parent = null)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent;
			return go;
		}

		private static OBMEREX_ModelViewer_UIImageToggle Toggle(string name)
		{
			GameObject go = Node(name);
			OBMEREX_ModelViewer_UIImageToggle toggle = go.AddComponent<OBMEREX_ModelViewer_UIImageToggle>();
			Inspector.Set(toggle, "m_sprite", go.AddComponent<UISprite>());
			Inspector.Set(toggle, "m_sprtieNameList", new[] { "off", "on" });
			return toggle;
		}

		[Fact]
		public void ModelViewerListsItsChoicesLoadsTheSelectedModelAndAppliesItsSettings()
		{
			World.Launch();
			GameObject root = Node("ModelViewer");
			OBMEREX_ModelViewer viewer = root.AddComponent<OBMEREX_ModelViewer>();
			OBMEREX_ModelViewer_UIImageToggle modelToggle = Toggle("ModelToggle");
			foreach (string field in new[] { "m_infomationToggle", "m_animationToggle", "m_settingsToggle", "m_sceneToggle" })
				Inspector.Set(viewer, field, Toggle(field));
			Inspector.Set(viewer, "m_modelToggle", modelToggle);
			UILabel modelName = Node("ModelName").AddComponent<UILabel>();
			Inspector.Set(viewer, "m_modelNameLabel", modelName);
			UILabel information = Node("Information").AddComponent<UILabel>();
			Inspector.Set(viewer, "m_infomationLabel", information);
			Inspector.Set(viewer, "m_cameraResetButton", Node("Reset").AddComponent<UIButton>());
			GameObject modelPopup = Node("ModelPopup");
			Inspector.Set(viewer, "m_modelSelectionPopup", modelPopup);
			Inspector.Set(viewer, "m_sceneSelectionPopup", Node("ScenePopup"));
			Inspector.Set(viewer, "m_settingsPopup", Node("SettingsPopup"));
			Inspector.Set(viewer, "m_sceneSelectFrame", Node("SceneFrame"));
			UIGrid modelList = Node("ModelList").AddComponent<UIGrid>();
			UIGrid settingsList = Node("SettingsList").AddComponent<UIGrid>();
			Inspector.Set(viewer, "m_modelSelectionListRoot", modelList);
			Inspector.Set(viewer, "m_sceneSelectionListRoot", Node("SceneList").AddComponent<UIGrid>());
			Inspector.Set(viewer, "m_settingsCheckboxRoot", settingsList);

			GameObject selection = Node("ModelSelection");
			Inspector.Set(selection.AddComponent<OBMEREX_ModelViewer_ModelSelection>(), "m_modelNameLabel", selection.AddComponent<UILabel>());
			Inspector.Set(viewer, "m_modelSelectionPrefab", selection.GetComponent<OBMEREX_ModelViewer_ModelSelection>());
			GameObject checkbox = Node("Checkbox");
			OBMEREX_ModelViewer_SettingsCheckbox settings = checkbox.AddComponent<OBMEREX_ModelViewer_SettingsCheckbox>();
			Inspector.Set(settings, "m_checkbox", checkbox.AddComponent<UIToggle>());
			Inspector.Set(settings, "m_captionLabel", checkbox.AddComponent<UILabel>());
			Inspector.Set(viewer, "m_settingsCheckboxPrefab", settings);
			Inspector.Set(viewer, "m_sceneSelectionPrefab", Node("SceneSelection").AddComponent<OBMEREX_ModelViewer_SceneSelection>());

			Transform modelRoot = Node("ModelRoot").transform;
			Inspector.Set(viewer, "m_modelRoot", modelRoot);
			Transform pivot = Node("Pivot").transform;
			Inspector.Set(viewer, "m_modelCameraPivot", pivot);
			GameObject modelCamera = Node("ModelCamera", pivot);
			Inspector.Set(viewer, "m_modelCamera", modelCamera.AddComponent<Camera>());
			OBMEREX_ModelViewer_Wireframe wireframe = modelCamera.AddComponent<OBMEREX_ModelViewer_Wireframe>();
			Inspector.Set(viewer, "m_uiCamera", Node("UICamera").AddComponent<Camera>());
			Inspector.Set(viewer, "m_eventListenner", Node("Touch").AddComponent<UIEventListener>());
			viewer.m_modelPathList = new List<string> { "ModelViewer/Cube" };

			EngineHost.Step(1f / 30f);
			Assert.Equal(1, modelList.transform.childCount);
			Assert.Equal(4, settingsList.transform.childCount);
			Assert.False(modelPopup.activeSelf);

			UICamera.Notify(modelToggle.gameObject, "OnClick", null);
			Assert.True(modelPopup.activeSelf);
			UICamera.Notify(modelList.transform.GetChild(0).gameObject, "OnClick", null);
			Assert.False(modelPopup.activeSelf);
			Assert.Equal(1, modelRoot.childCount);
			Assert.Equal("Cube", modelName.text);
			Assert.Contains("Verts: 0", information.text);

			OBMEREX_ModelViewer_SettingsCheckbox wireframeCheck = settingsList.transform.GetChild(2).GetComponent<OBMEREX_ModelViewer_SettingsCheckbox>();
			Assert.False(wireframe.enabled);
			UICamera.Notify(wireframeCheck.gameObject, "OnClick", null);
			Assert.True(wireframe.enabled);
		}
	}
}
