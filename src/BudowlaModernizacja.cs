using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BudowlaModernizacja:MonoBehaviour {
	public GameObject budynek;   //miejsce na ćwiczenia
	public float czasBudowy;   //czas budowy w sekundach
	public Vector2 koszt;   //x to złoto, y to drewno
	public bool modernizacja;   //stan modernizowania
	public float rozmiar;   //wielkość obiektu ratusza
	
	GameObject obiekt;   //obiekt modernizacji wiadomo... 
	
	public virtual void Start() {
		if(tag != "1") {
			int ilosc;   //ilość hp
			// A build time of 120 seconds or more gives the first value, anything shorter gives 5.
			if(czasBudowy >= 120)
				ilosc = 500;
			else
				ilosc = 5;   //obsadzenie budynku
			GameObject.FindGameObjectWithTag("Surowce").transform.Find(tag).GetComponent<SI>().RozpocznijModernizacje(ilosc,this,koszt);   //informuje Neutral o ulepszaniu
		}
	}
	
	public virtual void RozpocznijModernizacje() {
		StartCoroutine(Modernizacja());   //tworzy budowę
	}
	
	public virtual IEnumerator Modernizacja() {
		modernizacja = true;
		obiekt = (GameObject)Instantiate(Zasoby.budowa,transform.position,Zasoby.budowa.transform.rotation);   //tworzy budowę
		obiekt.transform.localScale = new Vector3(rozmiar,rozmiar,rozmiar);   //wielkość budowy na 6 dla Huge Fortu
		// Assumes the name has at least five characters; Remove and Insert throw otherwise, and
		// character 4 becomes "N".
		name = name.Remove(4,1);   //usuwanie pozostałości po budynku
		name = name.Insert(4,"N");   //oznaczenie budynku jako budowa
		yield return new WaitForSeconds(czasBudowy);
		// Cleared after the wait: OnDestroy removes the site while the timer is running, and not
		// the finished building.
		modernizacja = false;
		// The site may already have been destroyed elsewhere during the wait.
		if(obiekt)
			Destroy(obiekt.gameObject);
		obiekt = (GameObject)Instantiate(budynek,transform.position,budynek.transform.rotation);   //tworzy zrobiony budynek
		// The new object takes only the first character of this name, the owner prefix.
		obiekt.name = name.Substring(0,1) + obiekt.name;   //usunięcie pozostałości przedrostka budowy
		obiekt.tag = tag;   //nazwa gracza zostaje
		//PRZYPISANIE KOLEJKI POPRZEDNIEMU BUDYNKOWI
		if(tag != "1") {
			// The new building keeps the queue slot and value of the one it replaces.
			Dane skrypt = obiekt.GetComponent<Dane>();
			skrypt.kolejkaMiejsce = GetComponent<Dane>().kolejkaMiejsce;
			skrypt.kolejkaWartosc = GetComponent<Dane>().kolejkaWartosc;
		}
		if(obiekt.GetComponent<WartoscSurowca>())
			obiekt.GetComponent<WartoscSurowca>().enabled = true;
		Surowce surowce = GameObject.FindGameObjectWithTag("Surowce").transform.Find(tag).GetComponent<Surowce>();
		// The old building is removed only after the upgraded one is registered (Budynek.Start).
		while(!surowce.posiadaneBudynki.Contains(obiekt))
			yield return null;
		surowce.PosiadaneBudynki(gameObject);   //aktualizacja dodanego budynku
		Destroy(gameObject);
	}
	
	//po zniszczeniu tego budynku budowanie modernizacji również znika 
	public virtual void OnDestroy() {
		if(modernizacja)
			Destroy(obiekt);
	}
}
