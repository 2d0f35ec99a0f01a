/*
 * Grows the first child's light over wielkosc steps, czas seconds apart, adding twice the x scale
 * to range and a twentieth of that to intensity.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SwiatloPunkt : MonoBehaviour
{
	public float czas;
	
	public int wielkosc;

	public virtual IEnumerator Start()
	{

		float wartosc = transform.localScale.x * 2;

		Light swiatlo = transform.GetChild(0).GetComponent<Light>();

		for (int i = 0; i < wielkosc; i++)
		{

			swiatlo.range += wartosc;

			swiatlo.intensity += wartosc / 20;

			yield return new WaitForSeconds(czas);
		}
	}
}
