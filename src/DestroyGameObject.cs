/*
 * After more than 5 seconds of play, a new block has a two in three chance of moving sideways at
 * speed 3. It bounces between x -2.57 and 2.45 and is destroyed about 8 seconds after it first
 * updates, or one second after game over.
 */
using UnityEngine;
using System;

[Serializable]
public class DestroyGameObject : MonoBehaviour {
	public GameObject temp;

	public virtual void Start () {
		int random = UnityEngine.Random.Range(0, 3);
		temp = GameObject.Find("GameManager");
		if(temp.GetComponent<PlayerBehaviour>().Timespan > 5){

		if(random == 0)
			GetComponent<Rigidbody2D>().velocity = new Vector2(-3,0);
		else if(random == 1)
			GetComponent<Rigidbody2D>().velocity = new Vector2(3,0);

		}
	}
	
	// Update is called once per frame
	public virtual void Update () {
		Destroy(gameObject, 8);
		if(transform.position.x < -2.57f)
			GetComponent<Rigidbody2D>().velocity = new Vector2(3,0);
		if(transform.position.x > 2.45f)
			GetComponent<Rigidbody2D>().velocity = new Vector2(-3,0);


		if(temp.GetComponent<PlayerBehaviour>().Gameover == 1)
			Invoke("DestroyObject",1);
	}

	public virtual void DestroyObject(){
		Destroy(gameObject);
	}
}
