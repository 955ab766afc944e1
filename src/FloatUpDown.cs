/*
 * Bobs the object up and down along local y around its start position at speed units per second,
 * reversing once it passes dis above or below the start.
 */
using UnityEngine;

public class FloatUpDown : MonoBehaviour {
    bool isTurn = false;
    Vector3 oldlocalPos;
    Vector3 newlocalPos;
    public float dis = 100;
    public int speed = 20;
	void Start ()
    {
        oldlocalPos = transform.localPosition;
        newlocalPos = oldlocalPos;
	}
	
    // Update is called once per frame
    void Update()
    {
        // With defaults speed 20 and dis 100, the first downward leg takes about 5 seconds and
        // each full leg after that about 10.
        if (isTurn)
        {
            newlocalPos.y += speed * Time.deltaTime;
            transform.localPosition = newlocalPos;
            if (newlocalPos.y - oldlocalPos.y > dis)
            {
                isTurn = false;
            }
        }
        else
        {
            newlocalPos.y -= speed * Time.deltaTime;
            transform.localPosition = newlocalPos;
            if (newlocalPos.y - oldlocalPos.y < -dis)
            {
                isTurn = true;
            }
        }
    }
}
