// Stand-in for Prime31's AbstractManager: the object through which a native plug-in's answers reach the game.
// Here the stand-in plug-ins hand it their answers, and it delivers them on a later frame, as the native side does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31 {
	public class AbstractManager : MonoBehaviour {
		static readonly List<KeyValuePair<int, Action>> answers = new List<KeyValuePair<int, Action>>();
		static AbstractManager manager;

		internal static void Answer(Action answer) {
			if (!manager) {
				GameObject go = new GameObject("Prime31");
				DontDestroyOnLoad(go);
				manager = go.AddComponent<AbstractManager>();
			}
			answers.Add(new KeyValuePair<int, Action>(Host.frame, answer));
		}

		internal static void Reset() => answers.Clear();

		void Update() {
			foreach (KeyValuePair<int, Action> a in answers.Where(a => a.Key < Host.frame).ToArray()) {
				answers.Remove(a);
				a.Value();
			}
		}
	}
}
