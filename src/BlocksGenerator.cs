/*
 * Once the player's GameStart flag is set, this object climbs at 5 units per second. Every half
 * second it drops one of seven block prefabs at its own height and at a random x taken from the
 * screen width. Spawning is cancelled when the player's Gameover value is 1.
 */
using UnityEngine;
using System;

[Serializable]
public class BlocksGenerator : MonoBehaviour {
	public GameObject G_Blue;
	public GameObject G_Cyan;
	public GameObject G_Green;
	public GameObject G_Indigo;
	public GameObject G_Orange;
	public GameObject G_Purple;
	public GameObject G_Red;
	public GameObject temp;
	public int flag;

	public virtual void Start () {
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(temp.GetComponent<PlayerBehaviour>().GameStart){
			transform.Translate(Vector2.up*Time.deltaTime*5);
			// flag makes InvokeRepeating start only once, because calling it every frame would
			// stack extra spawn schedules.
			if(flag == 0){
				InvokeRepeating("SpawnBlocks",.5f,.5f);
				flag = 1;
			}
		}
		if(temp.GetComponent<PlayerBehaviour>().Gameover == 1)
			CancelInvoke("SpawnBlocks");
	}
	public virtual void SpawnBlocks(){
		float RandPosScreen = UnityEngine.Random.Range(0.2f , 0.8f);
		// The x range is w*r to w - w*r. For example, width 1000 and r 0.2 gives 200 to 800.
		float xScreen = UnityEngine.Random.Range(Screen.width * RandPosScreen, Screen.width - Screen.width*RandPosScreen);
		Vector2 Pos =  Camera.main.ScreenToWorldPoint(new Vector2(xScreen,0));
		// The integer Range excludes its max, so random runs from 0 to 6, one value per prefab
		// below.
		int random = UnityEngine.Random.Range(0,7);

		if(random == 0 )
			Instantiate(G_Blue,new Vector2(Pos.x,transform.position.y),Quaternion.identity);
		else if(random == 1)
			Instantiate(G_Cyan,new Vector2(Pos.x,transform.position.y),Quaternion.identity);
		else if(random == 2)
			Instantiate(G_Green,new Vector2(Pos.x,transform.position.y),Quaternion.identity);
		else if(random == 3)
			Instantiate(G_Indigo,new Vector2(Pos.x,transform.position.y),Quaternion.identity);
		else if(random == 4)
			Instantiate(G_Orange,new Vector2(Pos.x,transform.position.y),Quaternion.identity);
		else if(random == 5)
			Instantiate(G_Purple,new Vector2(Pos.x,transform.position.y),Quaternion.identity);
		else if(random == 6)
			Instantiate(G_Red,new Vector2(Pos.x,transform.position.y),Quaternion.identity);

	}

}
