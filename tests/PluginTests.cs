/*
 * Runs the program's entry point once in the static constructor with console output captured, then
 * checks that log for the lines each step printed. All facts share that single run and log, and
 * some add their own objects and log lines afterwards. The last fact also clears the scene's root
 * objects before building new ones.
 */
using System;
using System.IO;
using Atomicrops;
using Atomicrops.Game.Scenes.Farm.Devices;
using UnityEngine;
using Xunit;
using static Atomicrops.Game.GameState.GameStateManager;

public class PluginTests
{
	private static readonly StringWriter Output = new StringWriter();
	private static string Log => Output.ToString();

	static PluginTests()
	{
		// The start loads the plugin as the loader does and plays the game's part.
		Console.SetOut(Output);
		// The entry point is the top-level program, invoked with an empty argument array.
		typeof(Host).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
	}

	[Fact]
	public void LoadingLogsTheLoadLine()
	{
		Assert.Contains("SkipToNuclearWinter 1.0.0 is loaded!", Log);
	}

	[Fact]
	public void ShortPressTakesTheTripToTown()
	{
		Assert.Contains("Pressed: TownScene", Log);
	}

	[Fact]
	public void HoldingFiveFramesGoesToTheFinalBoss()
	{
		Assert.Contains("Held 4 frames: TownScene", Log);
		// Still TownScene after four held frames but the final boss farm after five, so the hold
		// fires on exactly the fifth frame.
		Assert.Contains("Held 5 frames: FarmScene, final boss True", Log);
	}

	[Fact]
	public void TownRefreshRelabelsTheToggler()
	{
		// The float is formatted with the current culture, as show's interpolation does, so the
		// expected text matches either way.
		Assert.Contains($"label Return To Farm\n(Hold For Nuclear Winter) ({0.6f})", Log);
	}

	[Fact]
	public void OnlyACarMadeInTheLobbyIsHidden()
	{
		Assert.False(Host.MakeCar(Scenes.LobbyScene).gameObject.activeSelf);
		Assert.True(Host.MakeCar(Scenes.FarmScene).gameObject.activeSelf);
	}

	[Fact]
	public void MissingPartsAreLogged()
	{
		// With no button under the car, CarToTown's Awake finds no selectable and throws, and the
		// error arrives wrapped by reflection's Invoke.
		Assert.ThrowsAny<Exception>(() => new GameObject("car").AddComponent<CarToTown>());
		Assert.Contains("Selectable is null!", Log);
		// With the roots cleared, the toggler path is gone, so this town logs the find failure;
		// MakeToggler then rebuilds the path without a Text.
		GameObject.Scene.children.Clear();
		new GameObject("town").AddComponent<TownManager>();
		Assert.Contains("Failed to find the specified GameObject.", Log);
		Host.MakeToggler();
		new GameObject("town").AddComponent<TownManager>();
		Assert.Contains("Failed to find Text component", Log);
	}
}
