/*
 * While the base layer is in the LED_REPEAT state, the Animator's speed is set to a random value
 * between 0.1 and 2.5 every frame.
 */
using UnityEngine;

public class TSRandAniSpeed : MonoBehaviour {

	public Animator anim;
	private AnimatorStateInfo animatorInfo;

	void Start()
	{
		anim = GetComponent<Animator>();
	}

	void Update()
	{
		animatorInfo = anim.GetCurrentAnimatorStateInfo(0);
		if (animatorInfo.IsName ("LED_REPEAT")) {
			anim.speed = Random.Range (0.1f, 2.5f);
		}
	}
}
