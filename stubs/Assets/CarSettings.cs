// Stand-in for the vehicle-physics asset's CarSettings, which can't be had here: the flags that
// the game's scripts read and set.
using UnityEngine;

public class CarSettings : MonoBehaviour
{
	public bool isPlayer;
	public bool externalInput;
	public bool tc = true;
}
