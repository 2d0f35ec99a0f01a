using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Script odpowiedzialny za pobieranie złota z kopalni.
/// </summary>
[Serializable]
public class Gurnik : MonoBehaviour
{
    private Drwal drwal;

    public virtual IEnumerator Start()
    {
        // Drwal is fetched only after the first frame has ended.
        yield return new WaitForEndOfFrame();
        drwal = (Drwal)GetComponent(typeof(Drwal));
    }

    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        // Mining starts only for a worker on resource 1 with an empty load. A full load of 10
        // makes it choose a new target.
        if (other.tag == "Kopalnia")
            if (drwal && drwal.surowiec == 1 && drwal.zebrane == 0)
                StartCoroutine(
                    Wydobywanie((Kopalnia)other.GetComponent(typeof(Kopalnia)))
                );
            else if (drwal && drwal.zebrane == 10)
                drwal.WyznaczCel();
    }

    public virtual IEnumerator Wydobywanie(Kopalnia kopalnia)
    {
        // The mine needs at least 10 gold beyond what its taken slots claim. For example, zloto 35
        // with miejsce 3 leaves 5, so the worker gives up and stays free for other work.
        if (kopalnia.zloto - (kopalnia.miejsce * 10) < 10)
            yield break;
        drwal.ai.nastepnyAtak = true;
        // Polls every 0.1 s until fewer than 3 slots are taken.
        while (true)
        {
            if (kopalnia.miejsce < 3)
            {
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }
        kopalnia.Przygotowanie(transform.parent.gameObject);
    }

    public virtual void Wydobyto()
    {
        drwal.ai.nastepnyAtak = false;
        // 10 is the load that OnTriggerEnter2D treats as full.
        drwal.zebrane = 10;
        transform.Find("Zloto").GetComponent<Renderer>().enabled = true;
    }
}
