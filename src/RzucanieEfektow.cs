/*
 * After a first second, checks every 0.06 s. When the parent AI's nastepnyAtak is set, it attaches
 * a copy of efekt to the target and then waits 10 s more.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class RzucanieEfektow : MonoBehaviour
{
	public GameObject efekt;

	private AI ai;
	
	public virtual void Start()
	{
		ai = (AI)transform.GetComponentInParent(typeof(AI));
		StartCoroutine(Spr());
	}
	
	public virtual IEnumerator Spr()
	{
		yield return new WaitForSeconds(1f);
		while (true) {
			if (ai.nastepnyAtak && RzucEfekt(ai.cel)) {
				yield return new WaitForSeconds(10f);
			}
			yield return new WaitForSeconds(0.06f);
		}
	}
	
	public virtual bool RzucEfekt(Transform cel)
	{
		bool efekt;
		// No target, or a B at name index 2 as Sceny names buildings, means no cast.
		if (!cel || cel.name.Substring(2, 1) == "B") {
			efekt = false;
		}
		else {
			GameObject e = (GameObject)Instantiate(this.efekt, Vector2.zero, Quaternion.Euler(-90, 0, 0));
			e.transform.parent = cel;
			e.transform.localPosition = new Vector3(0, 0, 1.2f);
			efekt = true;
		}
		return efekt;
	}
}
