using UnityEngine;
using System;

[Serializable]
public class BackButton : MonoBehaviour {

	// Update is called once per frame
	public virtual void Update () {
		// Escape is the Android back key, so back quits the app from any scene that holds this.
		if(Input.GetKeyDown (KeyCode.Escape))
			Application.Quit();
	}
}
