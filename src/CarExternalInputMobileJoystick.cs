/*
 * Turns on-screen joystick buttons or device tilt into driving input for the CarControl cached by
 * the base Awake. Start reads the Steering preference. A value of 1 hides the gas button and tilt
 * graphics and steers with left and right buttons at constant full throttle. Any other value hides
 * those buttons and steers by tilt, with a gas button. Each frame while getInput is true, Update
 * builds targets, eases steering and throttle toward them, and writes brake, gear and fire
 * directly.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CarExternalInputMobileJoystick : CarExternalInput
{
	public Joystick gasButton;
	public Joystick brakeButton;
	public Joystick fireButton;
	public Joystick leftButton;
	public Joystick rightButton;

	public float steerSpeed = 4.0f;
	public float throttleSpeed = 3.0f;
	
	
	private float m_targetSteer;
	private float m_targetThrottle;
	private float m_targetBrake;
	private int m_targetGear;
	private float m_targetFire;
	private float m_nextThrottleTime;

	public bool getInput;
	public bool tiltControl = true;
	public GameObject tiltDisplay;
	public GameObject tiltBG;
	
	public Camera GuiCam;
	public int highSensitivity ;
	public override void Awake() {
		base.Awake();
		highSensitivity = PlayerPrefs.GetInt("TiltSensitivity");
	} 
    public virtual void Start(){
		GuiCam =  GameObject.Find("GuiCam").camera;
		tiltDisplay = GameObject.Find("GuiCam/tiltDisplay");
		tiltBG = GameObject.Find("GuiCam/tiltBG");
		if(PlayerPrefs.GetInt("Steering") == 1)
		{
			tiltControl = false;
			gasButton.gameObject.SetActive(false);
			tiltBG.gameObject.SetActive(false);
			tiltDisplay.gameObject.SetActive(false);
		}else{
			tiltControl = true;
			leftButton.gameObject.SetActive(false);
			rightButton.gameObject.SetActive(false);

			// Both tilt graphics sit at the bottom centre of the GUI camera's view, one unit in
			// front of it.
			tiltBG.transform.position = GuiCam.ViewportToWorldPoint(new Vector3(0.5f,0.1f,1));
			tiltDisplay.transform.position = GuiCam.ViewportToWorldPoint(new Vector3(0.5f , 0.1f,1));
		}
	}
	
	
	public virtual void Update()
	{
		if(getInput){
			
			if (tiltControl)
			{
				m_targetSteer = Input.acceleration.x; //Accelerometer information
				// A tilt x of 0.4 becomes 0.2 when the sensitivity preference is 1 and 0.1 for any
				// other value.
				if(highSensitivity == 1)
					m_targetSteer /= 2;
				else
					m_targetSteer /= 4;
				if(gasButton.tapCount > 0)
				{
					m_targetThrottle = 1;
				}
				else
					m_targetThrottle = 0;
				
			}
			else
			{
				m_targetThrottle = 1;
				m_targetSteer = 0;
				if(leftButton.tapCount > 0)
				{
					m_targetSteer = -.5f;
				}
				if(rightButton.tapCount > 0)
				{
					m_targetSteer = .5f;
				}
			}
			m_targetBrake = 0;
			if(brakeButton.tapCount > 0)
			{
				// Below speed 5 the brake button sets throttle to -1, overriding the throttle
				// chosen above.
				if(rigidbody.velocity.magnitude >= 5)
				         m_targetBrake = 1;//car is moving forwards
				else 
					m_targetThrottle = -1;//car is not moving forwards so brake is reverse
				
			}
			
			if(fireButton.tapCount > 0){
				m_targetFire = 1;
			}else{
				m_targetFire = 0;
			}
			
			m_targetGear = 1;
			
			// With steerSpeed 4, steering changes by at most 4 units per second, so going from 0
			// to 1 takes 0.25 seconds.
			m_CarControl.steerInput = Mathf.MoveTowards(m_CarControl.steerInput,m_targetSteer,steerSpeed * Time.deltaTime);
			m_CarControl.motorInput = Mathf.MoveTowards(m_CarControl.motorInput,m_targetThrottle,throttleSpeed * Time.deltaTime);
			m_CarControl.brakeInput = m_targetBrake;
			m_CarControl.gearInput = m_targetGear;
			m_CarControl.fireInput = m_targetFire;
			
			m_CarControl.handbrakeInput = 0;
			
			if(tiltControl)
				tiltDisplay.transform.position = GuiCam.ViewportToWorldPoint(new Vector3(0.5f + m_CarControl.steerInput*.155f, 0.1f ,1));
		}
	}
	
	
}
