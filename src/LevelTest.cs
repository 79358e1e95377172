using UnityEngine;

public class LevelTest : MonoBehaviour
{
    int count;
    bool check;
    bool check1;
    bool check2;
    /// <summary>
    /// Public fields are serialized by Unity, so these are assigned in the Inspector.
    /// </summary>
    public GameObject Right;
    public GameObject Left;
    public GameObject obj1;
    public GameObject Center;
    // Start is called before the first frame update
    void Start()
    {


    


    }

    // Update is called once per frame
    void Update()
    {
    }
}
