using UnityEngine;
using System.Collections;

public class santamovementscript : MonoBehaviour {

	public Transform[] RandomPosition;
	public Transform Target;
	float Distance;
	public Animator anim;
	private Vector3 angle;
	bool Flags = true;

	void Start ()
	{
		Target = RandomPosition [0];
		transform.LookAt (Target.position);
	}

	void Update () 
	{
		Distance = Vector3.Distance (transform.position, Target.position);

		// Flags stays false until the coroutine ends, so only one pause runs per arrival.
		if (Distance <= 1 && Flags)
		{
			StartCoroutine (PickRandomTarget ());
			Flags = false;
		}
	}

	public IEnumerator PickRandomTarget()
	{
		// Int Random.Range excludes its maximum, so Temp is 1 to RandomPosition.Length; 0 is the
		// idle reset.
		int Temp = Random.Range (1, RandomPosition.Length + 1);
		anim.SetInteger ("Action", Temp);
		yield return new WaitForSeconds (2.0f);

		Target = RandomPosition [Random.Range (0, RandomPosition.Length)];
		transform.LookAt (Target.position);
		anim.SetInteger ("Action", 0);
		Flags = true;
	}
}
