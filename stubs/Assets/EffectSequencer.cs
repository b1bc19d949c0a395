// Stand-in for the effects asset's EffectSequencer, which can't be had here: the script of the
// explosion prefabs; it plays nothing.
using UnityEngine;

public class EffectSequencer : MonoBehaviour
{
}
