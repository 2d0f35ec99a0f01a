/*
 * Empty behaviour: Start and Update do nothing.
 */
using UnityEngine;

[System.Serializable]
public class Robotnik : MonoBehaviour
{
	public virtual void Start()
	{}
	
	public virtual void Update()
	{}
}
