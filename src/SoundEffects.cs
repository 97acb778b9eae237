/*
 * Plays clips[Index] on this object's AudioSource, replacing the clip it had before.
 */
using UnityEngine;

public class SoundEffects : MonoBehaviour {

	public AudioClip[] clips;
	AudioSource audio;

	void Start () {
	
		audio = GetComponent<AudioSource>();

	}

	public void PlaySound(int Index){

		audio.clip = clips[Index];

		audio.Play();

	}
}
