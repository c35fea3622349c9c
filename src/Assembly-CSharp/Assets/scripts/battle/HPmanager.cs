/*
 * Takes one hit point on each 2D trigger contact, updates the counter text, and halves the music
 * volume for the length of the hurt sound while it plays. The application quits when hp reaches
 * exactly zero.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class HPmanager : MonoBehaviour
{
    public int hp = 10;
    public TMP_Text hpcount;
    public AudioSource damagePlayerSFX;
    public AudioSource OST;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        hp = hp - 1;
        hpcount.text = hp.ToString() + "/10";
        StartCoroutine(silence());
        damagePlayerSFX.Play();
        if (hp == 0)
        {
            Application.Quit();
        }
    }

    IEnumerator silence()
    {
        OST.volume = 0.5f;
        yield return new WaitForSeconds(damagePlayerSFX.clip.length);
        OST.volume = 1f;
    }
}
