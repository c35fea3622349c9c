using UnityEngine;

public class moveiceball : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Half the fireball's speed: 3.25 units per second.
        gameObject.transform.Translate(new Vector3(-6.5f, 0, 0) * (Time.deltaTime/2));
        Destroy(gameObject, 10);
    }
}
