/*
 * Stores arbitrary objects on a GameObject through a UIContext component. There is one unnamed
 * context and an optional dictionary of named values. Attach creates the component when it is
 * missing, Get reads the values back, and Dettach removes the component with everything stored on
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIContext : MonoBehaviour {
	public object context;
	public Dictionary<string, object> pairs;
	
	public static void Attach(GameObject go, object context){
		UIContext uiContext = go.GetComponent<UIContext>();
		if(uiContext == null){
			uiContext = go.AddComponent<UIContext>();
		}
		uiContext.context = context;
	}
	
	public static void Attach(GameObject go,string name, object context){
		UIContext uiContext = go.GetComponent<UIContext>();
		if(uiContext == null){
			uiContext = go.AddComponent<UIContext>();
		}
		
		if(uiContext.pairs == null){
			uiContext.pairs = new Dictionary<string, object>();
		}
		
		// Attaching with an existing name replaces the earlier value.
		uiContext.pairs[name] = context;
	}
	
	public static void Dettach(GameObject go){
		UIContext uiContext = go.GetComponent<UIContext>();
		if(uiContext != null){
			// DestroyImmediate removes the component at once, so a Get right after returns null or
			// default.
			DestroyImmediate(uiContext);
		}
	}
	
	public static object Get(GameObject go){
		UIContext uiContext = go.GetComponent<UIContext>();
		if(uiContext == null)
			return null;
		else
			return uiContext.context;
	}
	
	public static T Get<T>(GameObject go){
		UIContext uiContext = go.GetComponent<UIContext>();
		if(uiContext != null && uiContext.context != null){
			// If the stored context is not a T, the cast throws. A missing component or a null
			// context yields default(T).
			return (T)uiContext.context;
		}
		return default(T);
	}
	
	public static T Get<T>(GameObject go,string name){
		UIContext uiContext = go.GetComponent<UIContext>();
		if(uiContext != null && uiContext.pairs != null){
			object obj = null;
			if(uiContext.pairs.TryGetValue(name,out obj)){
				return (T)obj;
			}
		}
		return default(T);
	}
}
