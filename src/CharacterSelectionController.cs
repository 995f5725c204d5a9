/*
 * Drives a character carousel. Stepping left or right plays a click when sound effects are on,
 * stores the index in GameDataManager, updates the counter and name labels, aims the camera at
 * that character's x position and switches the menu's avatar. OnEnable restores the saved index
 * and places the camera there directly, while Update eases it toward later targets.
 */
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Character selection behaviour copntroller.
/// </summary>
public class CharacterSelectionController : SerializedMonoBehaviour {

	public Text counter;
	public Text name;
	private int characterIndex;
	/// <summary>
	/// The camera position reference.
	/// </summary>
	public GameObject cameraPosition;
	/// <summary>
	/// Entries are picked by position through ElementAt, so characterNames must list the names in
	/// the same order as this dictionary enumerates.
	/// </summary>
	public Dictionary<Avatars, GameObject> characters = new Dictionary<Avatars, GameObject>();
	public List<string> characterNames = new List<string>();

	private Vector3 currentCameraPosition;
	private Vector3 nextCameraPosition;
	void OnEnable () {
		characterIndex = GameDataManager.instance.characterIndex;
		// The counter is one-based: index 0 of six characters shows 1/6.
		counter.text = (characterIndex+1).ToString() + "/" + characters.Count.ToString();
		name.text = this.characterNames[characterIndex];
		cameraPosition.transform.position = new Vector3( characters.ElementAt(characterIndex).Value.transform.position.x, cameraPosition.transform.position.y, cameraPosition.transform.position.z);
		currentCameraPosition = cameraPosition.transform.position;
		nextCameraPosition = currentCameraPosition;
	}

	void Update () {
		// Each frame covers 20% of the remaining gap, so a 10-unit gap shrinks to 8, then 6.4,
		// approaching the target without a fixed duration.
		cameraPosition.transform.position = Vector3.Lerp(cameraPosition.transform.position,nextCameraPosition,0.2f); 
	
	}

	public void PreviousCharacter () {
		
		// At index 0 nothing happens, so the carousel stops at the first character instead of
		// wrapping around.
		if (this.characterIndex > 0) {
			if(AudioManager.instance.audioData.isSFXOn){
				AudioManager.instance.PlaySFX(AudioManager.instance.click);
			}
			this.characterIndex -= 1;
			GameDataManager.instance.characterIndex = characterIndex;
			this.SetNextPosition ();
			SetChracter();
		}
	}

	public void NextCharacter () {
		
		if (this.characterIndex < this.characters.Count-1) {
			if(AudioManager.instance.audioData.isSFXOn){
				AudioManager.instance.PlaySFX(AudioManager.instance.click);
			}
			this.characterIndex += 1;
			GameDataManager.instance.characterIndex = characterIndex;
			this.SetNextPosition ();
			SetChracter();
		}
	}

	/// <summary>
	/// Sets the camera position for the next avatar.
	/// </summary>
	private void SetNextPosition () {
		// Only x changes; the camera keeps its own height and depth.
		nextCameraPosition = new Vector3( characters.ElementAt(characterIndex).Value.transform.position.x, cameraPosition.transform.position.y, cameraPosition.transform.position.z);
		counter.text = (characterIndex+1).ToString() + "/" + characters.Count.ToString();
		name.text = this.characterNames[characterIndex];
	}

	private void SetChracter () {
		// Keys with no matching case leave the menu's avatar unchanged.
		switch( characters.ElementAt(characterIndex).Key )
			{
			case Avatars.REGULAR_BOY:
			MenuManager.instance.BoyToggle ();
				break;
			case Avatars.REGULAR_GIRL:
			MenuManager.instance.GirlToggle ();
				break;
			case Avatars.THIN_MAN_3:
			MenuManager.instance.ThinMan3Toggle ();
				break;
			case Avatars.SLIM_MAN_3:
			MenuManager.instance.SlimMan3Toggle ();
				break;
            	case Avatars.FAT_GIRL:
			MenuManager.instance.FatGirlToggle ();
				break;
			case Avatars.SLIM_GIRL:
			MenuManager.instance.SlimGirlToggle ();
				break;
			default:
				break;
		}
	}
}
