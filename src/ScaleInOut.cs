/*
 * Pulses the object's local scale each frame while enableScript is true. x shrinks by scaleOffset
 * until it drops below 1, then grows until it exceeds scale, and y follows by the same step or a
 * tenth of it. When enableScript is false, the scale is forced to one every frame.
 */
using UnityEngine;

public class ScaleInOut : MonoBehaviour
{
    public bool enableScaleY;
    bool isTurn = false;
    Vector3 oldlocalScale;
    Vector3 newlocalScale;
    public float scale = 1.2f;
    public float scaleOffset = 0.002f;
    public int speed = 20;
    public bool enableScript = true;

    // Use this for initialization
    void Start ()
    {
        oldlocalScale = transform.localScale;
        newlocalScale = oldlocalScale;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (enableScript)
        {
            // Steps are per frame, and speed is never read. With defaults and a start scale of 1,
            // x first drops to 0.998 and turns, then needs about 101 frames to pass 1.2.
            if (isTurn)
            {
                newlocalScale.x += scaleOffset;

                if (enableScaleY)
                {
                    newlocalScale.y += scaleOffset;
                }
                else
                {
                    // With y scaling off, y still moves, but only a tenth as far as x.
                    newlocalScale.y += scaleOffset / 10;
                }
                transform.localScale = newlocalScale;
                if (newlocalScale.x > scale)
                {
                    isTurn = false;
                }
            }
            else
            {
                newlocalScale.x -= scaleOffset;

                if (enableScaleY)
                {
                    newlocalScale.y -= scaleOffset;
                }
                else
                {
                    newlocalScale.y -= scaleOffset / 10;
                }
                transform.localScale = newlocalScale;
                if (newlocalScale.x < 1f)
                {
                    isTurn = true;
                }
            }
        }
        else
        {
            // newlocalScale is left unchanged, so turning the script back on resumes from the last
            // pulse value.
            transform.localScale = Vector3.one;
        }
    }
}
