/*
 * Static prefab references, set by ZasobyPrzygotowanie on start, that any script can read.
 */
using System;
using System.Text;using UnityEngine;

[System.Serializable]
public class Zasoby : MonoBehaviour
{
	[NonSerialized]
	public static GameObject budowa;

	[NonSerialized]
	public static GameObject pien;

	[NonSerialized]
	public static GameObject trup;
}
