/*
 * Fires ranged attacks for the unit whose AI sits on the parent object. While this trigger
 * overlaps the AI's current target and no attack is pending, Atak turns the unit, plays the
 * animation and a distance-faded sound, and waits a wind-up. Unless the attack is cancelled, it
 * then spawns the projectile.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable()]
public class DalekiZasieg : MonoBehaviour
{
	public GameObject pocisk = null;
	private AI ai = null;
	public virtual void Start()
	{
		ai = (AI)transform.parent.GetComponent(typeof(AI));
	}

	public virtual void OnTriggerStay2D(Collider2D other)
	{
		if (!ai.nastepnyAtak && other.transform == ai.cel)
			StartCoroutine(Atak(other.transform));
	}

	public virtual IEnumerator Atak(Transform other)
	{
		ai.Obrot(other.position);
		ai.model.Play("Szkielet|attack1");
		// Volume falls linearly with distance from a point 8 units above the camera: 0 units gives
		// 1, 7.5 gives 0.5, 15 gives 0.
		GetComponent<AudioSource>().volume = 1 - Vector2.Distance(Panel.kamera.position + new Vector3(0, 8), transform.position) / 15;
		GetComponent<AudioSource>().Play();
		ai.nastepnyAtak = true;
		ai.atak = true;
		// The wind-up lasts ai.staty[1] in 0.1 steps of about 0.09 s each. Clearing ai.atak
		// elsewhere cancels it and lets the unit attack again.
		for (float i = 0; i < ai.staty[1]; i = i + 0.1f)
		{
			if (ai.atak)
				yield return new WaitForSeconds(0.09f);
			else
			{
				ai.nastepnyAtak = false;
				ai.atak = false;
				yield break;
			}
		}
		// The target may have been destroyed during the wind-up. The projectile takes the root's
		// tag and ai.staty[0].
		if ((bool)other)
		{
			GameObject obiekt = (GameObject)Object.Instantiate(pocisk, transform.GetChild(0).position, Quaternion.identity);
			obiekt.tag = transform.root.tag;
			((PociskZasieg)obiekt.GetComponent(typeof(PociskZasieg))).Aplikuj(ai.staty[0], other.position);
			obiekt.transform.rotation = transform.GetChild(0).rotation;
		}
		ai.atak = false;
		ai.nastepnyAtak = false;
	}
}
