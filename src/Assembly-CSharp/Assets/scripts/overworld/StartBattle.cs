using UnityEngine;
using UnityEngine.SceneManagement;

public class StartBattle : MonoBehaviour
{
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
        // Any collider entering loads the battle. "battle1" must be in the build's scene list.
        SceneManager.LoadSceneAsync("battle1");
    }
}
