/*
 * Keeps one music object alive across scene loads. Later copies destroy themselves, and
 * GetInstance returns the survivor.
 */
using UnityEngine;
using System;

[Serializable]
public class MusicMange : MonoBehaviour {
	[NonSerialized]
	public static MusicMange instance;
	
	public static MusicMange GetInstance(){
		return instance;
	}
	
	public virtual void Awake(){
		if (instance != null && instance != this) {
			Destroy(this.gameObject);
		}
		else {
			instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
	}
}
