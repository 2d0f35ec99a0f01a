using System;
using System.Text;using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class Zasoby : MonoBehaviour
{
	[NonSerialized]
	public static GameObject budowa;

	[NonSerialized]
	public static GameObject pien;

	[NonSerialized]
	public static GameObject trup;

	public virtual void Main()
	{
	}
}
