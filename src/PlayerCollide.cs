/*
 * A collision with an object tagged blocks ends the game through the PlayerBehaviour on temp.
 * soundcontrol is only ever set to true here, so the crash sound plays on the first hit only.
 * CollideSoundPlay plays the sound without that check.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerCollide : MonoBehaviour {
	public GameObject Deadeffects;
	public GameObject temp;
	public AudioSource CollideSound;
	public bool soundcontrol;


	public virtual void Start () {
	}
	
	public virtual void OnCollisionEnter2D (Collision2D collision) {
		if(collision.gameObject.tag == "blocks")
		{
			if(!soundcontrol){
				CollideSound.Play();
				soundcontrol = true;
			}
			temp.GetComponent<PlayerBehaviour>().GameOver();
			
		}
		
	}
	public virtual void OnCollisionExit2D (Collision2D collision) {
		if(collision.gameObject.tag == "blocks")
		soundcontrol = true;
		
	}

	public virtual void CollideSoundPlay(){
		CollideSound.Play();
	}
}
