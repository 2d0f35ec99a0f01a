using UnityEngine;
using System.Collections;

public class Drzewo : MonoBehaviour {
	public int zdrowie;																			// ZDROWIE DRZEWA
	private bool spr=false;
	public void Start(){
		zdrowie = 70;
		(GetComponent(typeof(BoxCollider2D)) as BoxCollider2D).size = (GetComponent(typeof(BoxCollider2D)) as BoxCollider2D).size * 1.5f;
	}
	
	public bool UtrataZdrowia(int dmg, Vector2 pozycja){
		zdrowie -= dmg;
		if(zdrowie>0){
			// Only one shake runs at a time; blows during a shake still lose health.
			// Started by name, so that the fall can stop it.
			if(!spr)StartCoroutine("AnimacjaUderzenie", pozycja);									// ANIMACJA UDERZENIA
			return false;
		}else{
			// Only the blow that fells the tree starts the fall; later blows find it gone.
			if(zdrowie+dmg>0)StartCoroutine(AnimacjaZniszcz(pozycja));								// ANIMACJA NISZCZENIA
			return true;
		}
	}

	public IEnumerator AnimacjaUderzenie(Vector2 pozycja){
		spr = true;
		var model = transform.GetChild(0);
		// The tilt follows the hitter's side, capped at 0.75 so twelve frames give at most 9
		// degrees.
		float x= Mathf.Clamp(pozycja.x-transform.position.x,-0.75f,0.75f);
		float y=-Mathf.Clamp(pozycja.y-transform.position.y,-0.75f,0.75f);
		for(int i=0;i<12;i++){
			model.rotation = Quaternion.Euler(y*i,x*i,0);
			yield return new WaitForEndOfFrame();
		}
		for(int i=12;i>0;i--){
			model.rotation = Quaternion.Euler(y*i,x*i,0);
			yield return new WaitForEndOfFrame();
		}
		spr = false;
	}

	public IEnumerator AnimacjaZniszcz(Vector2 pozycja){
		if(spr)StopCoroutine("AnimacjaUderzenie");
		else spr = true;
		// The collider goes first so no unit can trigger on or hit the falling tree.
		Destroy(GetComponent(typeof(BoxCollider2D)) as BoxCollider2D);
		Instantiate(Zasoby.pien,transform.position,Quaternion.identity);						// EQ = NOWE SUROWCE
		(GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Siatka)) as Siatka).ZmianaPol(transform.position,1,false);
		Transform model = transform.GetChild(0);
		float x= Mathf.Clamp(pozycja.x-transform.position.x,-1,1);								// KIERUNEK UPADKU
		float y=-Mathf.Clamp(pozycja.y-transform.position.y,-1,1);								// KIERUNEK UPADKU
		float wysokosc = transform.position.z;
		// Each step grows by an eighth, so the fall speeds up from 1 to about 85 degrees.
		for(float i=1;i<85;i+=i/8){
			Vector3 pozycjaModelu = model.position;
			pozycjaModelu.z=wysokosc+i/110;
			model.position = pozycjaModelu;
			model.rotation = Quaternion.Euler(y*i,x*i,0);
			yield return new WaitForSeconds(0.025f);
		}
		Destroy(gameObject);
	}
}
