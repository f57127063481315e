/*
 * Spawns a copy of ZZ at this object's position as soon as it starts, and again every three
 * seconds.
 */
using UnityEngine;
using System;

[Serializable]
public class ZigZagGenerator : MonoBehaviour {
	public GameObject ZZ;
	// Use this for initialization
	public virtual void Awake () {
	}
	public virtual void Start () {
		InvokeRepeating("SpawnZigZag",0,3);
	}
	public virtual void SpawnZigZag(){
		Instantiate(ZZ,transform.position, Quaternion.identity);
		
	}
}
