/*
 * Runs a turn-based battle. Start spawns two enemies from Resources, labels their selection
 * buttons and queues them ahead of the player in TurnOrder. Update then polls the entry at index
 * turn every frame. On an enemy entry it starts that enemy's attack through EnemystatManager and
 * waits until the attack disables itself. On the player entry it drives the menus, whose button
 * handlers hurt an enemy or pass and then advance the turn through nextturn, while done, attacked,
 * deathtoall and errorsaver carry state between frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class Battlemanager : MonoBehaviour
{
    /// <summary>
    /// After Start this holds index 0 cubert, 1 test and 2 the player, and hurt(n) uses n as an
    /// index into it.
    /// </summary>
    List<GameObject> TurnOrder = new List<GameObject>();
    int turn;
    bool attacked = false;
    public GameObject player;
    bool deathtoall;
    bool done;
    public GameObject fightbutton;
    public GameObject pointer;
    public GameObject battlemenu;
    public GameObject fightmenu;
    public GameObject enem1d;
    public GameObject enem2d;
    bool errorsaver;

    // Start is called before the first frame update
    void Start()
    {
        Vector3 pos = new Vector3(5.5f, 0.5f, 0f);
        Vector3 pos2 = new Vector3(5.5f, 2.5f, 0f);
        var enemy1 = Resources.Load("enemy/cubert", typeof(GameObject));
        TurnOrder.Add(Instantiate(enemy1, pos, Quaternion.identity) as GameObject);
        enem1d.GetComponentsInChildren<TMP_Text>()[0].text = "<align=\"right\">" + enemy1.name;
        enem1d.GetComponentInChildren<TMP_Text>().gameObject.SetActive(false);
        var enemy2 = Resources.Load("enemy/test", typeof(GameObject));
        TurnOrder.Add(Instantiate(enemy2, pos2, Quaternion.identity) as GameObject);
        enem2d.GetComponentsInChildren<TMP_Text>()[0].text = "<align=\"right\">" + enemy2.name;
        enem2d.GetComponentInChildren<TMP_Text>().gameObject.SetActive(false);
        TurnOrder.Add(player);
        EventSystem.current.SetSelectedGameObject(fightbutton);
        battlemenu.SetActive(false);
        fightmenu.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Any entry not tagged Player is read as an enemy through EnemystatManager.
        if (TurnOrder[turn].tag == "Player")
        {
            // Both enemy labels are hidden every frame, so in the fight menu only the selected
            // button's label, shown again below, stays visible.
            enem2d.transform.GetChild(0).gameObject.SetActive(false);
            enem1d.transform.GetChild(0).gameObject.SetActive(false);
            // done is set by a finished player action, and the turn stays the player's while Fight
            // waits, so this branch keeps the menu hidden and sets deathtoall.
            if (done == true)
            {
                battlemenu.SetActive(false);

                deathtoall = true;
                return;
            }
            // deathtoall is cleared only when an enemy starts an attack, so if every enemy turn is
            // skipped for hp below 1, the player turn returns with done reset and the application
            // quits.
            if (deathtoall == true)
            {
                Application.Quit();
            }
            if (fightmenu.activeSelf == true)
            {
                // errorsaver, set by fight(), selects enem1d once, on the first frame the fight
                // menu is active.
                if (errorsaver)
                {
                    EventSystem.current.SetSelectedGameObject(enem1d);
                    errorsaver = false;
                    Debug.Log(EventSystem.current.currentSelectedGameObject.GetComponentInChildren<TMP_Text>().gameObject.name);

                }
                EventSystem.current.currentSelectedGameObject.transform.GetChild(0).gameObject.SetActive(true);
                Debug.Log("good");
                return;
            }
            Debug.Log("wrong");

            // Needs a current selection: the pointer keeps its x and takes the selected button's
            // y.
            pointer.transform.position = new Vector3(pointer.transform.position.x, EventSystem.current.currentSelectedGameObject.transform.position.y, 0f);
            battlemenu.SetActive(true);

        }
        else
        {
            done = false;
            // While the attack behaviour is enabled nothing happens, so the turn waits for the
            // attack to switch itself off.
            if (TurnOrder[turn].gameObject.GetComponent<EnemystatManager>().checkAttack() == false)
            {
                // On the first frame the attack starts and attacked is set, later frames wait, and
                // the frame after the attack ends advances the turn; an enemy with hp below 1 is
                // skipped at once.
                if (attacked == true || TurnOrder[turn].gameObject.GetComponent<EnemystatManager>().hp < 1)
                {
                    attacked = false;
                    nextturn();
                    return;
                }
                TurnOrder[turn].gameObject.GetComponent<EnemystatManager>().startAttack();
                deathtoall = false;
                attacked = true;
            }
        }
    }
    void nextturn()
    {
        EventSystem.current.SetSelectedGameObject(fightbutton);
        // Wraps from the last index to 0, so with three entries turn 2 becomes 0.
        if (turn >= TurnOrder.Count - 1)
        {
            turn = 0;
            return;
        }
        turn++;
    }
    IEnumerator Fight()
    {
        player.GetComponent<SpriteRenderer>().color = Color.black;
        yield return new WaitForSeconds(3);
        player.GetComponent<SpriteRenderer>().color = Color.red;
        done = true;
        nextturn();

    }
    public void openfightmenu()
    {
        battlemenu.SetActive(false);
        Debug.Log("checkpoint");
        fightmenu.SetActive(true);
        Debug.Log("rahhh");
        EventSystem.current.SetSelectedGameObject(enem1d);

    }
    public void fight()
    {
        errorsaver = true;
        EventSystem.current.SetSelectedGameObject(enem1d);

        openfightmenu();


    }
    public void pass()
    {
        done = true;

        battlemenu.SetActive(false);
        nextturn();
    }
    public void hurt1()
    {
        hurt(0);
    }
    public void hurt2()
    {
        hurt(1);
    }


    public void hurt3()
    {
        hurt(2);
    }
    /// <summary>
    /// The hit entry stays in TurnOrder even after EnemystatManager deactivates it.
    /// </summary>
    void hurt(int enemy)
    {
        TurnOrder[enemy].GetComponent<EnemystatManager>().hp -= 1;
        fightmenu.SetActive(false);
        done = true;
        StartCoroutine(Fight());
    }
}
