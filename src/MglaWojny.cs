/*
 * Draws fog of war on a 75 by 42 texture rebuilt every 0.075 seconds. Allied objects that entered
 * the trigger are kept in lista. Around each one Mgla clears a diamond of pixels, and every pixel
 * left uncleared gets alpha 204.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[System.Serializable]
public class MglaWojny : MonoBehaviour {
	private List<Transform> lista = new List<Transform>();

	public void Start(){
		Texture2D tekstura = new Texture2D (75, 42);
		GetComponent<Renderer> ().material.shader = Shader.Find ("Mobile/Particles/Alpha Blended");
		GetComponent<Renderer> ().material.mainTexture = tekstura;
		StartCoroutine (Mgla (tekstura));
	}
	
	public IEnumerator Mgla(Texture2D tekstura){
		Transform kamera = transform.parent.transform;
		Transform dziecko = transform.GetChild (0);
		int ilosc = tekstura.width * tekstura.height;

		while (true) {
			Vector2 punktPoczatkowy = dziecko.position;
			bool[,] piksel = new bool[tekstura.height,tekstura.width];
			float czas = 0.075f;

			foreach(Transform obiekt in lista){
				if(!obiekt){
					// A destroyed object is dropped and the loop is left at once, because the list
					// may not change while it is being enumerated; czas 0 skips drawing and reruns
					// without delay.
					lista.Remove(obiekt);
					czas = 0;
					break;
				}
				
				Vector3 pozycja = obiekt.position;
				dziecko.rotation = Quaternion.LookRotation(kamera.position-pozycja);
				
				// Steps toward the camera until z falls below -3.3, placing the object where its
				// line of sight meets the fog plane.
				while(pozycja.z>=-3.3f)
					pozycja+=dziecko.transform.forward*0.15f;
				
				Vector2 odleglosc = pozycja-(Vector3)punktPoczatkowy;
				odleglosc = new Vector2(Mathf.Round(odleglosc.x*5.61f),Mathf.Round(odleglosc.y*5.6f));
				
				// The radius comes from the name's sixth character: digit 3 gives 16 rows above
				// and below.
				int widocznosc = int.Parse (obiekt.name.Substring (5, 1)) * 2 + 10;
				int spaw=0;
				for(float i=odleglosc.y-widocznosc;i<odleglosc.y+widocznosc;i++){
					if(i>=0 && i<tekstura.height)
						for(float j=-spaw+odleglosc.x;j<=spaw+odleglosc.x;j++)
						if(j>=0 && j<tekstura.width && !piksel[(int)i,(int)j])
							piksel[(int)i,(int)j]=true;
					if(i<odleglosc.y)spaw++;
					else spaw--;
				}
			}
			
			
			
			if(czas!=0){
				Color32[] kolor = new Color32[ilosc];
				for(int i=0;i<tekstura.height;i++)
					for(int j=0;j<tekstura.width;j++){
						if(!piksel[i,j])
							kolor[j+tekstura.width*i].a=204;
					}
				
				tekstura.SetPixels32(kolor);
				tekstura.Apply();
			}
			
			yield return new WaitForSeconds(czas);
		}
	}

	public void OnTriggerEnter2D(Collider2D other){
		if(other.name.Substring(0, 1)=="1")//sojusznik
			lista.Add(other.transform);
	}
}
