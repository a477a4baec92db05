using UnityEngine;
using System.Collections;

public class trainLights : MonoBehaviour {

	public GameObject[] Lights;
	public float WaitValue;
	public bool random;

	int roll;
	int step;
	bool[] LightActive;
	bool Switch = true;

	void Start () 
	{
		LightActive = new bool[Lights.Length];
		for (int a = 0; a < Lights.Length; a++)
		{
			LightActive [a] = false;
		}

		if (random)
		{
			StartCoroutine (RandomLight ());
		} 
		else
		{
			StartCoroutine (SequentialLight ());	
		}
	}
	
	void Update () {
	
	}

	public IEnumerator SequentialLight()
	{
		while (true) 
		{
			Lights [step % Lights.Length].SetActive (true);
			// (step + Length - 1) % Length is the previous index without going negative; with 4
			// lights and step = 0, light 3 turns off.
			Lights [(step + (Lights.Length - 1)) % Lights.Length].SetActive (false);
			step++;

			yield return new WaitForSeconds (WaitValue);
		}
	}

	public IEnumerator RandomLight()
	{
		while (true) 
		{
			roll = Random.Range (0, 100);

			if (roll > 30 && !LightActive [step % Lights.Length])
			{
				Lights [step % Lights.Length].SetActive (true);
			}
			else {
				Lights [step % Lights.Length].SetActive (false);
			}

			// All flags flip together, so every other step switches the chosen light off whatever
			// roll is.
			for (int j = 0; j < LightActive.Length; j++)
			{
				LightActive [j] = !LightActive [j];
			}

			step++;

			yield return new WaitForSeconds (WaitValue);
		}	
	}

	public IEnumerator SwitchLights()
	{
		while (true)
		{
			Switch = !Switch;

			for (int i = 0; i < Lights.Length; i++)
			{
				Lights [i].SetActive (Switch);
			}

			yield return new WaitForSeconds (WaitValue);
		}
	}
}
