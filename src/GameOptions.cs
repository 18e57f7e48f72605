/*
 * Keeps the game's settings in static fields with built-in defaults. Initialize copies saved
 * values from UserSaving.GameSaveData into those fields when save data exists; afterwards each
 * setter updates its field and writes the value back to GameSaveData, and the fullscreen and
 * volume setters also apply the change through ResolutionChanger and Audio. Most setters
 * dereference GameSaveData without a null check and so expect save data to be loaded; only the GUI
 * layout and language setters accept it being null. TargetResolution lives only in memory and is
 * neither loaded nor saved.
 */
using UnityEngine;

public class GameOptions
{
	public static bool AllowPause
	{
		get
		{
			return GameOptions._AllowPause;
		}
		set
		{
			GameOptions._AllowPause = value;
			UserSaving.GameSaveData.AllowPause = GameOptions._AllowPause;
		}
	}

	public static bool AllowSlowMo
	{
		get
		{
			return GameOptions._AllowSlowmo;
		}
		set
		{
			GameOptions._AllowSlowmo = value;
			UserSaving.GameSaveData.AllowSlowmo = GameOptions._AllowSlowmo;
		}
	}

	public static bool AllowCameraShake
	{
		get
		{
			return GameOptions._AllowCameraShake;
		}
		set
		{
			GameOptions._AllowCameraShake = value;
			UserSaving.GameSaveData.AllowCameraShake = GameOptions._AllowCameraShake;
		}
	}

	public static bool AllowScreenEffects
	{
		get
		{
			return GameOptions._AllowScreenEffects;
		}
		set
		{
			GameOptions._AllowScreenEffects = value;
			UserSaving.GameSaveData.AllowScreenEffects = GameOptions._AllowScreenEffects;
		}
	}

	public static bool AllowGhosts
	{
		get
		{
			// Reads as true whenever GhostAlpha is not approximately zero; the value given to the
			// setter is stored and saved but does not feed this getter, so only GhostAlpha decides
			// what it returns.
			return !Mathf.Approximately(GameOptions.GhostAlpha, 0f);
		}
		set
		{
			GameOptions._AllowGhosts = value;
			UserSaving.GameSaveData.AllowGhosts = GameOptions._AllowGhosts;
		}
	}

	public static float GhostAlpha
	{
		get
		{
			return GameOptions._GhostAlpha;
		}
		set
		{
			GameOptions._GhostAlpha = value;
			UserSaving.GameSaveData.GhostAlpha = GameOptions._GhostAlpha;
		}
	}

	public static bool IsFullScreen
	{
		get
		{
			return GameOptions._IsFullScreen;
		}
		set
		{
			GameOptions._IsFullScreen = value;
			// Applies the screen mode through ResolutionChanger before saving it.
			ResolutionChanger.SetToFullScreen(GameOptions._IsFullScreen);
			UserSaving.GameSaveData.IsFullScreen = GameOptions._IsFullScreen;
		}
	}

	public static bool EnableXInput
	{
		get
		{
			return GameOptions._EnableXInput;
		}
		set
		{
			GameOptions._EnableXInput = value;
			UserSaving.GameSaveData.EnableXInput = GameOptions._EnableXInput;
		}
	}

	public static GUILayoutType InGameGUILayout
	{
		get
		{
			return GameOptions._InGameGUILayout;
		}
		set
		{
			GameOptions._InGameGUILayout = value;
			if (UserSaving.GameSaveData != null)
			{
				// Saved as the enum's int value; Initialize casts it back to GUILayoutType.
				UserSaving.GameSaveData.InGameGUILayout = (int)GameOptions._InGameGUILayout;
			}
		}
	}

	public static TargetResolution TargetResolution
	{
		get
		{
			return GameOptions._TargetResolution;
		}
		set
		{
			GameOptions._TargetResolution = value;
		}
	}

	public static float MusicVolume
	{
		get
		{
			return GameOptions._MusicVolume;
		}
		set
		{
			GameOptions._MusicVolume = value;
			// Music volume goes to Audio.ChangeAmbientGameVolume, while SFXVolume below goes to
			// Audio.ChangeAmbientSceneVolume.
			Audio.ChangeAmbientGameVolume(GameOptions._MusicVolume);
			UserSaving.GameSaveData.MusicVolume = GameOptions._MusicVolume;
		}
	}

	public static float SFXVolume
	{
		get
		{
			return GameOptions._SFXVolume;
		}
		set
		{
			GameOptions._SFXVolume = value;
			Audio.ChangeAmbientSceneVolume(GameOptions._SFXVolume);
			UserSaving.GameSaveData.SFXVolume = GameOptions._SFXVolume;
		}
	}

	public static InterfaceLanguage Language
	{
		get
		{
			return GameOptions._Language;
		}
		set
		{
			GameOptions._Language = value;
			if (UserSaving.GameSaveData != null)
			{
				UserSaving.GameSaveData.Language = GameOptions._Language;
			}
		}
	}

	public static void Initialize()
	{
		SaveData gameSaveData = UserSaving.GameSaveData;
		// Without save data the fields keep their defaults.
		if (gameSaveData == null)
		{
			return;
		}
		// Assigns the backing fields directly, so none of the setters' side effects run: screen
		// mode and volumes are not applied here and nothing is written back.
		GameOptions._AllowPause = gameSaveData.AllowPause;
		GameOptions._AllowSlowmo = gameSaveData.AllowSlowmo;
		GameOptions._AllowCameraShake = gameSaveData.AllowCameraShake;
		GameOptions._AllowScreenEffects = gameSaveData.AllowScreenEffects;
		GameOptions._AllowGhosts = gameSaveData.AllowGhosts;
		GameOptions._IsFullScreen = gameSaveData.IsFullScreen;
		GameOptions._EnableXInput = gameSaveData.EnableXInput;
		GameOptions._InGameGUILayout = (GUILayoutType)gameSaveData.InGameGUILayout;
		GameOptions._MusicVolume = gameSaveData.MusicVolume;
		GameOptions._SFXVolume = gameSaveData.SFXVolume;
		GameOptions._Language = gameSaveData.Language;
		GameOptions._GhostAlpha = gameSaveData.GhostAlpha;
	}

	private static bool _AllowPause = true;

	private static bool _AllowSlowmo = true;

	private static bool _AllowCameraShake = true;

	private static bool _IsFullScreen = true;

	private static bool _AllowScreenEffects = true;

	private static bool _AllowGhosts = true;

	private static bool _EnableXInput = false;

	private static float _GhostAlpha = 0.3f;

	private static float _MusicVolume = 1f;

	private static float _SFXVolume = 1f;

	private static TargetResolution _TargetResolution = new TargetResolution(1600, 900);

	private static GUILayoutType _InGameGUILayout = GUILayoutType.Bottom;

	/// <summary>
	/// Has no initializer, so it starts as the enum's zero value.
	/// </summary>
	private static InterfaceLanguage _Language;
}
