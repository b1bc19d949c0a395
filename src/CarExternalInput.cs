/*
 * Base for input components; Awake caches this object's CarControl for subclasses to drive.
 */
using UnityEngine;

[System.Serializable]
public class CarExternalInput : MonoBehaviour
{
	protected CarControl m_CarControl;

	public virtual void Awake()
	{  
       m_CarControl = GetComponent(typeof(CarControl)) as CarControl;
	}
}
