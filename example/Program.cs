// The start: plays the engine's part for the game. It opens at the splash, which loads the menu, then clicks in
// order the buttons whose ids are given as arguments (for example: play 1), letting the game run ten seconds after
// each; a level started is played to its end, until the game is back at the level select (a minute at most). It
// prints the game's log, the gold, each level loaded and the result screen's title. PlayerPrefs are kept in
// playerprefs.txt in the working folder, so a run goes on from the last one.
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

Host.Reset("playerprefs.txt");
Scenes.Register();
Application.LoadLevel("splash");
string level = "", gold = "", title = "";
Play(5);
foreach (string id in args) {
	OnMouseEvents button = Object.FindObjectsOfType(typeof(OnMouseEvents)).Cast<OnMouseEvents>().FirstOrDefault(b => b.id == id);
	Console.WriteLine(button == null ? "(no button \"" + id + "\" here)" : "(click \"" + id + "\")");
	if (button != null) Host.Click(button.gameObject);
	Play(10);
}
for (int wait = 0; wait < 60 && Application.loadedLevelName.StartsWith("mundo"); wait++) Play(1);
Console.WriteLine("Gold: " + Collector.Get() + ", level: " + Application.loadedLevelName);

void Play(float seconds) {
	for (int frame = 0; frame < seconds * 10; frame++) {
		Host.Step(0.1f);
		if (Application.loadedLevelName != level) Console.WriteLine("Level loaded: " + (level = Application.loadedLevelName));
		if (resultado.isVisible() && resultado.instance.titutoloText != title) Console.WriteLine("Result: " + (title = resultado.instance.titutoloText));
		if (Collector.Get() + "" != gold && Object.FindObjectsOfType(typeof(Collector)).Length > 0) Console.WriteLine("Gold: " + (gold = Collector.Get() + ""));
	}
}
