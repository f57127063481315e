/*
 * Launches the object upward from the bottom middle of the screen on a random diagonal, then flips
 * its horizontal direction every 0.2 seconds after a 0.6-second delay so it zigzags, and destroys
 * it five seconds after its first frame.
 */
using UnityEngine;

[System.Serializable]
public class StyleAnimation : MonoBehaviour
{
    public int random;
				
	// Use this for initialization
	public void Start ()
	{
		this.GetComponent<Rigidbody2D>().transform.position = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width/2, Screen.height/10));
		
		var position = this.GetComponent<Rigidbody2D>().transform.position;
		// Zeroing z keeps the object on the 2D plane rather than at the camera's depth.
		position.z = 0;
		this.GetComponent<Rigidbody2D>().transform.position = position;
		// Integer Range excludes the maximum, so this yields only 0 or 1.
		random = Random.Range(0, 2);
		if (this.random == 0) {
			this.GetComponent<Rigidbody2D>().velocity = new Vector2(-4, 3);
		} else {
			this.GetComponent<Rigidbody2D>().velocity = new Vector2(4, 3);
		}
		InvokeRepeating("InitialZigZag", 0.6f, 0.2f);
	}


	// Update is called once per frame
	public void Update ()
	{
		Destroy(this.gameObject, 5);
	}


	// calling the zigzag script
	public void InitialZigZag ()
	{
		if (this.GetComponent<Rigidbody2D>().velocity.x > 0) {
			this.GetComponent<Rigidbody2D>().velocity = new Vector2(-4, 3);
		} else {
			// A zero horizontal velocity is left unchanged.
			if (this.GetComponent<Rigidbody2D>().velocity.x < 0) {
				this.GetComponent<Rigidbody2D>().velocity = new Vector2(4, 3);
			}
		}
	}
}
