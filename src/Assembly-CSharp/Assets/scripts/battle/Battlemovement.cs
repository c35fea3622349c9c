/*
 * Snaps the object every frame to one of nine cells, x from -6.5 to -4.5 and y from 0.5 to 2.5,
 * according to which W, A, S and D keys are held, and returns it to the centre cell when none are
 * held.
 */
using UnityEngine;

public class Battlemovement : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Diagonal pairs are tested before single keys so that W with A reaches the corner (-6.5,
        // 2.5) instead of stopping at the W cell; with opposite keys held, the earlier test wins,
        // so W beats S.
        if (Input.GetKey("w") && Input.GetKey("a"))
        {
            transform.position = new Vector3(-6.5f, 2.5f, 0f);
            return;
        }
        if (Input.GetKey("a") && Input.GetKey("s"))
        {
            transform.position = new Vector3(-6.5f, 0.5f, 0f);
            return;
        }
        if (Input.GetKey("d") && Input.GetKey("s"))
        {
            transform.position = new Vector3(-4.5f, 0.5f, 0f);
            return;
        }
        if (Input.GetKey("d") && Input.GetKey("w"))
        {
            transform.position = new Vector3(-4.5f, 2.5f, 0f);
            return;
        }
        if (Input.GetKey("w"))
        {
            transform.position = new Vector3(-5.5f, 2.5f, 0f);
            return;
        }
        if (Input.GetKey("a"))
        {
            transform.position = new Vector3(-6.5f, 1.5f, 0f);
            return;
        }
        if (Input.GetKey("s"))
        {
            transform.position = new Vector3(-5.5f, 0.5f, 0f);
            return;
        }
        if (Input.GetKey("d"))
        {
            transform.position = new Vector3(-4.5f, 1.5f, 0f);
            return;
        }
        // With no key held the object rests at the centre cell (-5.5, 1.5).
        transform.position = new Vector3(-5.5f, 1.5f, 0f);
    }
}
