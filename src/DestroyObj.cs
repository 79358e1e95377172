using UnityEngine;

/// <summary>
/// Replaces this object with DVersion when the player touches it.
/// </summary>
public class DestroyObj : MonoBehaviour
{
    public GameObject DVersion;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            // The replacement takes this object's exact position and rotation, so the swap looks
            // seamless.
            Instantiate(DVersion, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
}
