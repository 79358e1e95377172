using UnityEngine;

public class DeleHistory : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Wipes every saved preference each time this object starts, including TotalScore and all
        // unlock keys, so every car locks again.
        PlayerPrefs.DeleteAll();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
