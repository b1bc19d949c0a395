// Stand-in for the vehicle-physics asset's CameraControl, which can't be had here: it keeps its
// targets and the view that it was switched to.
using UnityEngine;

public class CameraControl : MonoBehaviour
{
	public Transform Target;
	public Transform Target2;
	public int view;

	public void SwitchTo(int newView)
	{
		view = newView;
	}
}
