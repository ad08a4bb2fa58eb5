/*
 * Shared base for the game's xUnit tests: helpers count interstitials shown, find objects, click
 * buttons by id, set private static fields and load levels. Tests run one at a time because the
 * engine, stubs and game keep static state.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a new engine: no objects, empty PlayerPrefs, time 0, the game's scenes registered.
public abstract class GameTest {
	protected GameTest() {
		Host.Reset();
		Scenes.Register();
	}

	protected static int Ads => ChartBoostAndroid.calls.Count(c => c == "showInterstitial");

	protected static T Find<T>() where T : Object => (T)Object.FindObjectsOfType(typeof(T)).FirstOrDefault();

	protected static void Click(string id) =>
		Host.Click(Object.FindObjectsOfType(typeof(OnMouseEvents)).Cast<OnMouseEvents>().First(b => b.id == id).gameObject);

	protected static void SetStatic(System.Type type, string field, object value) =>
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);

	/// <summary>
	/// Levels load at the end of a frame, so the single step is what completes this load.
	/// </summary>
	protected static void Load(string level) {
		Application.LoadLevel(level);
		Host.Step(0.1f);
	}
}
