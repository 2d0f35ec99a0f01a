/*
 * Raises the maximum food of the Surowce child named by this object's tag by wartosc on start and
 * lowers it again on destroy.
 */
using System;
using System.Text;using UnityEngine;

[System.Serializable]
public class WartoscSurowca : MonoBehaviour
{
	public int wartosc;

	public virtual void Start()
	{
		((Surowce)GameObject.FindGameObjectWithTag("Surowce").transform.Find(this.tag).GetComponent(typeof(Surowce))).StanMaksymalnaZywnosc(wartosc);
	}

	public virtual void OnDestroy()
	{
		((Surowce)GameObject.FindGameObjectWithTag("Surowce").transform.Find(this.tag).GetComponent(typeof(Surowce))).StanMaksymalnaZywnosc(-wartosc);
	}
}
