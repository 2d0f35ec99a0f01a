/*
 * Destroys its object czas seconds after it starts.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Autodestrukcja : MonoBehaviour {
public float czas;

public IEnumerator Start() {
yield return new WaitForSeconds(czas);
Destroy(this.gameObject);
}
}
