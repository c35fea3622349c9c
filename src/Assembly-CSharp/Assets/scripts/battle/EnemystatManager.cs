/*
 * Tracks an enemy's hp and attack behaviour; an enabled behaviour means an attack in progress, and
 * hp below 1 deactivates the object.
 */
using UnityEngine;
using TMPro;

public class EnemystatManager : MonoBehaviour
{
    public int hp;
    public Behaviour attacks;
    public void startAttack()
    {

        attacks.enabled = true;
    }
    public bool checkAttack()
    {
        return attacks.enabled;
    }
    // Update is called once per frame
    void Update()
    {
        if (hp < 1)
        {
            gameObject.SetActive(false);
        }

    }
}
