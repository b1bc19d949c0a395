// Stand-in for the vehicle-physics asset's CarVisuals, which can't be had here: a behaviour that
// the game switches on; it draws nothing.
using UnityEngine;

public class CarVisuals : MonoBehaviour
{
}
