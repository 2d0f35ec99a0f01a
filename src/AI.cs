/*
 * Drives one unit. At start it reads its side from the first character of its name, then sets up
 * either minimap tracking or visibility, and it may register with a resource object. Each frame it
 * turns and walks toward its target, or asks its target finder for a new one when it has none.
 * Melee code sets atak and nastepnyAtak, which pause walking, and SprAtak clears atak once the
 * unit moves again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AI : MonoBehaviour {
public float[] staty;
[HideInInspector]
public bool atak;
[HideInInspector]
public Transform cel;
[HideInInspector]
public Animation model;
[HideInInspector]
public bool nastepnyAtak = false;
[HideInInspector]
public bool ruch;
[HideInInspector]
public string sojusz = null;
[HideInInspector]
public ZnajdzCel znajdzCel;
[HideInInspector]
public Transform znacznik = null;

private bool spr = false;

public IEnumerator Start() {
model = transform.Find("Model").GetComponent<Animation>();
znajdzCel = (ZnajdzCel)transform.Find("ZnajdzCel").GetComponent(typeof(ZnajdzCel));
sojusz = name.Substring(0, 1);
yield return new WaitForEndOfFrame();
if (sojusz=="1") {
StartCoroutine(Mapka());
transform.Find("UjawnijWroga").GetComponent<CircleCollider2D>().enabled = true;
// This is integer arithmetic: a sixth name character of 2 gives (2*3+10)/5 = 16/5 = 3, so the
// radius grows in whole steps.
transform.Find("UjawnijWroga").GetComponent<CircleCollider2D>().radius = (float)((int.Parse(name.Substring(5, 1)) * 3 + 10) / 5);
}else{
if (sojusz!="0"){
Destroy(transform.Find("UjawnijWroga").gameObject);
gameObject.AddComponent(typeof(Dostrzezony));
}
// Side "0" keeps the Dostrzezony it must already carry, while any other side gets one added just
// above.
Dostrzezony dostrzezony = (Dostrzezony)GetComponent(typeof(Dostrzezony));
transform.Find("Model/Cube").gameObject.layer = 14;
dostrzezony.model = new GameObject[] {transform.Find("Model/Cube").gameObject};
}
((CircleCollider2D)GetComponent(typeof(CircleCollider2D))).enabled = true;
if (tag!="1" && tag!="0") {
// Only units whose tag is neither "1" nor "0" report to the resource object named by their tag. A
// zero queue value adds the unit to the worker list; any other value passes it on as a new
// soldier.
if (((Dane)GetComponent(typeof(Dane))).kolejkaWartosc==0) {((SI)GameObject.FindGameObjectWithTag("Surowce").transform.Find(tag).GetComponent(typeof(SI))).listaRobotnikow.Add(this.gameObject);
}else{((SI)GameObject.FindGameObjectWithTag("Surowce").transform.Find(tag).GetComponent(typeof(SI))).NowyZolnierz(this.gameObject);}
}
}

public void Update() {
if (cel && ruch) {
Obrot(cel.position);
if (!nastepnyAtak || cel.tag=="Neutralne") {
// staty[2] is the distance per frame, so speed depends on frame rate; it is scaled by timeScale, so
// walking stops while time stands (pause, end of game).
GetComponent<Rigidbody2D>().position = Vector2.MoveTowards(transform.position, cel.position, staty[2] * Time.timeScale);
// spr keeps a second check from starting while one is still pending.
if (atak && !spr) {StartCoroutine(SprAtak());}
}
}else if (!cel) cel = znajdzCel.Ustaw();
}

public IEnumerator SprAtak() {
spr = true;
yield return new WaitForEndOfFrame();
if (atak && cel.tag!="Neutralne") {
atak = false;
model.Play("Szkielet|walk");
}else if (cel.tag=="Neutralne") {
ruch = false;
model.Play("Szkielet|stand");
}
spr = false;
}

public void Obrot(Vector3 punkt) {
Vector3 diff = (punkt - transform.position);
// A zero offset is skipped so the unit keeps its current facing instead of snapping to angle 0.
if (diff!=Vector3.zero){
float fikset = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
transform.rotation = Quaternion.AngleAxis(fikset, Vector3.forward);
}
}

public IEnumerator Mapka() {
MiniMapa mapka = (MiniMapa)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(MiniMapa));
if (!znacznik) {
znacznik = mapka.StworzZnacznik(tag);
znacznik.localPosition = mapka.Odswiez(transform.position);
}
// The loop runs until the marker is destroyed, and deactivating the object also stops it, which is
// why MapkaWznow restarts it.
while (znacznik) {
if (cel && ruch) {
if (!nastepnyAtak || cel.tag=="Neutralne") znacznik.localPosition = mapka.Odswiez(transform.position);
}
yield return new WaitForSeconds(0.2f);
}
}

public void MapkaWznow() {
StartCoroutine(Mapka());
}

public void OnDestroy() {
if (znacznik) Destroy(znacznik.gameObject);
}
}
