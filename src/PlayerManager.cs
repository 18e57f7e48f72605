/*
 * Keeps the match's roster of spawned players in static state shared by every PlayerManager
 * instance, along with lookup tables from each player's colliders back to the player and, for
 * AI-tagged players, to its AIPlayer. PlayerSpawner registers itself, Spawn asks it to create
 * players, and each created player comes back through AddNewPlayer, which raises PlayerAdded; the
 * instance's OnPlayerAdded handler then fills the collider maps. RemovePlayer moves a player from
 * the active list to the defeated list, and ClearPlayers destroys active players and empties both
 * lists. The collider maps are emptied only when a match loads.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

public class PlayerManager : MonoBehaviour {
	private static PlayerSpawner playerSpawner;
	private static UFOPlayer _UFOPlayer;
	
	/// <summary>
	/// Players move from here to defeatedPlayers in RemovePlayer; the read-only properties below
	/// wrap these live lists, so a wrapper already handed out reflects later changes.
	/// </summary>
	private static List<Player> activePlayers = new List<Player>();
	private static List<Player> defeatedPlayers = new List<Player>();

	private static IndependentTimer challengeModeRespawnTimer = null;

	/// <summary>
	/// Filled by OnPlayerAdded and cleared only by OnMatchLoaded, not by ClearPlayers, so colliders
	/// of destroyed players stay as keys until the next match load.
	/// </summary>
	private static Dictionary<Collider, Player> possiblePlayerColliders = new Dictionary<Collider, Player>();
	private static Dictionary<Collider, AIPlayer> possibleAIColliders = new Dictionary<Collider, AIPlayer>();

	public static event PlayerEvent PlayerAdded;
	public static event PlayerEvent PlayerRemoved;
	public static event PlayerEvent PlayerDied;
	
	public static int MaxPlayers {
		get {
			return 5;
		}
	}
	
	public static PlayerSpawner PlayerSpawnerObj {
		get {
			return playerSpawner;
		}
	}
	
	public static ReadOnlyCollection<Player> DefeatedPlayers {
		get {
			return defeatedPlayers.AsReadOnly();
		}
	}

	public static ReadOnlyCollection<Player> ActivePlayers {
		get {
			return activePlayers.AsReadOnly();
		}
	}

	/// <summary>
	/// Builds a new list on each call, active players first and then defeated ones, as a copy that
	/// later roster changes don't touch.
	/// </summary>
	public static List<Player> ActiveAndDefeatedPlayers {
		get {
			List<Player> players = new List<Player>();
			players.AddRange(ActivePlayers);
			players.AddRange(DefeatedPlayers);
			return players;
		}
	}
	
	public static UFOPlayer UFOPlayer {
		get {
			return _UFOPlayer;
		}
	}

	void Start() {
		// The timer field is static, so only the first PlayerManager to start creates it and hooks
		// its finish event; later instances reuse it.
		if(challengeModeRespawnTimer == null) {
			challengeModeRespawnTimer = gameObject.AddComponent<IndependentTimer>();
			challengeModeRespawnTimer.TimerFinished += ChallengeModeRespawn_Finished;
		}

		// Subscribed on every Start and unsubscribed on destroy, so a PlayerManager made again (a
		// scene reload) adds each player's colliders once.
		PlayerAdded += OnPlayerAdded;

		PreGameState.OnLoadedMatch += OnMatchLoaded;
	}

	void OnDestroy() {
		PlayerAdded -= OnPlayerAdded;
		PreGameState.OnLoadedMatch -= OnMatchLoaded;
	}

	private void OnMatchLoaded() {
		possiblePlayerColliders.Clear();
		possibleAIColliders.Clear();
	}

	/// <summary>
	/// Dictionary.Add throws if a collider is already a key, so a player's colliders must not be
	/// registered twice between match loads.
	/// </summary>
	private void OnPlayerAdded(Player player) {
		foreach(var collider in player.PlayerColliders) {
			possiblePlayerColliders.Add(collider, player);
			if(player.CompareTag("AIPlayer")) {
				possibleAIColliders.Add(collider, player.GetComponent<AIPlayer>());
			}
		}
	}

	// called by the challenge timer
	public static void ChallengeModeRespawn_Finished() {
		// Current players are destroyed before spawning, so the respawn replaces the roster
		// instead of adding to it.
		ClearPlayers();
		SpawnDefaultPlayer();
	}
	
	public static void SpawnDefaultPlayer(){
		Spawn();

		// Spawning can produce no players, for example with no active controls; nothing is locked
		// then.
		if(activePlayers.Count < 1) {
			return;
		}

		Player firstPlayer = ActivePlayers[0];
		if(firstPlayer != null) {
			firstPlayer.LockControls = true;
		}
	}
	public static void SetActivePlayerLockStatus(bool isLocked) {
		foreach(Player player in ActivePlayers) {
			player.LockControls = isLocked;
		}
	}
	
	public static void LockAllActivePlayers(){
		SetActivePlayerLockStatus(true);
	}
	
	/// <summary>
	/// Raises PlayerDied for the first active player when anyone subscribes; with an empty roster
	/// and a subscriber, the [0] index throws ArgumentOutOfRangeException.
	/// </summary>
	public static void StartRespawnTimer(float _length){
		if(PlayerDied != null){
			PlayerDied(ActivePlayers[0]);
		}
	}
	
	public static void RegisterPlayerSpawner(PlayerSpawner _playerSpawner){
		playerSpawner = _playerSpawner;
	}
	
	public static void DisableAllHearts() {
		foreach(Player player in activePlayers){
			player.gameObject.GetComponent<PlayerColorController>().DisableAllHearts();
			player.HeartTargetObject.gameObject.SetActive(false);
			player.HeartSprite.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Acts only if inPlayer is in the active list; a defeated player's heart is left as it is.
	/// </summary>
	public static void EnablePlayerHeart(Player inPlayer) {
		foreach(Player player in activePlayers){
			if(player == inPlayer)
			{
				player.gameObject.GetComponent<PlayerColorController>().EnableAllHearts();
				player.HeartTargetObject.gameObject.SetActive(true);
				player.HeartSprite.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Requires RegisterPlayerSpawner to have run first, which PlayerSpawner does in its Start;
	/// before that playerSpawner is null.
	/// </summary>
	public static void Spawn(){
		playerSpawner.SpawnPlayers();
	}
	
	public static void SetAllPlayersInvulnerable() {
		foreach(Player player in activePlayers){
			if(player != null) {
				player.IsInvulnerable = true;
			}
		}
	}

	/// <summary>
	/// A coroutine: it does nothing unless started with StartCoroutine, and it waits for the end of
	/// the current frame before touching any player.
	/// </summary>
	public static System.Collections.IEnumerator SetAllPlayersKinematic(bool setKinematic) {
		yield return new WaitForEndOfFrame();
		foreach(Player player in activePlayers){
			if(player != null) {
				player.ToggleKinematic(setKinematic);
				player.AddImpulseToAllRigidbodies(new Vector3(0, 0.01f, 0));
			}
		}
	}

	public static void ClearPlayers(){
		// Null entries are skipped because a player's object may already have been destroyed,
		// which Unity's overloaded == reports as null.
		foreach(Player player in activePlayers.Where(player => player != null)){
			Destroy(player.gameObject);
		}
		
		// Defeated players' objects are not destroyed here, only dropped from the list.
		defeatedPlayers.Clear();
		activePlayers.Clear();

		CameraController.Reset();
	}
	
	public static void SetSpawnPosition(GameObject _inSpawnPosition) {
		playerSpawner.SetSpawnPosition(_inSpawnPosition);
	}
	
	public static void AddNewPlayer(Player playerToAdd){
		
		// The camera gets the player before the list and the event, so PlayerAdded subscribers see
		// it already tracked by CameraController and present in ActivePlayers.
		CameraController.AddPlayer(playerToAdd);
		
		activePlayers.Add(playerToAdd);
		if(PlayerAdded != null){
			PlayerAdded(playerToAdd);
		}
	}
	
	public static void AddNewUFOPlayer(UFOPlayer ufoPlayer) {
		CameraController.AddUFOPlayer(ufoPlayer.gameObject);
		_UFOPlayer = ufoPlayer;
	}
	
	public static void RemovePlayer(Player playerToRemove){
		// The player is added to the defeated list even if it was not active, with no duplicate
		// check, so calling this twice lists it twice.
		defeatedPlayers.Add(playerToRemove);
		activePlayers.Remove(playerToRemove);
		if(PlayerRemoved != null){
			PlayerRemoved(playerToRemove);
		}
	}
	
	/// <summary>
	/// Returns a new list of active players other than _inPlayer within _distanceToCheck,
	/// inclusive; _inPlayer itself need not be active.
	/// </summary>
	public static List<Player> GetOtherPlayersWithinDistance(Player _inPlayer, float _distanceToCheck){
		List<Player> playersInRange = new List<Player>();
		foreach(Player player in ActivePlayers){
			if(player == _inPlayer){
				continue;
			}
			
			float distance = Mathf.Abs((player.GetPlayerPosition() - _inPlayer.GetPlayerPosition()).magnitude);
			if(distance <= _distanceToCheck){
				playersInRange.Add(player);
			}
		}
		
		return playersInRange;
	}

	/// <summary>
	/// Lazily filtered: the distance check runs when the result is enumerated, against the active
	/// list as it stands at that time.
	/// </summary>
	public static IEnumerable<Player> GetPlayersWithingDistance(Vector3 origin, float distanceToCheck){
		return ActivePlayers.Where(player => {
			float distance = Mathf.Abs((player.GetPlayerPosition() - origin).magnitude);
			return distance <= distanceToCheck;
		});
	}
	
	public static Player GetClosestPlayer(Player _inPlayer) {
		float dummyDistance;
		return GetClosestPlayer(_inPlayer, out dummyDistance);
	}
	
	/// <summary>
	/// Example: with other players at distances 4 and 2, the second is returned with 2. If no other
	/// player is active, _inPlayer itself is returned and _returnDistance stays float.MaxValue, so
	/// callers should check for that.
	/// </summary>
	public static Player GetClosestPlayer(Player _inPlayer, out float _returnDistance){
		Player returnPlayer = _inPlayer;
		float distance = float.MaxValue;
		
		foreach(Player player in ActivePlayers){
			float playerDistance = Mathf.Abs((player.GetPlayerPosition() - _inPlayer.GetPlayerPosition()).magnitude);
			if(player != _inPlayer && playerDistance < distance){
				returnPlayer = player;
				distance = playerDistance;
			}
		}
		
		_returnDistance = distance;
		return returnPlayer;
	}
	
	public static bool TryGetPlayerFromCollider(Collider collider, out Player player) {
		if(possiblePlayerColliders.TryGetValue(collider, out player)) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Throws KeyNotFoundException for a collider that is not registered; TryGetPlayerFromCollider
	/// is the non-throwing form.
	/// </summary>
	public static Player GetPlayerFromCollider(Collider collider) {
		return possiblePlayerColliders[collider];
	}

	/// <summary>
	/// Returns null both for an unknown collider and when the player is not a T.
	/// </summary>
	public static T GetPlayerInterfaceFromCollider<T>(Collider collider) where T : class {
		if(possiblePlayerColliders.ContainsKey(collider)) {
			Player player = possiblePlayerColliders[collider];
			return player as T;
		}

		return null;
	}

	/// <summary>
	/// Only colliders of players tagged AIPlayer are keys here; any other collider throws
	/// KeyNotFoundException.
	/// </summary>
	public static AIPlayer GetAIPlayerFromCollider(Collider collider) {
		return possibleAIColliders[collider];
	}

	public static bool DoesAIPlayerContainCollider(Collider collider) {
		return possibleAIColliders.ContainsKey(collider);
	}

	/// <summary>
	/// Flips the AIPlayer component's enabled state; a null player or one without AIPlayer is left
	/// alone.
	/// </summary>
	public static void TogglePlayerAI(Player _inPlayer) {
		if(_inPlayer != null) {
			var aiPlayer = _inPlayer.GetComponent<AIPlayer>();
			if(aiPlayer != null) {
				aiPlayer.enabled = !aiPlayer.enabled;
			}
		}
	}
}
