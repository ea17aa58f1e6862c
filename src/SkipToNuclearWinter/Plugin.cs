/*
 * A BepInEx plugin that applies every Harmony patch in its assembly when it loads. A prefix on the
 * car's Awake takes over its setup. It fills the private selectable field, sends a press to the
 * car's existing private callback, and sends a hold to the farm final boss. It also starts the
 * hold timer coroutine. A postfix on the town toggler refresh relabels the helicopter's floating
 * text to describe both actions.
 */
using System;
using System.Collections;
using System.Reflection;
using Atomicrops.Game.GameState;
using Atomicrops.Game.Scenes.Farm.Devices;
using Atomicrops.Core.InGameSelectable;
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using UnityEngine;
using UnityEngine.UI;
using Atomicrops;

namespace SkipToNuclearWinter
{
	[BepInPlugin(MyPluginInfo.PLUGIN_GUID, MyPluginInfo.PLUGIN_NAME, MyPluginInfo.PLUGIN_VERSION)]
	public class Plugin : BaseUnityPlugin
	{
		public static ManualLogSource Log;

		/// <summary>
		/// Stores the logger in a static field so the patch classes, which have no plugin instance,
		/// can log errors.
		/// </summary>
		private void Awake()
		{
			Plugin.Log = base.Logger;
			base.Logger.LogInfo("SkipToNuclearWinter 1.0.0 is loaded!");
			Harmony harmony = new Harmony(MyPluginInfo.PLUGIN_GUID);
			harmony.PatchAll();
		}
	}

	[HarmonyPatch(typeof(CarToTown), "Awake")]
	internal class CarToTown_Awake_Patch
	{
		private delegate void OnInteractedCallbackDelegate();

		/// <summary>
		/// Returning false skips the game's own Awake, so this path must do all the wiring itself.
		/// Returning true when a piece is missing lets the original Awake run instead.
		/// </summary>
		private static bool Prefix(CarToTown __instance)
		{
			// The field is private, so it is set by reflection. Passing true also searches
			// inactive children.
			FieldInfo selectableField = typeof(CarToTown).GetField("_selectable", BindingFlags.Instance | BindingFlags.NonPublic);
			InGameSelectable selectable = __instance.GetComponentInChildren<InGameSelectable>(true);
			selectableField.SetValue(__instance, selectable);

			MethodInfo onCallEvent = AccessTools.Method(typeof(CarToTown), "_onInteractedCallback");
			OnInteractedCallbackDelegate onInteractedCallback = (OnInteractedCallbackDelegate)Delegate.CreateDelegate(typeof(OnInteractedCallbackDelegate), __instance, onCallEvent);

			if (selectable == null)
			{
				Plugin.Log.LogError("Selectable is null!");
				return true;
			}
			else if (onInteractedCallback == null)
			{
				Plugin.Log.LogError("OnInteractedCallback is null!");
				return true;
			}
			else
			{
				// Enabling hold is what lets the OnInteractHold handler and the timer coroutine
				// below take effect.
				selectable.HoldFreq = 5f;
				selectable.AllowHold = true;
				selectable.OnInteractPress += onInteractedCallback.Invoke;
				selectable.OnInteractHold += CustomOnInteractHold;

				if (selectable.AllowHold)
				{
					// The timer coroutine is private, so it is fetched by reflection and run on
					// the car's own MonoBehaviour. If the method is not found, no timer starts.
					MethodInfo holdTimerCo = typeof(InGameSelectable).GetMethod("_holdTimerCo", BindingFlags.Instance | BindingFlags.NonPublic);
					if (holdTimerCo != null)
					{
						IEnumerator enumerator = (IEnumerator)holdTimerCo.Invoke(selectable, null);
						__instance.StartCoroutine(enumerator);
					}
				}

				// In the lobby the car is wired up but hidden straight away.
				if (GameStateManager.GetCurrentScene() == GameStateManager.Scenes.LobbyScene)
				{
					__instance.Hide();
				}

				return false;
			}

		}

		private static void CustomOnInteractHold()
		{
			GameStateManager.GoToFarmForFinalBoss(null);
		}
	}

	[HarmonyPatch(typeof(TownManager), "_refreshTownToggler")]
	internal class TownManager_RefreshTownToggler_Patch
	{
		/// <summary>
		/// This runs after every toggler refresh, so the label is rewritten each time. The
		/// hierarchy path must match exactly, or only an error is logged.
		/// </summary>
		private static void Postfix()
		{
			GameObject findResult = GameObject.Find("__MOVE_but_BE_CAREFUL__/__HelicopterTown/Grp/InGameFloatText (1)/GameObject/");
			if (findResult != null)
			{
				// Assuming the Text component is on the same GameObject or one of its children.
				Text textComponent = findResult.GetComponentInChildren<Text>(true);
				if (textComponent != null)
				{
					// Change the text
					Plugin.Log.LogInfo("Text component found and modified.");
					textComponent.text = "Return To Farm\n(Hold For Nuclear Winter)";
					textComponent.lineSpacing = 0.6f;
				}
				else
				{
					Plugin.Log.LogError("Failed to find Text component on the specified GameObject or its children.");
				}
			}
			else
			{
				Plugin.Log.LogError("Failed to find the specified GameObject.");
			}
		}
	}

	/// <summary>
	/// Supplies the plugin attribute values and the Harmony instance id.
	/// </summary>
	public static class MyPluginInfo
	{
		public const string PLUGIN_GUID = "dorvarix.plugin.SkipToNuclearWinter";
		public const string PLUGIN_NAME = "SkipToNuclearWinter";
		public const string PLUGIN_VERSION = "1.0.0";
	}
}
