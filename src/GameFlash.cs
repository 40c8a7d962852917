using UnityEngine;
using System.Collections;

public class GameFlash : MonoBehaviour {
	
	public Sprite[] flashes;
	
	private Vector3[] position = new Vector3[]{new Vector3(0.699f,0.187f,0),new Vector3(0.94f,0.016f,0)};
	
	public void MuzzleFlash(int  weaponIndex){
		
		// Only GUN and PAO have a flash: GUN maps to slot 0, PAO to slot 1; lower indices would go
		// out of range.
		transform.localPosition = position [weaponIndex - GameData.GUN];
		
		GetComponent<SpriteRenderer>().sprite = flashes [weaponIndex - GameData.GUN];
		
		StartCoroutine(HideObj(0.1f));
		
	}
	
	/// <summary>
	/// Deactivates the flash object after the delay so each shot shows it briefly.
	/// </summary>
	IEnumerator HideObj(float seconds){
		
		yield return new WaitForSeconds(seconds);
		
		gameObject.SetActive(false);
	}

}
