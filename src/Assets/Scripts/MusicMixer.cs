/*
 * Layers four looping tracks into a mix driven by the player's horizontal speed and height. Volume
 * eases toward a target that rises with speed, and height crossfades the kick and sandy tracks
 * toward tribal.
 */
using UnityEngine;

public class MusicMixer : MonoBehaviour {

	private AudioSource baseKick;
	private AudioSource beat;
	private AudioSource sandy;
	private AudioSource tribal;

	private float overallVolume;
	public float baseVolume = 0.3f;
	public float volumeIncrease = 0.01f;
	public float volumeDecay = 0.0001f;
	public GameObject track;

	// Use this for initialization
	void Start () {
		AudioSource[] sources = this.GetComponents<AudioSource> ();
		overallVolume = baseVolume;

		for(int i = 0;i<sources.Length;i++){
			// Matches tracks by clip name and ignores sources with any other name.
			switch(sources[i].clip.name){
			case "basekick":
				baseKick = sources[i];
				baseKick.volume = overallVolume;
				baseKick.Play();
				break;
			case "beat":
				beat = sources[i];
				beat.volume = 0f;
				beat.Play();
				break;
			case "sandy":
				sandy = sources[i];
				sandy.volume = 0f;
				sandy.Play();
				break;
			case "tribal":
				tribal = sources[i];
				tribal.volume = 0f;
				tribal.Play();
				break;
			default:
				break;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(track == null){
			return;
		}
		CharacterController player = track.GetComponent<CharacterController> ();

		Vector3 trackSpeedVector = new Vector3 (player.velocity.x, 0, player.velocity.z);
		float trackSpeed = trackSpeedVector.magnitude;
		float height = 15+track.transform.position.y;
		
		// The target is baseVolume plus (speed/9) squared, so a speed of 9 gives 1.3 with a base
		// of 0.3.
		float volRange = baseVolume + Mathf.Pow(trackSpeed/9,2);
		float change = volumeDecay;
		if(overallVolume < volRange){
			change = volumeIncrease;
		}
		// Exponential easing that rises at volumeIncrease and falls at volumeDecay. For example,
		// 0.3 heading to 1.3 at 0.01 becomes 0.31.
		overallVolume = (1-change) * overallVolume + change * volRange;
		if(overallVolume > 1){
			overallVolume = 1;
		}
		
		// Height is y+15. The kick equals overallVolume at height 2 and reaches zero at 7, while
		// tribal starts at zero at 3.
		baseKick.volume = overallVolume * (7 - height)/5;
		
		// Beat plays only the excess over baseVolume, doubled.
		beat.volume = (overallVolume - baseVolume) * 2;
		
		sandy.volume = overallVolume * (5 - height)/5;

		tribal.volume = overallVolume * (height - 3)/5;
				
	}
}
