// Stand-in for the bought car camera asset: a Behaviour that can be switched off, and no more.
using UnityEngine;

public class RCC_Camera : Behaviour
{
}
