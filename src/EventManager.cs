/*
 * Provides an in-scene publish/subscribe hub keyed by int event numbers. The instance property
 * finds the scene's EventManager on first use and creates its dictionary. StartListening adds a
 * listener, creating the UnityEvent for a number seen for the first time. TriggerEvent invokes
 * every listener registered for a number and does nothing for an unknown one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EventManager : MonoBehaviour
{
	private Dictionary <int, UnityEvent> eventDictionary;
	
	private static EventManager eventManager;
	
	public static EventManager instance
	{
		get
		{
			if (!eventManager)
			{
				eventManager = FindObjectOfType (typeof (EventManager)) as EventManager;
				
				if (!eventManager)
				{
					Debug.LogError ("No active EventManager object!"); //Issue reason: Forgot to place object into the scene, or Start() hasn't triggered the instance initiation
				}
				else
				{
					eventManager.Init (); 
				}
			}
			
			return eventManager;
		}
	}
	
	void Init ()
	{
		if (eventDictionary == null)
		{
			eventDictionary = new Dictionary<int, UnityEvent>();
		}
	}

	public static void StartListening (int eventNumber, UnityAction listener)
	{
		UnityEvent thisEvent = null;
		if (instance.eventDictionary.TryGetValue (eventNumber, out thisEvent))
		{
			thisEvent.AddListener (listener);
		} 
		else
		{
			thisEvent = new UnityEvent ();
			thisEvent.AddListener (listener);
			instance.eventDictionary.Add (eventNumber, thisEvent);
		}
	}
	
	public static void StopListening (int eventNumber, UnityAction listener)
	{
		// Uses Unity's null test, which also treats a destroyed manager as null. Removing a
		// listener during teardown then returns early instead of searching the scene or logging an
		// error.
		if (eventManager == null) return;
		UnityEvent thisEvent = null;
		if (instance.eventDictionary.TryGetValue (eventNumber, out thisEvent))
		{
			thisEvent.RemoveListener (listener);
		}
	}
	
	public static void TriggerEvent (int eventNumber)
	{
		UnityEvent thisEvent = null;
		if (instance.eventDictionary.TryGetValue (eventNumber, out thisEvent))
		{
			thisEvent.Invoke ();
		}
	}
}
