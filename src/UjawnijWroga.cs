using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;using UnityEngine;

[System.Serializable]
public class UjawnijWroga : MonoBehaviour
{
	private List<Dostrzezony> widziani = new List<Dostrzezony>();

	/// <summary>
	/// After a one-second delay, only units whose parent name starts with "1" enable their sight
	/// trigger.
	/// </summary>
	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(1);
		if (this.transform.parent.name.Substring(0, 1) == "1")
		{
			((CircleCollider2D)this.GetComponent(typeof(CircleCollider2D))).enabled = true;
		}
	}

	public virtual void OnTriggerEnter2D(Collider2D other)
	{
		// Sighting counts are raised on enter and lowered on exit, so each enter must be matched
		// by an exit, or by OnDisable when this observer is hidden or destroyed.
		if (other.name.Substring(0, 1) != "1")
		{
			((Dostrzezony)other.GetComponent(typeof(Dostrzezony))).Dodaj();
			widziani.Add((Dostrzezony)other.GetComponent(typeof(Dostrzezony)));
		}
	}

	public virtual void OnTriggerExit2D(Collider2D other)
	{
		if (other.name.Substring(0, 1) != "1")
		{
			((Dostrzezony)other.GetComponent(typeof(Dostrzezony))).Odejmij();
			widziani.Remove((Dostrzezony)other.GetComponent(typeof(Dostrzezony)));
		}
	}

	/// <summary>
	/// A hidden or destroyed observer sends no exit, so it gives back each sighting it counted.
	/// </summary>
	public virtual void OnDisable()
	{
		foreach (Dostrzezony dostrzezony in widziani)
		{
			if ((bool)dostrzezony)
			{
				dostrzezony.Odejmij();
			}
		}
		widziani.Clear();
	}
}
