/*
 * Copies three prefab references into Zasoby's static fields at startup, then removes this
 * component.
 */
using System;
using System.Text;using System.Linq;using UnityEngine;

[System.Serializable]
public class ZasobyPrzygotowanie : MonoBehaviour
{
	public GameObject budowa;

	public GameObject pien;

	public GameObject trup;

	public virtual void Start()
	{
		Zasoby.budowa = this.budowa;
		Zasoby.pien = this.pien;
		Zasoby.trup = this.trup;
		Destroy(this);
	}
}
