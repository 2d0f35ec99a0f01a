/*
 * Runs the ranged attack of the parent AI while its current target stays inside this trigger. Atak
 * sets nastepnyAtak to block new attacks and waits staty[1] seconds. It then deals staty[0] by
 * projectile or by a direct hit, and waits again before clearing the flags.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SredniZasieg : MonoBehaviour
{
	public bool efekt;

	public GameObject pocisk;

	private AI ai;

	public virtual void Start()
	{

		ai = (AI)transform.parent.GetComponent(typeof(AI));
	}

	public virtual void OnTriggerStay2D(Collider2D other)
	{

		if (!ai.nastepnyAtak && other.transform == ai.cel)
		{

			StartCoroutine(Atak(other.transform));
		}
	}

	public virtual IEnumerator Atak(Transform other)
	{

		ai.Obrot(other.position);

		ai.atak = true;

		ai.model.Play("Szkielet|attack1");

		// Volume falls from 1 at the camera point to 0 at 15 units away.
		GetComponent<AudioSource>().volume = 1 - Vector2.Distance(Panel.kamera.position + new Vector3(0,8),transform.position) / 15;

		GetComponent<AudioSource>().Play();

		ai.nastepnyAtak = true;

		yield return new WaitForSeconds(ai.staty[1]);

		// The hit is dropped if the attack was cancelled or the target is gone.
		if (ai.atak && other)
		{

			if (!efekt)
			{

				StworzPocisk(other);
			}
			else
			{

				Instantiate(pocisk,transform.GetChild(0).position,Quaternion.identity);

				((Dane)other.GetComponent(typeof(Dane))).Zaatakowano(ai.staty[0]);
			}
		}

		yield return new WaitForSeconds(ai.staty[1]);

		ai.atak = false;

		ai.nastepnyAtak = false;
	}

	public virtual void StworzPocisk(Transform other)
	{

		if (other && ai.cel.tag != "Neutralne")
		{

			GameObject pocisk = (GameObject)Instantiate(this.pocisk,transform.GetChild(0).position,Quaternion.identity);

			((Pocisk)pocisk.GetComponent(typeof(Pocisk))).Aplikuj(ai.staty[0],other);
		}
	}
}
