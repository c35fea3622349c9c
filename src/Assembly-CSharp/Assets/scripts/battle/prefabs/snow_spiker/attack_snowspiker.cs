/*
 * When enabled, picks one of three iceball patterns at random, spawning each iceball at the object
 * tagged spawner after moving and rotating it. It then waits three seconds and disables itself,
 * which EnemystatManager.checkAttack reads as the end of the attack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class attack_snowspiker : MonoBehaviour
{
    public GameObject iceball;
    GameObject spawner;
    private void OnEnable()
    {
        spawner = GameObject.FindWithTag("spawner");
        StartCoroutine(spawnattack());
    }

    public IEnumerator spawnattack()
    {
        // The upper bound is excluded, so rand is 1, 2 or 3.
        int rand = Random.Range(1, 4);
        Debug.Log(rand);
        if (rand == 1)
        {
            for (int i = 0; i < 6; i++)
            {
                // The lane is 0, 1 or 2 plus 0.5, giving rows 0.5, 1.5 or 2.5.
                float y = Random.Range(0, 3);
                y = y + 0.5f;
                spawner.transform.position = new Vector3(6.5f, y, 0);
                spawner.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                GameObject ice1 = Instantiate(iceball);
                ice1.transform.position = spawner.transform.position;
                yield return new WaitForSeconds(1);
            }
        }
        else if (rand == 2)
        {
            // Twenty-four iceballs 0.4 seconds apart take 9.6 seconds of spawning.
            for (int i = 0; i < 24; i++)
            {
                float y = Random.Range(0, 3);
                y = y + 0.5f;
                spawner.transform.position = new Vector3(6.5f, y, 0);
                spawner.transform.rotation = Quaternion.Euler(0f, 0f, 0f);

                GameObject ice1 = Instantiate(iceball);
                ice1.transform.position = spawner.transform.position;
                ice1.transform.rotation = spawner.transform.rotation;
                yield return new WaitForSeconds(0.4f);
            }
        }
        else if (rand == 3)
        {
            for (int i = 0; i < 12; i++)
            {
                float x = Random.Range(-4, -7);
                x = x - 0.5f;
                // At y 5 with a 90-degree rotation, the iceball travels down a column instead of
                // across a row.
                spawner.transform.position = new Vector3(x, 5, 0);
                spawner.transform.rotation = Quaternion.Euler(0f, 0f, 90f);

                GameObject ice1 = Instantiate(iceball);
                ice1.transform.position = spawner.transform.position;
                ice1.transform.rotation = spawner.transform.rotation;
                yield return new WaitForSeconds(0.7f);
            }

        }
        yield return new WaitForSeconds(3);
        // Disabling the behaviour is the signal Battlemanager waits for before advancing the turn.
        enabled = false;
    }
}
