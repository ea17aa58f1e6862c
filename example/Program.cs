// The start: plays the loader's and the game's part on the stand-ins.
using System;
using System.Linq;
using Atomicrops;
using Atomicrops.Core.InGameSelectable;
using Atomicrops.Game.Scenes.Farm.Devices;
using SkipToNuclearWinter;
using UnityEngine;
using UnityEngine.UI;
using static Atomicrops.Game.GameState.GameStateManager;

// Starts null, so every step before the town refresh prints an empty label.
Text label = null;
Action<string> show = step => Console.WriteLine($"{step}: {GetCurrentScene()}, final boss {FinalBoss}, label {label?.text} ({label?.lineSpacing})");
new GameObject("loader").AddComponent<Plugin>();
// MakeCar sets the scene first and puts the button under the car before adding CarToTown, because
// CarToTown's Awake looks up the selectable among the car's children at once.
InGameSelectable button = Host.MakeCar(Scenes.FarmScene);
button.Press();
show("Pressed");
button.Held = true;
// Stops at ten frames, or earlier as soon as FinalBoss turns true.
for (int frame = 1; frame <= 10 && !FinalBoss; frame++)
{
	MonoBehaviour.RunFrame();
	show($"Held {frame} frames");
}
// The toggler path and its Text are built before TownManager is added, since its Awake runs
// _refreshTownToggler immediately.
label = Host.MakeToggler().AddComponent<Text>();
new GameObject("town").AddComponent<TownManager>();
show("Town refreshed");

public static class Host
{
	public static InGameSelectable MakeCar(Scenes scene)
	{
		CurrentScene = scene;
		GameObject car = new GameObject("car");
		InGameSelectable button = new GameObject("button", car).AddComponent<InGameSelectable>();
		car.AddComponent<CarToTown>();
		return button;
	}

	/// <summary>
	/// Each name becomes a child of the previous one, starting under the scene root, and the
	/// deepest object is returned.
	/// </summary>
	public static GameObject MakeToggler() => "__MOVE_but_BE_CAREFUL__/__HelicopterTown/Grp/InGameFloatText (1)/GameObject".Split('/').Aggregate((GameObject)null, (parent, name) => new GameObject(name, parent));
}
