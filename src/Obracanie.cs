/*
 * Spins the object about its y axis by sila degrees per frame, applying the angle only while it is
 * visible.
 */
using UnityEngine;

[System.Serializable]
public class Obracanie : MonoBehaviour {

	public int sila;
	private bool spr;
	private int y;

	public void OnBecameVisible(){
		spr = true;
	}

	public void Update(){
		y+=sila;
		if(spr)transform.rotation=Quaternion.Euler(0,y,0);
	}

	public void OnBecameInvisible(){
		spr=false;
	}
}
