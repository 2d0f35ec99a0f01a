/*
 * Holds only the oknoZdolnosci object reference and has no behaviour of its own.
 */
using System;
using System.Text;using UnityEngine;

[System.Serializable]
public class Zdolnosc : MonoBehaviour
{
	public GameObject oknoZdolnosci;
}
