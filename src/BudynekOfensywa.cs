/*
 * Fires projectiles at enemies inside the trigger. An enemy is any collider whose name starts with
 * a different first character than the parent's name. Entering enemies are added to a list, and
 * the first one starts the Atak coroutine. Atak fires at the oldest enemy in the list every
 * predkoscAtaku seconds until the list is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BudynekOfensywa : MonoBehaviour
{
    public float obrazenia;
    public float predkoscAtaku;
    public GameObject pocisk;

    string sojusz;
    [HideInInspector]
    public bool atak;
    [HideInInspector]
    public bool nastepnyAtak;
    /// <summary>
    /// Stops a second Atak coroutine from starting while one is already running.
    /// </summary>
    bool petla;

    List<Transform> wrogowie = new List<Transform>();

    public virtual void Start()
    {
        sojusz = transform.parent.name.Substring(0, 1);
    }

    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name.Substring(0, 1) != sojusz)
        {
            wrogowie.Add(other.transform);
            if (!petla) StartCoroutine(Atak());
        }
    }

    public virtual void OnTriggerExit2D(Collider2D other)
    {
        if (other.name.Substring(0, 1) != sojusz)
            wrogowie.Remove(other.transform);
    }

    public virtual IEnumerator Atak()
    {
        petla = true;
        while (wrogowie.Count > 0)
        {
            // Volume falls with distance from a point 8 units above the camera: at 6 units it is 1
            // - 6/15 = 0.6.
            GetComponent<AudioSource>().volume = 1 - Vector2.Distance(Panel.kamera.position + new Vector3(0, 8), transform.position) / 15;
            GetComponent<AudioSource>().Play();
            // Always aims at the first enemy in the list, which is the oldest one that has not
            // left.
            StworzPocisk(wrogowie[0]);
            yield return new WaitForSeconds(predkoscAtaku);
        }
        petla = false;
    }

    public virtual void StworzPocisk(Transform other)
    {
        GameObject pocisktmp = (GameObject)Instantiate(pocisk, transform.position, pocisk.transform.rotation);
        ((Pocisk)pocisktmp.GetComponent(typeof(Pocisk))).Aplikuj(obrazenia, other);
    }
}
