// Stand-in for the touch-input asset's Joystick, which can't be had here: a touch button whose
// tapCount the host's touch input sets.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	public int tapCount;
}
