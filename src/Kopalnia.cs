using UnityEngine;
using System.Collections;

/// <summary>
/// The mine is destroyed only when less gold than one load (10) is left and no worker is inside,
/// so a worker still unloading always finishes first.
/// </summary>
[System.Serializable]
public class Kopalnia : MonoBehaviour {
	
	public int zloto;
	[HideInInspector]
	public int miejsce=0;

	public IEnumerator Start(){
		yield return new WaitForEndOfFrame();
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Siatka>().OgraniczBudowe(transform.position, 5);
	}
	
	public void Przygotowanie(GameObject robotnik){
		StartCoroutine(Dzialanie(robotnik));
	}

	/// <summary>
	/// Hides the worker for 2 seconds. miejsce counts the workers inside so the last one out
	/// triggers destruction.
	/// </summary>
	public IEnumerator Dzialanie(GameObject robotnik){
		bool test=false;
		if(robotnik.GetComponent<Dane>().pasekZdrowia){
			robotnik.GetComponent<Dane>().OnDestroy();
			test=true;
		}
		robotnik.SetActive(false);
		miejsce++;
		yield return new WaitForSeconds(2);
		robotnik.SetActive(true);
		// Hiding ended the player's marker routine; it starts again, as Budowa does for a builder.
		if(robotnik.name.Substring(0,1)=="1")robotnik.GetComponent<AI>().MapkaWznow();
		// The player's own worker gets its status bar back if it had one; others get it when seen (Dostrzezony).
		if(test && StanPaska.spr && robotnik.name.Substring(0,1)=="1")robotnik.GetComponent<Dane>().PokazStatus(GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Panel>());
		miejsce--;
		zloto-=10;
		robotnik.transform.Find("Surowce").GetComponent<Gurnik>().Wydobyto();
		if(zloto<10 && miejsce==0)StartCoroutine(Zniszcz());
	}

	public IEnumerator Zniszcz(){
		for(int i=0;i<40;i++){
			// Subtracting a negative z moves the mine +0.025 per frame: 40 × 0.025 = 1 unit along
			// +z.
			transform.position = transform.position-new Vector3(0,0,-0.025f);
			yield return new WaitForEndOfFrame();
		}
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Siatka>().ZmianaPol(transform.position, 3, false);
		Destroy(gameObject);
	}
}
