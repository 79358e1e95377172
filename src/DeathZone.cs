using UnityEngine;

/// <summary>
/// Watches for trigger overlaps with objects tagged DeathZone.
/// </summary>
public class DeathZone : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "DeathZone")
        {
        }
    }
}
