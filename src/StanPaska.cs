using UnityEngine;

[System.Serializable]
public class StanPaska : MonoBehaviour
{
	/// <summary>
	/// Shared by all instances: whether health bars are currently shown.
	/// </summary>
	[System.NonSerialized]
	public static bool spr;

	public virtual void Stan()
	{

		if (spr) Wylacz();
		else Wlacz();
	}

	public virtual void Wlacz()
	{

		Panel panel = (Panel)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Panel));

		// Covers objects tagged "1" and "2".
		for (int i = 1; i < 3; i++)
		{

			int j = 0;

			GameObject[] objs = GameObject.FindGameObjectsWithTag(i.ToString());

			for (int x = objs.Length; j < x; j++)
			{

				// Objects whose name starts with "1" always get a bar; others only when ilosc is
				// at least 1. Objects without Dane (shells) or Dostrzezony (a building still on its
				// site) are passed over.
				Dostrzezony dostrzezony = (Dostrzezony)objs[j].GetComponent(typeof(Dostrzezony));
				if (!objs[j].GetComponent(typeof(Dane)) || objs[j].name.Substring(0,1) != "1" && (!dostrzezony || dostrzezony.ilosc < 1))
				{

					continue;
				}
				else
				{

					((Dane)objs[j].GetComponent(typeof(Dane))).PokazStatus(panel);
				}
			}
		}

		spr = true;
	}

	public virtual void Wylacz()
	{

		for (int i = 1; i < 3; i++)
		{

			int j = 0;

			GameObject[] objs = GameObject.FindGameObjectsWithTag(i.ToString());

			for (int x = objs.Length; j < x; j++)
			{

				Dane dane = (Dane)objs[j].GetComponent(typeof(Dane));

				if (dane && dane.pasekZdrowia) Destroy(dane.pasekZdrowia.rectTransform.gameObject);
			}
		}

		spr = false;
		
	}
}
