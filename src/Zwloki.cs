/*
 * Times how long a corpse lasts. When ozyw is false, dissipate plays after 2 seconds and the
 * object is destroyed 1.25 seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;using UnityEngine;

[System.Serializable]
public class Zwloki : MonoBehaviour
{
	public bool ozyw;

	public virtual void Start()
	{
		if (!this.ozyw)
		{
			StartCoroutine(Bohater());
		}
		else
		{
			StartCoroutine(Jednostka());
		}
	}

	public virtual IEnumerator Bohater()
	{
		yield return new WaitForSeconds(2);
		this.transform.GetChild(0).GetComponent<Animation>().Play("Szkielet|dissipate");
		yield return new WaitForSeconds(1.25f);
		Destroy(this.gameObject);
	}

	public virtual IEnumerator Jednostka()
	{
		// The first child sinks 0.025 in z on each of 25 steps, 0.625 in all over about 2.5
		// seconds, and is then destroyed; the collider is enabled and the corpse is removed 30
		// seconds later.
		yield return new WaitForSeconds(1);
		if (this.transform.childCount > 0)
		{
			Transform dziecko = this.transform.GetChild(0);
			int i = 0;
			while (i < 25)
			{
				Vector3 pozycja = dziecko.transform.position;
				pozycja.z += 0.025f;
				dziecko.transform.position = pozycja;
				yield return new WaitForSeconds(0.1f);
				i += 1;
			}
			Destroy(dziecko.gameObject);
		}
		((BoxCollider2D)this.GetComponent(typeof(BoxCollider2D))).enabled = true;
		yield return new WaitForSeconds(30);
		Destroy(this.gameObject);
	}
}
