/*
 * Clears the static flag on each child whose name begins with "0D", and on that child's first
 * child.
 */
using System;
using System.Text;using UnityEngine;

[System.Serializable]
public class ZZZ : MonoBehaviour
{
	public virtual void Start()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			String substring = this.transform.GetChild(i).name.Substring(0, 2);
			if (substring == "0D")
			{
				this.transform.GetChild(i).gameObject.isStatic = false;
				this.transform.GetChild(i).GetChild(0).gameObject.isStatic = false;
			}
		}
	}

	public virtual void Update()
	{
	}
}
