// Plays Unity's part for the game: opens the first scene, runs the player loop and gives the player's steps, then prints what is shown.
//   Host [<first scene> [<step>...]]   first scene: "Boot" (default) or "InitialScene" (the portal program); steps, in order:
//     tap                      a tap on the middle of the screen (a touch of one finger, down then up)
//     wait <seconds>           the player loop runs on for that long
//     click <object>           a touch on the object (by name or path): NGUI's OnClick through UICamera on an object that takes it,
//                              else a tap on the object's screen point where a camera of the 3D world shows it
//     send <object> <method> [<text>]   what a scene's button (or the native side) sends to its target: its message, with the text if the
//                              word after the method is not a step
//     type <object> <text>     the player types the text into the input field (an NGUI UIInput) on the object
//     drag <object> <dx> <dy>  a finger pressed on the object moves by (dx, dy) pixels and lifts: NGUI's press, drag and release
//     gui <text>               a press of the immediate-mode GUI button (GUILayout.Button) drawn with that text
// With no arguments: Boot, a tap, and the title's login through the virtual server.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length == 0) return Login();
			Scenes.Launch(args[0]);
			return Steps(args.Skip(1).ToArray());
		}

		/// <summary>The player's steps on the game as it is now, then what is shown; 0, or 1 if a step found no object or a script threw.</summary>
		public static int Steps(params string[] args)
		{
			for (int i = 0; i < args.Length; i++)
			{
				bool onObject = args[i] == "click" || args[i] == "send" || args[i] == "type" || args[i] == "drag";
				GameObject target = onObject ? GameObject.Find(args[i + 1]) : null;
				if (target == null && onObject)
				{
					Console.Error.WriteLine("[Host] no active object '" + args[i + 1] + "' in scene " + Application.loadedLevelName);
					return 1;
				}
				switch (args[i])
				{
					case "tap":
						UnityEngine.Debug.Log("[Host] tap");
						Input.Tap(new Vector2(Screen.width / 2, Screen.height / 2));
						Frames(2);
						break;
					case "wait":
						Wait(float.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture));
						break;
					case "click":
						UnityEngine.Debug.Log("[Host] click " + args[i + 1]);
						i++;
						Vector3? point = WorldPoint(target);
						if (point == null)
						{
							UICamera.Notify(target, "OnClick", null);
							Frames(1);
							break;
						}
						Input.Tap(point.Value);
						Frames(2);
						break;
					case "send":
						bool withText = i + 3 < args.Length && Array.IndexOf(new[] { "tap", "wait", "click", "send", "type", "drag", "gui" }, args[i + 3]) < 0;
						UnityEngine.Debug.Log("[Host] send " + args[i + 1] + " " + args[i + 2] + (withText ? " " + args[i + 3] : string.Empty));
						if (withText) target.SendMessage(args[i + 2], args[i + 3]);
						else target.SendMessage(args[i + 2]);
						i += withText ? 3 : 2;
						Frames(1);
						break;
					case "type":
						UnityEngine.Debug.Log("[Host] type " + args[i + 1] + " " + args[i + 2]);
						target.GetComponent<UIInput>().value = args[i + 2];
						i += 2;
						Frames(1);
						break;
					case "drag":
						UnityEngine.Debug.Log("[Host] drag " + args[i + 1] + " " + args[i + 2] + " " + args[i + 3]);
						Drag(target, new Vector2(float.Parse(args[i + 2], System.Globalization.CultureInfo.InvariantCulture),
							float.Parse(args[i + 3], System.Globalization.CultureInfo.InvariantCulture)));
						i += 3;
						break;
					case "gui":
						UnityEngine.Debug.Log("[Host] gui " + args[i + 1]);
						GUI.Press(args[++i]);
						Frames(1);
						if (GUI.pressPending)
						{
							Console.Error.WriteLine("[Host] no GUI button '" + args[i] + "' in scene " + Application.loadedLevelName + "; buttons drawn: '"
								+ string.Join("', '", GUI.drawnButtons) + "'");
							GUI.Press(null);
							return 1;
						}
						break;
					default:
						Console.Error.WriteLine("Unknown step '" + args[i] + "' (tap, wait <s>, click <object>, send <object> <method> [<text>], type <object> <text>, drag <object> <dx> <dy>, gui <text>)");
						return 2;
				}
			}
			Console.WriteLine("[Host] scene " + Application.loadedLevelName);
			foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
				if (!string.IsNullOrEmpty(label.text)) Console.WriteLine("  " + Path(label.transform) + ": " + label.text.Replace("\n", "\\n"));
			foreach (Exception e in EngineHost.Exceptions) Console.Error.WriteLine("[Host] a script threw: " + e);
			return EngineHost.Exceptions.Count == 0 ? 0 : 1;
		}

		/// <summary>A finger on the object, as NGUI gives it: the press, then the drag by that many pixels in one move, then the release.</summary>
		private static void Drag(GameObject target, Vector2 delta)
		{
			UICamera.Notify(target, "OnPress", true);
			Frames(1);
			UICamera.Notify(target, "OnDragStart", null);
			UICamera.Notify(target, "OnDrag", delta);
			Frames(1);
			UICamera.Notify(target, "OnDragEnd", null);
			UICamera.Notify(target, "OnPress", false);
			Frames(1);
		}

		/// <summary>Boot, a tap on the screen, then the title's login through the virtual server.</summary>
		private static int Login()
		{
			Scenes.Launch();
			EngineHost.Run(0.5f);

			UnityEngine.Debug.Log("[Host] tap");
			Input.Tap(new Vector2(Screen.width / 2, Screen.height / 2));

			bool loggedIn = EngineHost.RunUntil(() => Application.loadedLevelName == "Title"
				&& OBMEREX_SingletonMonoBehaviour<BCR_LoginManager>.Instance.IsLoggedIn(), 30f);

			UnityEngine.Debug.Log("[Host] scene " + Application.loadedLevelName + ", logged in: " + loggedIn
				+ ", user id " + OBMEREX_SingletonMonoBehaviour<BCR_LoginManager>.Instance.GetUserId());
			return loggedIn && EngineHost.Exceptions.Count == 0 ? 0 : 1;
		}

		/// <summary>Runs the player loop for that much game time, a frame at a time, at four times the real speed (the game parses the servers'
		/// answers on a thread of its own, in real time); the answers on their way come in between two frames.</summary>
		public static void Wait(float seconds)
		{
			float end = Time.unscaledTime + seconds;
			while (Time.unscaledTime < end - 1e-4f) Frames(1);
		}

		private static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				EngineHost.AwaitDownloads(5f);
				EngineHost.Step(1f / 30f);
				System.Threading.Thread.Sleep(8);
			}
		}

		/// <summary>The screen point of an object of the 3D world (one that takes no NGUI click): where a camera of the world (not NGUI's event
		/// camera) shows the middle of its collider, or its position; null for an object of the UI or one that no such camera shows.</summary>
		private static Vector3? WorldPoint(GameObject target)
		{
			foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>())
				for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					if (t.GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null) return null;
			Collider collider = target.GetComponent<Collider>();
			Vector3 point = collider != null ? collider.bounds.center : target.transform.position;
			foreach (Camera camera in UnityEngine.Object.FindObjectsOfType<Camera>())
			{
				if (camera.GetComponent<UICamera>() != null || (camera.cullingMask & (1 << target.layer)) == 0) continue;
				Vector3 viewport = camera.WorldToViewportPoint(point);
				if (viewport.z > 0f && camera.rect.Contains(viewport)) return camera.ViewportToScreenPoint(viewport);
			}
			return null;
		}

		private static string Path(Transform t)
		{
			return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
		}
	}
}
