/*
 * Scales the listed stats of the parent's AI by wartosc for czas seconds, then restores them and
 * destroys itself; with no AI it is destroyed at once.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class Efekt : MonoBehaviour
{
    public float czas;

    public int[] statystyka;

    public float wartosc;

    public virtual IEnumerator Start()
    {
        AI ai = (AI)transform.parent.GetComponent(typeof(AI));
        int ilosc = statystyka.Length;
        float[] stat = new float[ilosc];

        if (ai)
        {
            for (int i = 0; i < ilosc; i++)
                stat[i] = ai.staty[statystyka[i]];

            for (int i = 0; i < ilosc; i++)
                ai.staty[statystyka[i]] = stat[i] * wartosc;

            yield return new WaitForSeconds(czas);

            // A stat is restored only if it still holds the scaled value, so a change made
            // meanwhile is kept.
            for (int i = 0; i < ilosc; i++)
                if (ai.staty[statystyka[i]] == stat[i] * wartosc)
                    ai.staty[statystyka[i]] = stat[i];
        }
        Destroy(gameObject);
    }
}
