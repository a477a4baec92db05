using UnityEngine;
using System.Collections;

public class santamovementscript : MonoBehaviour {

	public Transform[] RandomPosition;
	public Transform Target;
	float Distance;
	public Animator anim;
	private Vector3 angle;
	bool canAct = true;

	void Start ()
	{
		Target = RandomPosition [0];
		transform.LookAt (Target.position);
	}

	void Update () 
	{
		Distance = Vector3.Distance (transform.position, Target.position);

		// canAct stays false until the coroutine ends, so only one pause runs per arrival.
		if (Distance <= 1 && canAct)
		{
			StartCoroutine (PickRandomTarget ());
			canAct = false;
		}
	}

	public IEnumerator PickRandomTarget()
	{
		// Int Random.Range excludes its maximum, so the action is 1 to RandomPosition.Length; 0 is the
		// idle reset.
		anim.SetInteger ("Action", Random.Range (1, RandomPosition.Length + 1));
		yield return new WaitForSeconds (2.0f);

		Target = RandomPosition [Random.Range (0, RandomPosition.Length)];
		transform.LookAt (Target.position);
		anim.SetInteger ("Action", 0);
		canAct = true;
	}
}
