/*
 * Follows a target from behind each frame: its yaw eases toward the target's heading while its
 * pitch stays at 26 degrees.
 */
using UnityEngine;

public class MotorCamera : MonoBehaviour {
	
	public Transform target;		//目标
	
	private float m_nSmooth;		//平滑
	private float m_nDistance;		//距离
	private float m_nHeight;		//高度
	private float m_nAngle;
	
	private float yVelocity = 0.1f; // velocity for smoothing
	
	// Use this for initialization
	void Start () 
	{
		m_nSmooth = 0.3f;
		m_nDistance = 1.2f;
		m_nHeight = 1.3f;
		m_nAngle = 26;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(null == target)return;
		camera.fieldOfView = Mathf.Clamp(60, 60, 75);
		
		float yAngle = target.eulerAngles.y;
		float currentYAngle = transform.eulerAngles.y;
		
		// yVelocity is passed by ref and kept between frames, as SmoothDampAngle needs, with a
		// smoothing time of 0.3.
		yAngle = Mathf.SmoothDampAngle( currentYAngle, yAngle, ref yVelocity, m_nSmooth);
		Vector3 position = target.position;
		position += Quaternion.Euler (m_nAngle, yAngle, 0) * new Vector3 (0, 0, -m_nDistance);
		
		//相机看向
		transform.eulerAngles = new Vector3(m_nAngle, yAngle, 0);
		
		// The camera is placed 1.3 above the target and 3.3 units back along its own rotation.
		Vector3 backV = transform.rotation * -Vector3.forward;
		transform.position = target.position + new Vector3(0, m_nHeight, 0) + backV * 3.3f;
	}
}
