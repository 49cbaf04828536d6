/*
 * Drives one settings-screen button whose behaviour is chosen by its Type value. OnEnable
 * subscribes Clicked and syncs the music and sound-effect toggles from saved preferences, and
 * Update repeats that sync once through isDirty after refreshing the settings screen's control
 * options. Clicked does one of three things: it flips the matching preference, overlay and mute;
 * it steps the control type through 1 to ControlTypeMax; or it starts the reset-data or
 * restore-purchase flow from the main menu. Music and sound buttons rewrite their own type between
 * On and Off as the state changes.
 */
using System;
using UnityEngine;

public class SettingsButton : MonoBehaviour 
{
	//may need to update this when we add even more control schemes
	private int ControlTypeMax = 4;
    private tk2dUIItem 	uiItem;
	public Type         type;
	private Type 		previousType;
	
	
	/// <summary>
	/// Shown while music or sound effects are off; for the movement buttons, its sprite alpha marks
	/// which choice is selected.
	/// </summary>
	public GameObject	toggleObject;
	
	private bool isDirty;
	
	public tk2dTextMesh buttonText;

	
	// Use this for initialization
	void OnEnable () 
	{
		uiItem = GetComponent< tk2dUIItem >();
        // Paired with the removal in OnDisable so that re-enabling the button does not subscribe
        // Clicked twice.
        uiItem.OnClickUIItem += Clicked;
		
		// The inspector value only picks music or sound; the saved preference decides On or Off
		// and is also applied to SoundManager here.
		if( type == Type.MusicOn || type == Type.MusicOff)
		{
			if( SaveSystem.PrefsMusicOn())
			{
				type = Type.MusicOn;
				toggleObject.SetActive( false );
				SoundManager.MuteMusic( false );
			}
			else
			{
				type = Type.MusicOff;
				toggleObject.SetActive( true );
				SoundManager.MuteMusic( true );
			}
		
		}
		if( type == Type.SfxOn || type == Type.SfxOff)
		{
			if( SaveSystem.PrefsSfxOn())
			{
				type = Type.SfxOn;
				toggleObject.SetActive( false );
				SoundManager.MuteSFX( false );
			}
			else
			{
				type = Type.SfxOff;
				toggleObject.SetActive( true );
				SoundManager.MuteSFX( true );
			}
		}
		
		
			
		
		// dirty first frame to get things up and rolling
		isDirty = true;

		// PRIME CONTROL TYPE MENUS
		if(PlayerPrefs.GetString("Control_Setup_Type") == null || PlayerPrefs.GetString("Control_Setup_Type") == string.Empty)
		{
			PlayerPrefs.SetString("Control_Setup_Type", "ControlSetup3");
		}
		
		
		if( type == Type.ResetData || type == Type.RestorePurchases)
		{
			if(Game.game.inMainMenu == false)
			{
				gameObject.SetActive( false );
			}
		}
		
		
		if ( type == Type.MovementSlider )
		{			
			// A saved movement preference of 0 dims the toggle object and shows this sprite at
			// full alpha; 1 does the reverse.
			if ( SaveSystem.GetControlMovementPrefNumber() == 0 )
			{
				toggleObject.GetComponent<tk2dSprite>().color = new Color( 1, 1, 1, .5f);
				GetComponent<tk2dSprite>().color = new Color( 1, 1, 1, 1f);
			}
			else
			{
				toggleObject.GetComponent<tk2dSprite>().color = new Color( 1, 1, 1, 1f);
				GetComponent<tk2dSprite>().color = new Color( 1, 1, 1, 0.5f);
			}
		}

	}
	
	void OnDisable()
	{
		uiItem.OnClickUIItem -= Clicked;
		
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{	
		// isDirty is set in OnEnable, so this block runs once, on the first Update after each
		// enable.
		if( isDirty == true )
		{
			isDirty = false;
			Game.game.settingsScreen.GetComponent<GUIScreen>().UpdateSettingsScreenControlOptions();
			if( type == Type.MusicOn || type == Type.MusicOff)
			{
				if( SaveSystem.PrefsMusicOn())
				{
					type = Type.MusicOn;
					toggleObject.SetActive( false );
					SoundManager.MuteMusic( false );
				}
				else
				{
					type = Type.MusicOff;
					toggleObject.SetActive( true );
					SoundManager.MuteMusic( true );
				}
			
			}
			if( type == Type.SfxOn || type == Type.SfxOff)
			{
				if( SaveSystem.PrefsSfxOn())
				{
					type = Type.SfxOn;
					toggleObject.SetActive( false );
					SoundManager.MuteSFX( false );
				}
				else
				{
					type = Type.SfxOff;
					toggleObject.SetActive( true );
					SoundManager.MuteSFX( true );
				}
			}
		}
	}
	
	// button clicked
	void Clicked( tk2dUIItem clickedUIItem)
	{
		// The else-if chain matters because each branch flips type. With separate ifs, a MusicOn
		// click would become MusicOff, then fall into the MusicOff branch and flip back.
		if( type == Type.MusicOn)
		{
			Game.Volume = 0.0f;
			SaveSystem.SettingsPrefsMusicOff();
			type = Type.MusicOff;
			toggleObject.SetActive( true );
			SoundManager.MuteMusic( true );
		}
		else if( type == Type.MusicOff)
		{
			Game.Volume = 1;
			SaveSystem.SettingsPrefsMusicOn();
			type = Type.MusicOn;
			toggleObject.SetActive( false );
			SoundManager.MuteMusic( false );
		}
		else if( type == Type.SfxOn)
		{
			SaveSystem.SettingsPrefsSfxOff();
			type = Type.SfxOff;
			toggleObject.SetActive( true );
			SoundManager.MuteSFX( true );
		}
		else if( type == Type.SfxOff)
		{
			SaveSystem.SettingsPrefsSfxOn();
			type = Type.SfxOn;
			toggleObject.SetActive( false );
			SoundManager.MuteSFX( false );
		}
		
		
		
		
		
		
		if ( type == Type.MovementSlider )
		{			
			// Flips the saved movement preference; after the flip to 1, the toggle object shows at
			// full alpha and this sprite is dimmed.
			if ( SaveSystem.GetControlMovementPrefNumber() == 0 )
			{
				SaveSystem.SettingsControlMovementPref( 1 );
				toggleObject.GetComponent<tk2dSprite>().color = new Color( 1, 1, 1, 1);
				GetComponent<tk2dSprite>().color = new Color( 1, 1, 1, 0.5f);
			}
			else
			{
				SaveSystem.SettingsControlMovementPref( 0 );
				toggleObject.GetComponent<tk2dSprite>().color = new Color( 1, 1, 1, 0.5f);
				GetComponent<tk2dSprite>().color = new Color( 1, 1, 1, 1f);
			}
		}
		
		if ( type == Type.MovementDpad )
		{			
			// Also flips the preference, but from the other side: this button dims itself when the
			// preference becomes 0, while the slider button dims itself at 1.
			if ( SaveSystem.GetControlMovementPrefNumber() == 1 )
			{
				SaveSystem.SettingsControlMovementPref( 0 );
				toggleObject.GetComponent<tk2dSprite>().color = new Color( 1, 1, 1, 1);
				GetComponent<tk2dSprite>().color = new Color( 1, 1, 1, 0.5f);
			}
			else
			{
				SaveSystem.SettingsControlMovementPref( 1 );
				toggleObject.GetComponent<tk2dSprite>().color = new Color( 1, 1, 1, 0.5f);
				GetComponent<tk2dSprite>().color = new Color( 1, 1, 1, 1f);				
			}
		}
		
		
		// resetDataDirty blocks another prompt while one is pending; only the main-menu path sets
		// it, before showing the cancel/confirm box.
		if ( type == Type.ResetData && Game.game.resetDataDirty == false)
		{
			Debug.Log("Reset data ");
			if( Game.game.inMainMenu == true)
			{
				Game.game.resetDataDirty 				= true;
				Game.game.ActivateMessageBox(Language.Get("PauseSettings_ResetData"), Language.Get("PauseSettings_ResetData_Description"), 0, Game.MessageBoxType.MessageBoxCancelConfirm);
			}
			else
			{
				Game.game.ActivateMessageBox(Language.Get("PauseSettings_ResetData"), "this feature is only available in the main menu settings.", 0, Game.MessageBoxType.MessageBoxConfirm);
			}
		}
		
		if ( type == Type.RestorePurchases && Game.game != null && Game.game.restorePurchasesDirty == false)
		{
			Debug.Log("Restore Purchases");
			if( Game.game.inMainMenu == true )
			{
				SaveSystem.manager.RestorePurchases();
				
				// On AndroidAmazon the finished message is shown at once; otherwise
				// restorePurchasesDirty is set, which blocks further restore clicks.
				if ( SaveSystem.AndroidAmazon)
				{
					Game.game.FinishedRestoreMessage();
				}
				else
				{
					Game.game.restorePurchasesDirty = true;
				}
			}
			else
			{
				Game.game.ActivateMessageBox("restore purchases", "this feature is only available in the main menu settings.", 0, Game.MessageBoxType.MessageBoxConfirm);
			}
		}
		
		if ( type == Type.NextControlType )
		{
			int value = SaveSystem.GetControlTypePrefNumber();
			value ++;
			// Values run from 1 to ControlTypeMax, so stepping past 4 wraps to 1: 4 becomes 5,
			// then 1.
			if ( value > ControlTypeMax )
				value = 1;
			
			SaveSystem.SettingsControlTypePref( value );
			Game.game.settingsScreen.GetComponent<GUIScreen>().UpdateSettingsScreenControlOptions();
		}
		
		if ( type == Type.PreviousControlType )
		{
			int value = SaveSystem.GetControlTypePrefNumber();
			value --;
			// Wraps back from 1 to ControlTypeMax (4).
			if ( value < 1 )
				value = ControlTypeMax;
			
			SaveSystem.SettingsControlTypePref( value );
			Game.game.settingsScreen.GetComponent<GUIScreen>().UpdateSettingsScreenControlOptions();
		}
		
	}
	
		/// <summary>
		/// Unity stores serialized enum fields by their numeric value, so inserting or reordering
		/// members would change the type saved on existing buttons.
		/// </summary>
		public enum Type
		{
			None,
			MusicOn,
			MusicOff,
			SfxOn,
			SfxOff,
			ResetData,
			ResetDataConfirm,
			ResetDataCancel,	
			NormalJump,
			PressureJump,
			StartWireLessDiscovery,
			ControlSetup1,
			ControlSetup2,
			ControlSetup3,
			ControlSetup4,
			RestorePurchases,
			NextControlType,
			PreviousControlType,
			MovementSlider,
			MovementDpad
		}
}
