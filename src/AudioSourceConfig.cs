/*
 * Records the attached AudioSource's authored volume on Awake and registers the source with the
 * audio manager as ambience or effect; sources of other types are not registered.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioSourceConfig : MonoBehaviour 
{
	public AudioType type;
	private float originalVolume;
	// Use this for initialization
	void Awake() {
		AudioSource audioSource = gameObject.GetComponent<AudioSource>();
		originalVolume = audioSource.volume;
		if (type == AudioType.Ambience)
			Main.audioMgr.RegistAmbienceAudio(audioSource);
		if (type == AudioType.Effect)
			Main.audioMgr.RegistEffectAudio(audioSource);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public float getOriginalVolume() {
		return originalVolume;	
	}
}
