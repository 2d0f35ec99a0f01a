/*
 * Loops forever, turning the first child's light through a cycle after fixed waits and toggling
 * the second child while it runs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CyklDnia : MonoBehaviour
{
    [Range(0, 360)]
    public float poraDnia;
    Transform swiatlo;

    public virtual IEnumerator Start()
    {
        swiatlo = transform.GetChild(0);
        poraDnia = 320;
        while (true)
        {
            yield return new WaitForSeconds(400);
            transform.GetChild(1).gameObject.SetActive(true);
            // Steps 0.5 degrees per yield from 320, wraps at 360 to 0, and stops past 105, which
            // takes about 291 steps.
            while (poraDnia <= 105 || poraDnia >= 320)
            {
                swiatlo.localRotation = Quaternion.Euler(poraDnia, 40, 0);
                poraDnia += 0.5f;
                if (poraDnia >= 360) poraDnia = 0;
                yield return typeof(WaitForEndOfFrame);
            }
            swiatlo.GetComponent<Light>().enabled = false;
            yield return new WaitForSeconds(200);
            // Restarts at 240, so the next loop turns the light from 240 until it passes 320.
            poraDnia = 240;
            swiatlo.GetComponent<Light>().enabled = true;
            while (poraDnia >= 240 && poraDnia <= 320)
            {
                swiatlo.localRotation = Quaternion.Euler(poraDnia, 40, 0);
                poraDnia += 0.5f;
                yield return typeof(WaitForEndOfFrame);
            }
            transform.GetChild(1).gameObject.SetActive(false);
        }
    }

}
