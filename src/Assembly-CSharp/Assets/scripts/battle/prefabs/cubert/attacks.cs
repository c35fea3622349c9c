/*
 * When enabled, picks one of four fireball or ground-fire patterns at random and spawns each
 * projectile at the object tagged spawner, which is moved and rotated before every spawn. Three
 * seconds after the last spawn it disables itself, and that disabled state is what
 * EnemystatManager.checkAttack reports as the attack being over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class attacks : MonoBehaviour
{
    public GameObject fireball;
    public GameObject groundfire;
    GameObject spawner;
    private void OnEnable()
    {
        spawner = GameObject.FindWithTag("spawner");
        StartCoroutine(spawnattack());
    }
    public IEnumerator spawnattack()
    {
        // Integer Random.Range excludes its upper bound, so rand is 1 to 4 and every branch can
        // run.
        int rand = Random.Range(1, 5);
        Debug.Log(rand);
        if (rand == 1)
        {
            for (int i = 0; i < 3; i++)
            {
                // Random.Range(0, 3) gives 0, 1 or 2, so after adding 0.5 the lane is 0.5, 1.5 or
                // 2.5, the same rows Battlemovement uses.
                float y = Random.Range(0, 3);
                y = y + 0.5f;
                spawner.transform.position = new Vector3(6.5f, y, 0);
                spawner.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                // Only the position is copied here, so the fireball keeps the prefab's rotation.
                GameObject fire1 = Instantiate(fireball);
                fire1.transform.position = spawner.transform.position;
                yield return new WaitForSeconds(1);
            }
        }
        else if (rand == 2)
        {
            // Twelve fireballs 0.4 seconds apart take 4.8 seconds, before the closing 3-second
            // pause.
            for (int i = 0; i < 12; i++)
            {
                float y = Random.Range(0, 3);
                y = y + 0.5f;
                spawner.transform.position = new Vector3(6.5f, y, 0);
                spawner.transform.rotation = Quaternion.Euler(0f, 0f, 0f);

                GameObject fire1 = Instantiate(fireball);
                fire1.transform.position = spawner.transform.position;
                fire1.transform.rotation = spawner.transform.rotation;
                yield return new WaitForSeconds(0.4f);
            }
        }
        else if (rand == 3)
        {
            for (int i = 0; i < 6; i++)
            {
                // Placed at y 5 and rotated 90 degrees about z, the fireball comes down a column,
                // and x is an integer shifted by half a unit.
                float x = Random.Range(-4, -7);
                x = x - 0.5f;
                spawner.transform.position = new Vector3(x, 5, 0);
                spawner.transform.rotation = Quaternion.Euler(0f, 0f, 90f);

                GameObject fire1 = Instantiate(fireball);
                fire1.transform.position = spawner.transform.position;
                fire1.transform.rotation = spawner.transform.rotation;
                yield return new WaitForSeconds(0.7f);
            }

        }
        else if (rand == 4)
        {
            for (int i = 0; i < 6; i++)
            {
                float y = Random.Range(0, 3);
                float x = Random.Range(-4, -6);
                y = y + 0.5f;
                x = x - 0.5f;
                spawner.transform.position = new Vector3(x, y, 0);
                spawner.transform.rotation = Quaternion.Euler(0f, 0f, 0f);

                // Ground fire is placed on a random cell, with the row taken the same way as the
                // fireball lanes.
                GameObject fire1 = Instantiate(groundfire);
                fire1.transform.position = spawner.transform.position;
                fire1.transform.rotation = spawner.transform.rotation;
                yield return new WaitForSeconds(0.4f);
            }
        }
        // Disabling after this pause makes checkAttack return false, which lets Battlemanager end
        // this enemy's turn.
        yield return new WaitForSeconds(3);
        enabled = false;
    }

}
