/*
 * Spins the object about its local z axis while the component is enabled.
 */
using UnityEngine;

public class Rotating : MonoBehaviour
{
    Vector3 rotateVec;
    bool rotateEnable;
    public float speed = 0.001f;
    void OnEnable()
    {
        rotateEnable = true;
    }
    void OnDisable()
    {
        rotateEnable = false;
    }


    // Use this for initialization
    void Start ()
    {
        // Angles are captured once, so each frame overwrites any rotation set elsewhere.
        rotateVec = transform.localEulerAngles;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (rotateEnable)
        {
            // Subtracts speed degrees per frame, so the spin rate depends on frame rate.
            rotateVec.z -= speed;
            transform.localEulerAngles = rotateVec;
        }
	}
}
