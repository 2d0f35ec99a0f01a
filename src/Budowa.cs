/*
 * Construction site. Zacznij spawns the chosen building behind the site and hides the worker.
 * Budowanie raises the site's health and slides the building into place over 60 steps, then
 * activates it and removes the site. OnDestroy then sends the worker back to work.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Budowa : MonoBehaviour {
public GameObject[] budynki;
public float[] czasBudowy;
private GameObject robotnik;

public void Start() {
if (name.Substring(0,1) != "1") gameObject.AddComponent(typeof(Dostrzezony));
}

public void Zacznij(int q, GameObject chlop, float wartosc, string nazwa) {
transform.localScale = new Vector3(wartosc, wartosc, wartosc);
robotnik = chlop;
// The wait per step is czasBudowy/60, so a czasBudowy of 30 gives 0.5 s steps and 30 s in all.
StartCoroutine(Budowanie(((GameObject)Instantiate(budynki[q], transform.position + new Vector3(0, 0, 1.8f), budynki[q].transform.rotation)).transform, czasBudowy[q]/60, nazwa));
}

public IEnumerator Budowanie(Transform obiekt, float czas, string nazwa) {
obiekt.parent = transform;
obiekt.name = nazwa + obiekt.name;
obiekt.tag = nazwa;
Dane daneObiekt = (Dane)obiekt.GetComponent(typeof(Dane));
float zdrowie = daneObiekt.zdrowie/60;
daneObiekt.enabled = false;
Dane dane = (Dane)GetComponent(typeof(Dane));
((Panel)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Panel))).Czysc(robotnik);
robotnik.SetActive(false);
if (StanPaska.spr) ((Dane)robotnik.GetComponent(typeof(Dane))).OnDestroy();
for (int i = 0; i < 60; i++) {
dane.zdrowie += zdrowie;
// Sixty steps of 0.03 move the building 1.8 along z, cancelling the 1.8 offset set in Zacznij.
Vector3 wektorek = obiekt.position; wektorek.z = obiekt.position.z - 0.03f; obiekt.position = wektorek;
yield return new WaitForSeconds(czas);
}
obiekt.parent = null;
((CircleCollider2D)obiekt.GetComponent(typeof(CircleCollider2D))).enabled = true;
daneObiekt.enabled = true;
((Budynek)obiekt.GetComponent(typeof(Budynek))).enabled = true;
if (obiekt.name.Substring(4,1) == "P") ((Zdolnosc)obiekt.GetComponent(typeof(Zdolnosc))).enabled = true;
((BoxCollider2D)GetComponent(typeof(BoxCollider2D))).offset = new Vector2(-1000, -1000);
yield return new WaitForSeconds(0.1f);
Destroy(this.gameObject);
}

public void OnDestroy() {
robotnik.SetActive(true);
Transform budynek = ((ZnajdzCel)robotnik.transform.Find("ZnajdzCel").GetComponent(typeof(ZnajdzCel))).cel;
budynek.position = robotnik.transform.position;
((AI)robotnik.GetComponent(typeof(AI))).cel = budynek;
// The builder comes back free for work (its gathering routine ended when it was hidden).
((AI)robotnik.GetComponent(typeof(AI))).nastepnyAtak = false;
if (StanPaska.spr && robotnik.name.Substring(0, 1) == "1") ((Dane)robotnik.GetComponent(typeof(Dane))).PokazStatus((Panel)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Panel)));
// Deactivating the worker stopped its Mapka coroutine, so side "1" workers get it restarted here.
if (robotnik.name.Substring(0, 1) == "1") ((AI)robotnik.GetComponent(typeof(AI))).MapkaWznow();
// When the site is not tagged "1", the worker rejoins the worker list of the resource object named
// by the site's tag.
if (tag!="1") ((SI)GameObject.FindGameObjectWithTag("Surowce").transform.Find(tag).GetComponent(typeof(SI))).listaRobotnikow.Add(robotnik);
}
}
