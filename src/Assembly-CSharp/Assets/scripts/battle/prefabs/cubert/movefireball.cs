using UnityEngine;

public class movefireball : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Moves 6.5 units per second along local -x, so the spawn rotation sets the direction.
        gameObject.transform.Translate(new Vector3(-6.5f, 0, 0) * Time.deltaTime);
        Destroy(gameObject, 5);
    }
}
