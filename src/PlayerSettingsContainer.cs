using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Fixed four slots indexed from 0; indexes outside 0..3 throw IndexOutOfRangeException.
/// </summary>
public class PlayerSettingsContainer {
	private static readonly PlayerSettings[] _Settings = {
		new PlayerSettings(),
		new PlayerSettings(),
		new PlayerSettings(),
		new PlayerSettings()
	};

	// Note: Bad form to put these in here, but in you didn't notice, the options pass information to the GameModeSingleton, which is the
	// One that sets the player settings, so this seemed appropriate. We might need to consider refactoring this class into two classes so
	// that it isn't super confusing for other devs.
	public static bool IsInTeamMode { get; set; }
	public static bool IsFriendlyFireEnabled { get; set; }

	public static PlayerSettings GetPlayerSettings(int playerIndex) {
		return _Settings[playerIndex];
	}

	public static void SetPlayerColor(int playerIndex, PlayerColors targetColor) {
		_Settings[playerIndex]._Color = targetColor;
	}
	
	public static void SetCostume(int playerIndex, CostumeData targetCostume, CostumePartType costumeType) {
		if(costumeType == CostumePartType.Body) {
			_Settings[playerIndex]._BodyCostume = targetCostume;
		} else if(costumeType == CostumePartType.Head) {
			_Settings[playerIndex]._HeadCostume = targetCostume;
		} else if(costumeType == CostumePartType.Rider) {
			_Settings[playerIndex]._RiderCostume = targetCostume;
		}
	}
	
	public static void SetTeam(int playerIndex, TeamColor team) {
		_Settings[playerIndex]._Team = team;
	}

	/// <summary>
	/// Resets head and body only; the rider costume is left as is.
	/// </summary>
	public static void ResetPlayerCostumes(int playerIndex) {
		ResetCostumeSettings(_Settings[playerIndex]);
	}

	public static void ResetAllPlayerCostumes() {
		foreach(PlayerSettings settings in _Settings) {
			ResetCostumeSettings(settings);
		}
	}

	/// <summary>
	/// Replaces each entry, so PlayerSettings references taken earlier keep their old values.
	/// </summary>
	public static void ResetAllSettings() {
		for(int i = 0; i < _Settings.Length; i++) {
			_Settings[i] = new PlayerSettings();
		}
	}

	/// <summary>
	/// Rider is not handled here; passing it changes nothing.
	/// </summary>
	public static void ResetCostumeSetting(int playerIndex, CostumePartType costumeType) {
		PlayerSettings settings = _Settings[playerIndex];

		if(costumeType == CostumePartType.Body) {
			settings._BodyCostume = Costumes.GetDefaultCostumeData(costumeType);
		} else if(costumeType == CostumePartType.Head) {
			settings._HeadCostume = Costumes.GetDefaultCostumeData(costumeType);
		}
	}

	public static void ResetCostumesIfNotInDemo() {
		for(int i = 0; i < _Settings.Length; i++) {
			PlayerSettings settings = _Settings[i];
			if(!DemoManager.IsItemAllowedInCurrentGameType(settings._BodyCostume.AllowedGameVersions)) {
				settings._BodyCostume = Costumes.GetDefaultCostumeData(CostumePartType.Body);
			}

			if(!DemoManager.IsItemAllowedInCurrentGameType(settings._HeadCostume.AllowedGameVersions)) {
				settings._HeadCostume = Costumes.GetDefaultCostumeData(CostumePartType.Head);
			}
		}
	}
	
	private static void ResetCostumeSettings(PlayerSettings settings) {
		settings._HeadCostume = Costumes.GetDefaultCostumeData(CostumePartType.Head);
		settings._BodyCostume = Costumes.GetDefaultCostumeData(CostumePartType.Body);
	}

	/// <summary>
	/// In team mode, true only when at least two selections hold different real teams; players with
	/// TeamColor.None never count. Outside team mode, or with an empty or null list, it just needs
	/// one non-AI controller.
	/// </summary>
	public static bool HasProperTeamCount(List<PlayerReadyUp> playerSelectItems) {
		// team mode requires at least 2 teams. A player can't beat themselves, so team modes require the opposing team to
		// have a valid score.
		if(playerSelectItems != null && playerSelectItems.Count > 0 && IsInTeamMode) {
			bool hasMultipleTeams = false;

			foreach(PlayerReadyUp selectItem in playerSelectItems) {
				if(playerSelectItems.Any(otherSetting => {
					return selectItem.Settings._Team != TeamColor.None &&
					otherSetting.Settings._Team != TeamColor.None &&
						selectItem.Settings._Team != otherSetting.Settings._Team;
				})) {
					hasMultipleTeams = true;
				}
			}

			return hasMultipleTeams;
		}
		
		return HasHumanPlayer();
	}

	public static bool HasHumanPlayer() {
		return PlayerControlManager.ActivePlayerControls.Any(playerControl => playerControl.ControllerType != AssignedControlType.AI);
	}

	public static bool HasTeams() {
		return _Settings.Any(setting => setting._Team != TeamColor.None);
	}
	
	/// <summary>
	/// PlayerNumber is 1-based, so it is shifted to the 0-based slot. Two players with no team
	/// count as the same team.
	/// </summary>
	public static bool AreSameTeam(Player player1, Player player2) {
		if(player1 == null || player2 == null) {
			return false;
		}

		return _Settings[player1.PlayerNumber - 1]._Team == _Settings[player2.PlayerNumber - 1]._Team;
	}
	
	public static bool AreSameTeam(int player1Index, int player2Index) {
		return _Settings[player1Index]._Team == _Settings[player2Index]._Team;
	}

	// Returns a list of teams that actually have valid TeamColors (aka - not "None")
	public static IEnumerable<TeamColor> GetTeamList() {
		return _Settings.Select(playerSetting => playerSetting._Team)
			.Where(teamColor => teamColor != TeamColor.None)
			.Distinct();
	}

	// Gets a list of Player that match a specific team
	public static List<Player> GetTeamMates(Player inPlayer) {
		// Includes inPlayer itself when it is active.
		return PlayerManager.ActivePlayers
			.Where(player => AreSameTeam(player, inPlayer))
			.ToList();
	}
}
