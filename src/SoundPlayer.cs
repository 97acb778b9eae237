/*
 * Plays clips from acs on one of the object's AudioSources, recording the last loop flag and
 * source so a looping sound can be stopped later.
 */
using UnityEngine;
public class SoundPlayer : MonoBehaviour {
	public AudioClip[] acs;
	AudioSource[] audios;
	public bool IsLoop;
	public int index;
	// Use this for initialization
	void Start () {
		audios = GetComponents<AudioSource>();
	}
	/// <summary>
	/// Index picks the clip and index the source, so PlaySound(7, false, 1) plays clip 7 on the
	/// second source.
	/// </summary>
	public void PlaySound(int Index, bool loop=false,int index=0){
		IsLoop = loop;
		this.index = index;
		audios[index].clip = acs[Index];
		audios[index].loop = loop;
		audios[index].Play();
	}
	public void CloseSound(int index=0){
		audios[index].Stop();
	}
}
