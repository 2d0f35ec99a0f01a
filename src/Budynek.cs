/*
 * Registers the object with the owner's Surowce in Start, then gives it a minimap marker or a
 * Dostrzezony component, and after two frame waits moves it to layer 10. RozpocznijSzkolenie
 * queues Vector3 requests that the Szkolenie coroutine handles one at a time: it counts down
 * czasBudowy, spawns the matching szkolenia prefab and applies bonuses from stanRozbudowy.
 * Ulepszenie counts down the same way and then calls Panel.UlepszJednostki. Both coroutines share
 * the spr flag. OnDestroy removes the marker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Budynek : MonoBehaviour
{
    public float[] czasBudowy;
    public GameObject[] szkolenia;
    [HideInInspector]
    public List<Vector3> kolejka = new List<Vector3>();
    [HideInInspector]
    public bool spr;
    [HideInInspector]
    public SzkolenieJednostek zdolnosc;
    [HideInInspector]
    public Ulepszenia zdolnosc2;
    [HideInInspector]
    public Transform znacznik;

    public virtual IEnumerator Start()
    {
        // Characters 6 to 8 of the name choose which stanRozbudowy slot (2, 1 or 0) is set to 1
        // for the owner.
        switch (name.Substring(6, 3))
        {
            case "War": GameObject.FindGameObjectWithTag("Surowce").transform.Find(tag).GetComponent<Surowce>().stanRozbudowy[2] = 1; break;
            case "Kuz": GameObject.FindGameObjectWithTag("Surowce").transform.Find(tag).GetComponent<Surowce>().stanRozbudowy[1] = 1; break;
            case "Twi": GameObject.FindGameObjectWithTag("Surowce").transform.Find(tag).GetComponent<Surowce>().stanRozbudowy[0] = 1; break;
        }

        // A name starting with "1" gets a marker on the minimap scaled up 1.5 times; any other
        // name loses its UjawnijWroga child and gets Dostrzezony instead.
        if (name.Substring(0, 1) == "1")
        {
            yield return new WaitForEndOfFrame();
            MiniMapa mapka = (MiniMapa)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(MiniMapa));
            znacznik = mapka.StworzZnacznik(tag);
            znacznik.localPosition = mapka.Odswiez(transform.position);
            float rozmiar = znacznik.localScale.x * 1.5f;
            znacznik.localScale = new Vector2(rozmiar, rozmiar);

            // Uses integer division: digit 5 gives (15+10)/5 = 5, and digit 2 gives 16/5 = 3.
            transform.Find("UjawnijWroga").GetComponent<CircleCollider2D>().radius = (int.Parse(name.Substring(5, 1)) * 3 + 10) / 5;
        }  //znacznik na mini mapie
        else
        {
            if (transform.Find("UjawnijWroga"))
                Destroy((transform.Find("UjawnijWroga")).gameObject);
            gameObject.AddComponent(typeof(Dostrzezony));
        }

        // When a Ratusz with a tag other than "1" is placed, the SI under that tag is sent its
        // position.
        if (tag != "1" && name.Substring(9) == "Ratusz(Clone)")
            ((SI)GameObject.FindGameObjectWithTag("MainCamera").transform.Find(tag).GetComponent(typeof(SI))).ZmianaMiejscaBudowy(transform.position);
        yield return new WaitForEndOfFrame();
        gameObject.layer = 10;  //wszystko jest gotowe, ustaw budynek na swoim miejscu

        GameObject.FindGameObjectWithTag("Surowce").transform.Find(tag).GetComponent<Surowce>().DodajBudynek(gameObject);
    }

    public virtual IEnumerator Szkolenie()
    {
        bool test = false;
        spr = true;
        if (tag == "1") test = true;
        while (kolejka.Count > 0)
        {
            float liczba = kolejka[0].x; //pobierz index szkoleniowca i przesun go na gore kolejki widocznej w interface
            // Moves the queue label to x = -326 + 113 * index, so index 2 sits at x = -100.
            if (test && zdolnosc) zdolnosc.teksty[zdolnosc.id].rectTransform.localPosition = new Vector2(-326 + 113 * liczba, -301);

            // The countdown drops by one each second, so 5 gives five ticks and 2.5 gives three.
            float i = czasBudowy[(int)liczba]; //licznik czasu szkolenia
            while (i > 0)
            {
                if (test && zdolnosc) zdolnosc.PostepTekst((int)i);
                yield return new WaitForSeconds(1);
                i--;
            }  //czekaj a tym czasem...

            GameObject obiekt = (GameObject)Instantiate(szkolenia[(int)liczba], transform.position - new Vector3(0, 1), Quaternion.identity);
            var q = obiekt.transform.position;
            q.z = szkolenia[(int)liczba].transform.position.z;
            obiekt.transform.position = q;  //odpowiednio podnies jednostke wzgledem puntku na ktorym jest budynek
            obiekt.name = tag + obiekt.name;    //nadaj jenostce unikalnosc
            obiekt.tag = tag;   //nadaj jednostce konkretnego gracza
            ((ZnajdzCel)obiekt.transform.Find("ZnajdzCel").GetComponent(typeof(ZnajdzCel))).cel = ((GameObject)Instantiate(Panel.cel, obiekt.transform.position, Quaternion.identity)).transform;  //Zresetuj ikonke pozycji jednostki

            if (!test)
            {
                ((Dane)obiekt.GetComponent(typeof(Dane))).kolejkaMiejsce = (int)kolejka[0].y; //przekaz postepy do nowoutworzonej jednostki
                ((Dane)obiekt.GetComponent(typeof(Dane))).kolejkaWartosc = (int)kolejka[0].z;
            }


            int[] stan = GameObject.FindGameObjectWithTag("Surowce").transform.Find(tag).GetComponent<Surowce>().stanRozbudowy;
            // Each level in stanRozbudowy[3] adds 10 percent in turn: 100 becomes 110, then 121 at
            // level 2.
            for (i = 0; i < stan[3]; i++)
                ((AI)obiekt.GetComponent(typeof(AI))).staty[0] += ((AI)obiekt.GetComponent(typeof(AI))).staty[0] * 0.1f; //jesli jest cos w kuznii, dodaj bonus
            ((Dane)obiekt.GetComponent(typeof(Dane))).pancerz += 12 * stan[4]; //jesli jest w tartaku

            // The entry is removed only after the spawn, so a request added meanwhile joins the
            // running loop.
            kolejka.RemoveAt(0);    //usun jeden item z kolejki budowy
            if (test && zdolnosc) zdolnosc.UaktualnijTekst((int)liczba, -1);   //aktualizuj interfes wskazujacy ile przedmiotow znajduje sie w kolejce budowy
        }
        spr = false;
    }

    public virtual void RozpocznijSzkolenie(Vector3 i)
    {
        kolejka.Add(i);
        if (!spr) StartCoroutine(Szkolenie());
    }//dodaj jednostke do kolejki szkolenia. Jesli nie ma innych w kolejce to uruchom szkolenie

    public virtual IEnumerator Ulepszenie(int liczba)
    {
        bool test = false;
        spr = true;
        if (tag == "1") test = true;
        int id = 3;
        // Values 0 to 2 give slot 3 at x = -326, and values 3 and up give slot 4 at x = -213.
        if (liczba >= 3) id = 4;
        if (test && zdolnosc2) zdolnosc2.tekst.rectTransform.localPosition = new Vector2(-326 + 113 * (id - 3), -301);
        float i = czasBudowy[liczba];
        while (i > 0)
        {
            if (test && zdolnosc2) zdolnosc2.PostepTekst((int)i);
            yield return new WaitForSeconds(1);
            i--;
        }  //czekaj a tym czasem...
        ((Panel)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Panel))).UlepszJednostki(tag, id);

        if (test && zdolnosc2)
        {
            zdolnosc2.Odswiez();
            zdolnosc2.tekst.text = string.Empty;
        }
        spr = false;
        // Units queued while the upgrade ran start training now.
        if (kolejka.Count > 0) StartCoroutine(Szkolenie());
    }

    public virtual void RozpocznijUlepszenie(int i)
    {
        StartCoroutine(Ulepszenie(i));
    }

    /// <summary>
    /// The marker is not a child of this object, so it has to be destroyed here.
    /// </summary>
    public virtual void OnDestroy()
    {
        if (znacznik) Destroy(znacznik.gameObject);
    }
}
