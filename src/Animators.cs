/*
 * Starts the ad SDK, hides the FadeOut object, shows it after three seconds and loads the main
 * menu one second later. Meanwhile roll spins each frame.
 */
using UnityEngine;
using System;

[Serializable]
public class Animators : MonoBehaviour {
	public Transform roll;
	public float speed = 0;
	public GameObject fadeOut;

	public virtual void Start () {
		HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		fadeOut = GameObject.Find("FadeOut");
		fadeOut.SetActive(false);
		Invoke("FadeOut",3);
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// The turn rate is 80 degrees per second times speed, so the default speed of 0 leaves
		// roll still.
		roll.transform.Rotate(0, 0, 80*Time.deltaTime*speed );
	}

	public virtual void FadeOut(){
		fadeOut.SetActive(true);
		Invoke("LoadLevel",1);
	}

	public virtual void LoadLevel(){
		Application.LoadLevel("MainMenu");
	}
}
