/*
 * Melee range trigger on a child of a unit. While that unit's own target stays inside it, one
 * attack cycle runs, lasting twice staty[1].
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BliskiZasieg : MonoBehaviour {
private AI ai;

public void Start() {
ai = (AI)transform.parent.GetComponent(typeof(AI));
}

public void OnTriggerStay2D(Collider2D other) {
if (!ai.nastepnyAtak && other.transform == ai.cel) StartCoroutine(Atak(other.transform));
}

public IEnumerator Atak(Transform other) {
ai.Obrot(other.position);
ai.atak = true;
ai.model.Play("Szkielet|attack1");
GetComponent<AudioSource>().volume = 1 - (Vector2.Distance(Panel.kamera.position + new Vector3(0, 8), transform.position) / 15);
GetComponent<AudioSource>().Play();
ai.nastepnyAtak = true;
Dane dane = (Dane)other.GetComponent(typeof(Dane));
yield return new WaitForSeconds(ai.staty[1]);
// Damage lands only if atak is still set after the first wait, because SprAtak clears it when the
// unit walks on.
if (ai.atak && dane) dane.Zaatakowano(ai.staty[0]);
yield return new WaitForSeconds(ai.staty[1]);
ai.nastepnyAtak = false;
ai.atak = false;
}
}
