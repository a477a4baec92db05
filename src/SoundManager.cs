using UnityEngine;

public class SoundManager : MonoBehaviour {

	public AudioClip trainStartClip, popupClip, trainAccidentClip;

	public void playTrainStartSound()
	{
		play (trainStartClip);
	}
	public void playpopupSound()
	{
		play (popupClip);
	}
	public void playTrainAccidentSound()
	{
		play (trainAccidentClip);
	}
	/// <summary>
	/// The move sound loops on the train's own AudioSource, where Hud started it.
	/// </summary>
	public void stopTrainMoveSound()
	{
		FindObjectOfType<Hud> ().train.GetComponent<AudioSource> ().Stop ();
	}
	void play(AudioClip clip)
	{
		AudioSource source = GetComponent<AudioSource> ();
		source.clip = clip;
		source.Play ();
	}
}
