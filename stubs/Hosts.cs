// Plain stand-ins for the plugin's hosts: the loader, the engine and the game.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Atomicrops.Core.InGameSelectable;
using Atomicrops.Game.GameState;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
	public class BepInPlugin : Attribute
	{
		/// <summary>
		/// The arguments are dropped here, unlike BepInEx, which keeps them as the plugin's GUID,
		/// name and version.
		/// </summary>
		public BepInPlugin(string guid, string name, string version)
		{
		}
	}

	public class BaseUnityPlugin : MonoBehaviour
	{
		protected ManualLogSource Logger => new ManualLogSource(GetType().Name);
	}
}

namespace BepInEx.Logging
{
	public class ManualLogSource
	{
		private readonly string _name;

		public ManualLogSource(string name) => _name = name;

		public void LogInfo(object message) => Console.WriteLine($"{_name}: {message}");

		public void LogError(object message) => Console.WriteLine($"{_name} error: {message}");
	}
}

namespace UnityEngine
{
	public class MonoBehaviour
	{
		public GameObject gameObject;
		private static readonly List<IEnumerator> Running = new List<IEnumerator>();

		/// <summary>
		/// Only queues the routine, so its first step waits for RunFrame; Unity runs it at once up
		/// to its first yield.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) => Running.Add(routine);

		// The host's frame: steps every started coroutine once.
		public static void RunFrame() => Running.RemoveAll(routine => !routine.MoveNext());

		public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
	}

	public class GameObject
	{
		// Its children are the scene's root objects.
		public static readonly GameObject Scene = new GameObject("");
		public readonly string name;
		public bool activeSelf = true;
		public readonly List<GameObject> children = new List<GameObject>();
		private readonly List<MonoBehaviour> _components = new List<MonoBehaviour>();

		public GameObject(string name, GameObject parent = null)
		{
			this.name = name;
			(parent ?? Scene)?.children.Add(this);
		}

		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : MonoBehaviour, new()
		{
			T component = new T { gameObject = this };
			_components.Add(component);
			typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(component, null);
			return component;
		}

		/// <summary>
		/// includeInactive is ignored and inactive children are searched anyway, unlike Unity,
		/// which skips them when it is false.
		/// </summary>
		public T GetComponentInChildren<T>(bool includeInactive) => _components.OfType<T>().Concat(children.Select(child => child.GetComponentInChildren<T>(includeInactive))).FirstOrDefault(found => found != null);

		public static GameObject Find(string path) => path.Split('/').Where(part => part != "").Aggregate(Scene, (found, part) => found?.children.FirstOrDefault(child => child.name == part));
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
		public float lineSpacing;
	}
}

namespace Atomicrops.Game.GameState
{
	public static class GameStateManager
	{
		public enum Scenes { LobbyScene, FarmScene, TownScene }

		public static Scenes CurrentScene;
		public static bool FinalBoss;

		public static Scenes GetCurrentScene() => CurrentScene;

		public static void GoToFarmForFinalBoss(Action onArrived)
		{
			CurrentScene = Scenes.FarmScene;
			FinalBoss = true;
		}
	}
}

namespace Atomicrops.Core.InGameSelectable
{
	public class InGameSelectable : MonoBehaviour
	{
		public float HoldFreq;
		public bool AllowHold;
		public bool Held; // by the host
		public event Action OnInteractPress;
		public event Action OnInteractHold;

		public void Press() => OnInteractPress?.Invoke();

		private IEnumerator _holdTimerCo()
		{
			for (int frames = 0; ; )
			{
				frames = Held ? frames + 1 : 0;
				if (frames == HoldFreq)
				{
					OnInteractHold?.Invoke();
				}
				yield return null;
			}
		}
	}
}

namespace Atomicrops.Game.Scenes.Farm.Devices
{
	public class CarToTown : MonoBehaviour
	{
		private InGameSelectable _selectable;

		private void Awake()
		{
			_selectable = GetComponentInChildren<InGameSelectable>(true);
			_selectable.OnInteractPress += _onInteractedCallback;
		}

		private void _onInteractedCallback() => GameStateManager.CurrentScene = GameStateManager.Scenes.TownScene;

		public void Hide() => _selectable.gameObject.SetActive(false);
	}
}

namespace Atomicrops
{
	public class TownManager : MonoBehaviour
	{
		private void Awake() => _refreshTownToggler();

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void _refreshTownToggler()
		{
		}
	}
}
