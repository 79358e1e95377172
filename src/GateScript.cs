/*
 * Keeps four gate animators frozen from the start and switches them all on together once this
 * object's trigger touches an object tagged "Gate".
 */
using UnityEngine;

public class GateScript : MonoBehaviour {
	public Animator animt1;
	public Animator anim2;
	public Animator anim3;
	public Animator anim4;

	// Use this for initialization
	void Start () 
	{
		animt1.enabled = false;
		anim2.enabled = false;
		anim3.enabled = false;
		anim4.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
	void OnTriggerEnter(Collider obj)
	{
		// Any other tag is ignored, and animators that are already enabled simply stay enabled.
		if(obj.gameObject.tag == "Gate")
		{
			anim2.enabled = true;
			animt1.enabled = true;
			anim3.enabled = true;
			anim4.enabled = true;            
		}
	}
}
