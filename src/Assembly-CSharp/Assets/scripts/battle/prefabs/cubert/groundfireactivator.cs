using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class groundfireactivator : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Activatedamagebox());
        // The collider turns on at 3 s and the object goes at 4 s, so it can hit for about 1 s.
        Destroy(gameObject, 4);
    }

    // Update is called once per frame
    void Update()
    {

    }
    IEnumerator Activatedamagebox()
    {
        yield return new WaitForSeconds(3f);
        // The colour change signals that the box now deals damage.
        gameObject.GetComponent<SpriteRenderer>().color = new Color32(121,00,147,255);
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
    }
}
