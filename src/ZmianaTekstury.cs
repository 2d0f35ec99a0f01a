using System;
using System.Text;using UnityEngine;

[System.Serializable]
public class ZmianaTekstury : MonoBehaviour
{
	public Texture[] tekstura;

	public virtual void Start()
	{
		// A root tag starting with "2" picks tekstura[0]; digits below 2 keep the existing
		// texture. The component then removes itself.
		int tag = int.Parse(this.transform.root.tag.Substring(0, 1)) - 2;
		if (tag >= 0)
		{
			this.transform.GetComponent<Renderer>().material.mainTexture = this.tekstura[tag];
		}
		Destroy(this);
	}
}
