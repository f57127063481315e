/*
 * Runs the player and the state of each round. The first tap or Space press starts the clock and
 * pushes the body up and to the left. After that, FixedUpdate flips the horizontal velocity to 6
 * or -6 on each tap. Leaving the screen sideways, or a call to GameOver, ends the round, and 1.5 s
 * later FadeInUI shows the scoreboard and saves the best time. Other scripts read GameStart,
 * Gameover and Timespan.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class PlayerBehaviour : MonoBehaviour {
	public Rigidbody2D player;
	public bool Delayflag;
	public bool flag;
	public float speed;
	public GameObject Deadeffects;
	public Vector2 SpawnPos;
	public Vector2 PlayerPos;
	public int flag1;
	public int Gameover;
	public float Timespan;
	public Text ScoreText;
	public Text ScoreBoardText;
	public Text BestScoreText;
	public bool GameStart;
	public bool initialboost;
	public GameObject ObjectHolderUI;
	public GameObject ObjectHolderTutorial;
	public GameObject RewardSuccessDialog;
	public Vector2 Vectorinitial;
	public int Testcount;
	public AudioSource PlayerMoveSound;
	public GameObject temp;

	public virtual void Start () {
		Testcount = 0;

		// Puts the player at the centre of the screen, one fifth of the way up. ScreenToWorldPoint
		// keeps the camera's depth, so z is reset to 0 below.
		player.transform.position = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width/2, Screen.height/5));
		SpawnPos = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width/2, Screen.height/2));

		Vector3 startPos = player.transform.position;
		startPos.z = 0;
		player.transform.position = startPos;

		speed = 5;
		Delayflag = false;
		flag = false;
		flag1 = 0;
		Gameover = 0;
		ScoreText.text = "0s";
		ObjectHolderUI = GameObject.Find("ObjectsHolder");
		ObjectHolderUI.SetActive(false);
		ObjectHolderTutorial = GameObject.Find("Tutorial");
		RewardSuccessDialog = GameObject.Find("VideoReward");
		RewardSuccessDialog.SetActive(false);
		Vectorinitial = new Vector2(-6,speed);
	}

	public virtual void InitialZigZag(){
		if(player.velocity.x > 0){
			player.velocity = new Vector2(-3, speed);
			return;
		}
		else if(player.velocity.x < 0){
			player.velocity = new Vector2(3, speed);
			return;
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0)){
			if(Gameover == 0)
				PlayerMoveSound.Play();
			GameStart = true;
			flag = true;
			// Testcount limits the (-300, 300) starting push to the first tap.
			if(Testcount == 0){
				Testcount = 1;
				player.AddForce(new Vector2(-300,300));
			}
			ObjectHolderTutorial.SetActive(false);
		}

		if(Gameover == 0 && GameStart){
			Timespan += Time.deltaTime;
			ScoreText.text = Timespan.ToString("F2") + "s";
		}
		
		Invoke("SetDelayToTrue",.5f);
		
		PlayerPos = Camera.main.WorldToScreenPoint(player.transform.position);
		// flag1 becomes 1 once the scoreboard shows, which ends these edge checks. Until then, the
		// player is turned back inward at speed 2.
		if(PlayerPos.x < 0 && flag1 == 0){
			temp.GetComponent<PlayerCollide>().CollideSoundPlay();
			Invoke("GameOver",0);
			if(Gameover == 0)
			player.velocity = new Vector2(2,speed);
		}
		if(PlayerPos.x > Screen.width && flag1 == 0){
			temp.GetComponent<PlayerCollide>().CollideSoundPlay();
			Invoke("GameOver",0);
			if(Gameover == 0)
			player.velocity = new Vector2(-2,speed);
		}



	}

	public virtual void HideRewardDialog(){
		RewardSuccessDialog.SetActive(false);
	}
	
	public virtual void ShowRewardDialog(){
		RewardSuccessDialog.SetActive(true);
	}
	
	public virtual float getCurrentScore(){
		return Timespan;
	}

	public virtual void FixedUpdate () {
		// The first physics step after the start clears flag, so the starting tap does not also
		// cause a zigzag flip.
		if(!initialboost && GameStart){
			initialboost = true;
			flag = false;
		}
		if(flag && Gameover == 0){
			
			// A horizontal velocity of zero is left unchanged.
			if(player.velocity.x > 0){
				player.velocity = new Vector2(-6, speed);
			}
			else if(player.velocity.x < 0){
				player.velocity = new Vector2(6, speed);
			}
			flag = false;
		}

	}
	
	public virtual void GameOver(){
		HZBannerAd.hide();
		// Repeated calls from edges or collisions run this block only once.
		if(Gameover == 0){
			Gameover = 1;
			player.gravityScale = 1;
			player.angularVelocity = 150;
			Instantiate(Deadeffects, player.transform.position, Quaternion.identity);
			Invoke("FadeInUI",1.5f);
		}
	}

	public virtual void FadeInUI(){
		flag1 = 1;
		ObjectHolderUI.SetActive(true);
		ScoreBoardText.text = ScoreText.text;
		// Scores are compared after rounding to two decimals; for example, 12.347 is saved as
		// 12.35 if it beats the stored best.
		if(PlayerPrefs.GetFloat("BestScore", 0) == 0){
			BestScoreText.text = ScoreBoardText.text;
			PlayerPrefs.SetFloat("BestScore", float.Parse(Timespan.ToString("F2")));
		}
		else if(float.Parse(	Timespan.ToString("F2")) > PlayerPrefs.GetFloat("BestScore", 0)){
			PlayerPrefs.SetFloat("BestScore",float.Parse(	Timespan.ToString("F2")));
			BestScoreText.text = ScoreBoardText.text;
		}
		else
			BestScoreText.text = PlayerPrefs.GetFloat("BestScore", 0) + "s";
	}


	public virtual void SetDelayToTrue(){
		Delayflag = true;
	}
	
	// LateUpdate is called once per frame
	public virtual void LateUpdate () {
		// The camera stays 2 units above the player until the scoreboard appears.
		if(flag1 != 1)
			Camera.main.transform.position = new Vector3(0,player.transform.position.y + 2, -10);
	}
}
