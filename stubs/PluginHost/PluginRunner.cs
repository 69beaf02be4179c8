// Stand-in for the plug-ins' native side (shared by the Play Games, Social, ads stand-ins): the
// SDKs answer on a later frame, so their answers run here from the game loop, on a hidden object
// that lives across scene loads; it also keeps the SDKs' state for this run of the app, so that
// Host.Reset, which destroys the object, starts them afresh as a new app start does.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class PluginRunner : MonoBehaviour {
	static PluginRunner current;
	readonly HashSet<object> pending = new HashSet<object>();
	readonly Dictionary<Type, object> states = new Dictionary<Type, object>();

	static PluginRunner Current {
		get {
			if (current == null) {
				GameObject go = new GameObject("PluginRunner");
				DontDestroyOnLoad(go);
				current = go.AddComponent<PluginRunner>();
			}
			return current;
		}
	}

	public static T State<T>() where T : class, new() {
		object s;
		if (!Current.states.TryGetValue(typeof(T), out s)) Current.states[typeof(T)] = s = new T();
		return (T)s;
	}

	// Runs answer on the next frame; with a key, only if no answer with that key is pending.
	public static void Later(Action answer, object key = null) {
		if (key != null && !Current.pending.Add(key)) return;
		Current.StartCoroutine(Current.Run(answer, key));
	}

	IEnumerator Run(Action answer, object key) {
		yield return null;
		if (key != null) pending.Remove(key);
		answer();
	}
}
