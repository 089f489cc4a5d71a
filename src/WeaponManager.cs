/*
 * Builds a two-slot weapon list from the saved player profile and swaps the active weapon object
 * on key presses or UI calls. Awake fills allWeapons and the parallel indexes list used for icons.
 * Start shows slot 0 after a short delay. Every later change runs through the SwitchWeapons
 * coroutine, which blocks further switching through canSwitch until its delay ends. A grenade
 * throw switches to slot 1, and then DoneSwitching and SwitchBack return to slot 0 once that
 * switch completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent (typeof (AudioSource))]
public class WeaponManager : MonoBehaviour
{
	
	[HideInInspector]
	public WeaponScript SelectedWeapon;
	
	public int index;
	
	public AudioClip takeInAudio;
	
	public List<WeaponScript> allWeapons;
	
	public List<WeaponScript> allWeaponsWeCanHave;
	
	
	public PlayerInfo playerInfo;
	
	
	GameObject defaultPrimaryWeap;
	
	GameObject defaultSecondaryWeap;
	
	[HideInInspector]
	public WeaponScript[] availableWeapons;
	bool canSwitch;

	public float SwitchTime = 0.5f;
	
	/// <summary>
	/// Holds the allWeaponsWeCanHave position of each allWeapons entry in the same order, and its
	/// values are passed to ChangeIcon.
	/// </summary>
	List<int> indexes = new List<int>();
	
	
	void Awake () 
	{
		string name = PlayerPrefs.GetString("PlayerName");
		
		// The profile is stored under the player name followed by "info".
		string key = name + "info";
		
		playerInfo = PlayerInfo.Deserialize(PlayerPrefs.GetString(key));
		
		allWeapons.Add(allWeaponsWeCanHave[playerInfo.skin]);
		
		allWeapons.Add(allWeaponsWeCanHave[10]);
		
		
		indexes = new List<int>();
		
		
		indexes.Add(playerInfo.skin);
		indexes.Add(10);
		
		
		// GetComponentsInChildren skips inactive objects by default, so the children are enabled
		// briefly to collect every WeaponScript and then disabled again.
		for(int i = 0; i < this.transform.childCount; i++)
		{
			this.transform.GetChild(i).gameObject.SetActive(true);
		}
		
		
		availableWeapons = gameObject.GetComponentsInChildren<WeaponScript>();
		
		for(int i = 0; i < this.transform.childCount; i++)
		{
			this.transform.GetChild(i).gameObject.SetActive(false);
		}
		
		
		for(int i = 0; i < allWeapons.Count; i++)
		{
			allWeapons[i].gameObject.SetActive(false);
		}
		
		
		
		GameObject.FindGameObjectWithTag("reloadButton").GetComponent<ReloadButton>().manager = this;
		
		
		GameObject.FindGameObjectWithTag("granadeButton").GetComponent<GranadeButton>().manager = this;
		
		
		GameObject.FindGameObjectWithTag("granadeButton").GetComponent<GranadeButton>().Refill(allWeaponsWeCanHave[10]);
	}
	
	
	void Start () 
	{
		// TakeFirst runs 0.1 seconds after Start, and until then canSwitch stays false, so
		// switching input is ignored.
		Invoke("TakeFirst", 0.1f);
	}
	
	private void TakeFirst()
	{
		print(allWeapons[0]);
		TakeFirstWeapon(allWeapons[0].gameObject);		
	
	}
	
	/// <summary>
	/// A value of 0 marks a pending grenade throw, and any other value makes DoneSwitching do
	/// nothing; 999 is the idle value.
	/// </summary>
	private int switchMark = 999;
	
	
	
	
	public void DropGranade()
	{
		// Marks the throw so that DoneSwitching, called at the end of this switch, broadcasts
		// GranadeOut and starts the return to slot 0.
		switchMark = 0;
		print("drop");
		
		StartCoroutine(SwitchWeapons(allWeapons[index].gameObject, allWeapons[1].gameObject));
		index = 1;
	}
	
	public void DoneSwitching()
	{
		
		if(switchMark == 0)
		{
			BroadcastMessage("GranadeOut", SendMessageOptions.DontRequireReceiver);
			
			// Reset before SwitchBack, because the switch back also ends in DoneSwitching and must
			// not trigger another throw.
			switchMark = 999;
			
			StartCoroutine(SwitchBack());
		}
	}
	
	IEnumerator SwitchBack()
	{
		
		yield return new WaitForSeconds(0.3f);
		
		ChangeLeft();
		
	
	
	}
	
	
	/// <summary>
	/// With two weapons this toggles: from slot 0 it goes to slot 1, and from any other slot it
	/// goes back to slot 0.
	/// </summary>
	public void ChangeLeft()
	{
		if(canSwitch)
		{
			if(index  == 0)
			{
				StartCoroutine(SwitchWeapons(allWeapons[0].gameObject, allWeapons[1].gameObject));
				index = 1;
				
				this.gameObject.SendMessage("ChangeIcon", indexes[index]);
			
			} else {
				StartCoroutine(SwitchWeapons(allWeapons[index].gameObject, allWeapons[0].gameObject));
				index = 0;
			
			
			this.gameObject.SendMessage("ChangeIcon", indexes[index]);
			}
		}
			
	}
	
	
	
	public void ChangeRight()
	{
		if(canSwitch)
		{
			if(index  == 0)
			{
				StartCoroutine(SwitchWeapons(allWeapons[0].gameObject, allWeapons[1].gameObject));
				index = 1;
				
				this.gameObject.SendMessage("ChangeIcon", indexes[index]);
			
			} else {
				StartCoroutine(SwitchWeapons(allWeapons[index].gameObject, allWeapons[0].gameObject));
				index = 0;
			
			
			this.gameObject.SendMessage("ChangeIcon", indexes[index]);
			}
		}
	}
	
	public void ReloadSend()
	{
		BroadcastMessage("Reload", SendMessageOptions.DontRequireReceiver);
		
		IronSight.aimed = false;
	}
	
	void Update () 
	{
		// Time is stopped so don't do anything
		if (Time.timeScale < 0.01f)
			return;
		
		// Refreshed every frame, and index already changes when a switch coroutine starts, so
		// SelectedWeapon points to the new slot before that weapon is active.
		SelectedWeapon = allWeapons[index];
		
		
		if(allWeapons.Count < 2)
		{
			return;
		}
			
		
		// Alpha2 steps forward and wraps: with two weapons and index 1, the else branch switches
		// from slot 1 to slot 0.
		if(Input.GetKeyDown (KeyCode.Alpha2) && canSwitch) 
		{
			if(index < allWeapons.Count -1)
			{
				StartCoroutine(SwitchWeapons(allWeapons[index].gameObject, allWeapons[index + 1].gameObject));
				index += 1;
				
				this.gameObject.SendMessage("ChangeIcon", indexes[index]);
			} else {
				StartCoroutine(SwitchWeapons(allWeapons[allWeapons.Count - 1].gameObject, allWeapons[0].gameObject));
				index = 0;
				this.gameObject.SendMessage("ChangeIcon", indexes[index]);
			}
		}
		
		// Alpha1 steps backward and wraps: from index 0 it jumps to the last slot, Count - 1.
		if(Input.GetKeyDown (KeyCode.Alpha1) && canSwitch) 
		{
			if(index > 0)
			{
				StartCoroutine(SwitchWeapons(allWeapons[index].gameObject, allWeapons[index - 1].gameObject));
				index -= 1;
				this.gameObject.SendMessage("ChangeIcon", indexes[index]);
			} else {
				
				StartCoroutine(SwitchWeapons(allWeapons[0].gameObject, allWeapons[allWeapons.Count - 1].gameObject));
				index = allWeapons.Count - 1;
				this.gameObject.SendMessage("ChangeIcon", indexes[index]);
			}
		}
	}

	public void TakeFirstWeapon (GameObject nextWeapon)
	{
		
		// index is still 0 on the first call, so the icon matches slot 0.
		this.gameObject.SendMessage("ChangeIcon", indexes[index]);
		audio.clip = takeInAudio;
		audio.Play ();
		nextWeapon.SetActive(true);
		nextWeapon.SendMessage ("selectWeapon");
		canSwitch = true;
	}
		
	public IEnumerator SwitchWeapons (GameObject currentWeapon, GameObject nextWeapon)
	{
		
		
		// Cleared first so that no input can start a second switch while this one waits
		// SwitchTime.
		canSwitch = false;
		if (currentWeapon.activeSelf)
			currentWeapon.SendMessage ("deselectWeapon");
		
		yield return new WaitForSeconds (SwitchTime);
		
		audio.clip = takeInAudio;
		audio.Play ();
		// The old weapon stays active through the delay, after its deselectWeapon message, and is
		// disabled only now.
		currentWeapon.SetActive(false);
		nextWeapon.SetActive(true);
		nextWeapon.SendMessage ("selectWeapon");
		canSwitch = true;
		
		// Called after canSwitch is restored, so the ChangeLeft inside SwitchBack can pass its
		// canSwitch check.
		DoneSwitching();
	}

	
}
