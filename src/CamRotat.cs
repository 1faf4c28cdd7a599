using UnityEngine;

public class CamRotat : MonoBehaviour {

	public Transform TargetPos;
	public float Speed = 7.5f;
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Speed is in degrees per second around the world up axis through TargetPos, so the orbit
        // rate does not depend on frame rate.
        transform.RotateAround (TargetPos.position, Vector3.up, Speed * Time.deltaTime);  
	}
}
