using System;
using System.Text;using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class Zdolnosc : MonoBehaviour
{
	public GameObject oknoZdolnosci;

	public virtual void Main()
	{
	}
}
