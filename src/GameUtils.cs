/*
 * Static helpers that play a clip on a given AudioSource, load a clip by name from Resources, and
 * spawn a short-lived effect prefab at a position; a missing source, clip or prefab makes the call
 * do nothing.
 */
using UnityEngine;

public class GameUtils : MonoBehaviour {
	
	/// <summary>
	/// 播放音效.
	/// </summary>
	/// <param name="audio">Audio.</param>
	/// <param name="clip">Clip.</param>
	public static void PlaySound(AudioSource audio,AudioClip clip){
		
		if (audio != null && clip != null) {
			audio.clip = clip;
			audio.Play();
		}
		
	}
	
	/// <summary>
	/// 播放资源音效
	/// </summary>
	/// <param name="audio">Audio.</param>
	/// <param name="soundName">Sound name.</param>
	public static void PlayResSound(AudioSource audio,string soundName){
		
		if (audio == null) {
			return;
		}
		
		// soundName is appended to Prefabs/audio/ inside a Resources folder, so hit loads
		// Prefabs/audio/hit.
		AudioClip clip = Resources.Load ("Prefabs/audio/"+soundName,typeof(AudioClip)) as AudioClip;
		
		if (clip == null) {
			return;
		}
		
		audio.clip = clip;
		audio.Play ();
	}
	
	/// <summary>
	/// 创建特效
	/// </summary>
	/// <param name="position">Position.</param>
	public static void CreatePa(Vector3 position){
		
		GameObject prefabPa = Resources.Load ("Prefabs/pa") as GameObject;
		
		if (prefabPa == null) {
			return;
		}
		
		
		GameObject pa = Instantiate(prefabPa,position,Quaternion.identity) as GameObject;
		
		// The effect instance removes itself after 0.15 seconds.
		Destroy(pa,0.15f);
		
	}
	
}
