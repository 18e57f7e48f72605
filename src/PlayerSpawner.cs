/*
 * Spawns one player per active control at the level's spawn points, plus an optional UFO, and
 * registers each with PlayerManager. Start reads the level's spawn points and registers this
 * spawner, after which PlayerManager.Spawn calls SpawnPlayers. Each spawned Player gets its
 * control, number, forces, GUI events and color before PlayerManager.AddNewPlayer. Spawn points
 * are reshuffled on each spawn, with one pass that, where it can, keeps the first two from facing
 * the same direction.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PlayerSpawner : MonoBehaviour {
	public GameObject playerPrefab;
	[SerializeField]
	private GameObject ufoPrefab;
	[SerializeField]
	private float torqueForce;
	[SerializeField]
	private float propulsionForce;
	[SerializeField]
	private BaseInGameGUI[] _InGameGUIs;
	
	private GameObject[] spawnPositions;
	
	private List<GameObject> randomSpawnPositions = new List<GameObject>();
	
	private void Awake() {
	}

	void Start(){
		GetSpawnPositions();
		
		PlayerManager.RegisterPlayerSpawner(this);
	}
	
	public void SetSpawnPosition(GameObject _inSpawnPosition) {
		// In challenge mode this single point is kept across spawns; outside challenge mode
		// SpawnPlayers reloads the level's points and discards it.
		spawnPositions = new GameObject[] { _inSpawnPosition };
	}
		
	private void GetSpawnPositions(){
		spawnPositions = LevelManager.Instance.GetSpawnPositions();
		randomSpawnPositions.Clear();
		randomSpawnPositions.AddRange(spawnPositions);
	}
	
	// instantiates a new player object and registers it with the player manager
	public void SpawnPlayers() {
		if(spawnPositions == null || !PlayerOptions.Instance.IsInChallengeMode){
			GetSpawnPositions();
		}

		randomSpawnPositions.Shuffle();

		List<PlayerSpawnPosition> playerSpawnPositions = GetRandomSpawnPositions();

		// Positions are taken in loop order, so there must be at least as many spawn points as
		// controls; with more controls the indexing below throws ArgumentOutOfRangeException.
		List<IPlayerControl> playerControls = PlayerControlManager.GetWiiUTruncatedPlayerControls(PlayerControlManager.ActivePlayerControls);

		for(int i = 0; i < playerControls.Count; i++) {
			IPlayerControl playerControl = playerControls[i];
			int index = playerControl.PlayerSlotIndex;
			// Names and numbers come from the control's slot, not the loop index: controls in
			// slots 0 and 2 become Player1 and Player3 at the first two shuffled points.
			string name = "Player" + (index + 1);
			PlayerSpawnPosition spawnPosition = playerSpawnPositions[i];
			
			if(playerPrefab != null && spawnPosition != null) {
				GameObject spawnedPlayerObject = Instantiate(playerPrefab, spawnPosition.GetPosition(), spawnPosition.GetSpawnRotation()) as GameObject;
				if(spawnedPlayerObject == null) {
					continue;
				}

				Player spawnedPlayer = spawnedPlayerObject.GetComponent<Player>();
				if(spawnedPlayer == null) {
					continue;
				}
				
				spawnedPlayer.SetPlayerControlType(playerControl);
				spawnedPlayer.PlayerNumber = index + 1;
				spawnedPlayer.SetForces(torqueForce, propulsionForce);
				
				// In challenge mode no GUI is bound to the player.
				if(!PlayerOptions.Instance.IsInChallengeMode) {
					foreach(BaseInGameGUI inGameGUI in _InGameGUIs) {
						PlayerGUI currPlayerGUI = inGameGUI.GetPlayerGUI(index);
						currPlayerGUI.RegisterEvents(spawnedPlayer);
					}
				}
				
				string playerName = "Player" + spawnedPlayer.PlayerNumber;
				spawnedPlayer.Initialize(PlayerSettingsContainer.GetPlayerSettings(index)._Color, playerName);
				
				PlayerManager.AddNewPlayer(spawnedPlayer);
				
				// Renamed only after AddNewPlayer, so PlayerAdded handlers still see the
				// instantiated name.
				spawnedPlayerObject.name = name;
			} else {
				Debug.LogWarning("Couldn't find player for this index: " + i);
			}
		}
	}

	private List<PlayerSpawnPosition> GetRandomSpawnPositions() {
		// Each spawn GameObject is expected to carry a PlayerSpawnPosition; otherwise a null entry
		// reaches SpawnPlayers, which logs a warning for it.
		List<PlayerSpawnPosition> spawnPositioners = spawnPositions.Select(
			spawnPosition => spawnPosition.GetComponent<PlayerSpawnPosition>()
		).ToList();
		spawnPositioners.Shuffle();

		SpawnDirection? lastDirection = null;
		for(int i = 0; i < spawnPositioners.Count; i++) {
			// Only the second point is checked: if it faces the same way as the first, the first
			// later point with another direction is swapped in, so Left, Left, Right becomes Left,
			// Right, Left; if none differs, the order is kept.
			if(i == 1) {
				if(spawnPositioners[i].Direction == lastDirection.GetValueOrDefault() && lastDirection.HasValue) {
					for(int o = i; o < spawnPositioners.Count; o++) {
						if(spawnPositioners[o].Direction != lastDirection.GetValueOrDefault() || !lastDirection.HasValue) {
							PlayerSpawnPosition tempPosition = spawnPositioners[i];
							spawnPositioners[i] = spawnPositioners[o];
							spawnPositioners[o] = tempPosition;
							break;
						}
					}
				}
			}

			lastDirection = spawnPositioners[i].Direction;
		}

		return spawnPositioners;
	}

	private Transform GetSpawnPosition(int index) {
		GameObject[] targetList = spawnPositions;
		
		// With three or more players this reads the shuffled copy instead of the level order; an
		// out-of-range index or a null entry gives null.
		if(PlayerControlManager.PlayerCount >= 3) {
			targetList = randomSpawnPositions.ToArray();
		}
		
		if(index >= 0 && index < targetList.Length && targetList[index] != null){
			return targetList[index].transform;
		}
		
		return null;		
	}

	public void SpawnUFO() {
		var spawnPosition = LevelManager.Instance.GetUFOSpawnPosition();
		// A level without a UFO spawn point gets no UFO.
		if(spawnPosition == null) {
			return;
		}

		GameObject ufo = Instantiate(ufoPrefab, spawnPosition.position, Quaternion.identity) as GameObject;
		var ufoPlayer = ufo.GetComponent<UFOPlayer>();

		ufoPlayer.SetPlayerControl(PlayerControlManager.UFOCOntroller);

		PlayerManager.AddNewUFOPlayer(ufoPlayer);
	}
}
