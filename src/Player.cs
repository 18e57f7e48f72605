using UnityEngine;
using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// The main player class. The prefab is made up of the player head, the four sections, and an attached bumper.
/// More than one instance of this class is in game at any time, and this is the main container. 
/// 
/// This is the point in the game that the specific gameplay happens at. Every Player 
/// object has an associated AI or Player input script determining its movement. It's in charge of 
/// player-related score, point dispersion, movement dampening, and player damaging.
/// </summary>
[RequireComponent(typeof(PlayerColorController))]
[RequireComponent(typeof(PlayerCostumeController))]
[RequireComponent(typeof(PlayerDissolveController))]
[RequireComponent(typeof(PlayerPhysicsController))]
[RequireComponent(typeof(PlayerMoveController))]
public class Player : MonoBehaviour, IPausable, IBumperActor, IForceAreaActor, ILavaActor, IExplosionAffector
{
    #region Events & Properties
    public event PlayerEvent PlayerDefeatedEvent;

    public bool IsDefeated
    {
        get { return isDefeated; }
        set { isDefeated = value; }
    }

    public float MaxSpeed
    {
        get
        {
            return physicsController.MaxSpeed;
        }
    }

    public bool IsInvulnerable
    {
        get { return isInvulnerable; }
        set { isInvulnerable = value; }
    }

    public GameObject HeartSprite
    {
        get { return heartSprite; }
    }

    public Color TeamModeColorDifference
    {
        get { return teamModeColorDifference; }
    }

    public HeartTarget HeartTargetObject
    {
        get
        {
            return heartTarget;
        }
    }

    public int Score
    {
        get
        {
            return score;
        }
        set
        {
            // Setting Score clamps to 0..250 and fires ScoreChangedEvent; IncrementScore and
            // DecrementScore change the field directly and do neither.
            score = Mathf.Clamp(value, 0, 250);

            if (ScoreChangedEvent != null)
            {
                ScoreChangedEvent(score);
            }
        }
    }

    public bool IsFacingLeft
    {
        //don't use Flipper.IsFaceLeft - it's inaccurate in this case
        get { return transform.eulerAngles.y > 179 && transform.eulerAngles.y < 181; }
    }

    public bool LockControls
    {
        get { return lockControls; }
        set { lockControls = value; }
    }

    public GameObject HeartSection
    {
        get { return heartSection; }
    }

    public int PlayerNumber
    {
        get
        {
            return playerNumber;
        }
        set
        {
            playerNumber = value;
        }
    }

    public int Lives
    {
        get
        {
            return lives;
        }
        set
        {
            lives = value;
        }
    }

    public GameObject[] PlayerSections
    {
        get
        {
            return playerSections;
        }
    }

    public Color BodyColor
    {
        get
        {
            return playerColor.bodyColor;
        }
    }

    public PlayerPhysicsController PhysicsController
    {
        get
        {
            return physicsController;
        }
    }

    public ReadOnlyCollection<Collider> PlayerColliders
    {
        get
        {
            // Wraps the list gathered in Awake, so colliders added to children later are not
            // included.
            return playerColliders.AsReadOnly();
        }
    }

    public event System.Action<int> ScoreChangedEvent;

    public event System.Action<int> RemoveLifePointEvent;

    public event System.Action<PlayerColors> ColorChangedEvent;
	#endregion Events & Properties

    #region Members
    public float playerInvulnerabilityLength;

    public float challengeModeRespawnTime;

    public Transform cameraHelper;

    public Transform[] heartShineLocations;

    [SerializeField]
    private Color teamModeColorDifference;

    [SerializeField]
    private ParticleSystem hitParticles;

    [SerializeField]
    private GameObject heartSprite;

    [SerializeField]
    private GameObject[] playerSections;

    [SerializeField]
    private GameObject heartSection;

    [SerializeField]
    private GameObject myIndicator;

    [SerializeField]
    private GameObject PlusOnePointObject;

	public float GrowSize = 1.5f;

    private int playerNumber;

    private IPlayerControl controlType;

    private PlayerColors playerColor;

    //hacky retrieval of this object
    private HeartTarget heartTarget;

    //invulnerability timer is misleading - it's also used to disable AI
    private bool isInvulnerable;

    private bool isDefeated;

    private bool lockControls;

    private VelocitySnapshot impactVelSnapshot;

    private IndependentTimer invulnerabilityTimer;

    private IndependentTimer challengeModeRespawnTimer;

    private IndependentTimer destroyWaitTimer;

    private IndependentTimer bumperTimer;

    private int lives = 5;

    private int score = 0;

    //I don't like caching this way, but the player's traffic cone hitbox ticks down on every hit which intereferes with leaving
    //MaxSpeed as MaxSpeed
    private float originalMaxSpeed;
    private float originalMaxAngularSpeed;

    private bool canBump;

    //probably could just be a small button hitting class, but it's more Javascript-y to do this
    private TauntController tauntController;

    private PlayerColorController colorController;

    private PlayerCostumeController costumeController;

    private PlayerPhysicsController physicsController;

    private PlayerMoveController moveController;

    private IndependentTimer _ControllerVibrateTimer;

    private bool _CanTaunt = true;

    private PlayerDissolveController dissolveController;

    private List<Collider> playerColliders;
    #endregion Members

    #region Unity Events
    private void Awake()
    {
        dissolveController = GetComponent<PlayerDissolveController>();

        physicsController = GetComponent<PlayerPhysicsController>();

        moveController = GetComponent<PlayerMoveController>();

        FindPlayerColliders();

        // Kinematic is switched on after the first physics step so the move controller can
        // initialise first.
        StartCoroutine(DelayPlayerKinematic());
    }

    private void FindPlayerColliders()
    {
       // Includes inactive children's colliders only if they were active at Awake, since
       // GetComponentsInChildren skips inactive objects by default.
       playerColliders = new List<Collider>(GetComponentsInChildren<Collider>());
    }

    void Start()
    {
        impactVelSnapshot.Init();
        


        if (LevelManager.Instance.CurrentLevel.AINodeParent != null)
        {
            //as this player's move controller has started already, add it to the PathFinder
            PathFinder pathFinder = LevelManager.Instance.CurrentLevel.AINodeParent.GetComponent<PathFinder>();

            //Get the second child of each Player prefab; this is used for the AI node 
            // - just a cube that moves around the scene with the mouse/analog stick position)
            pathFinder.AddSceneAINode(transform.GetChild(1).gameObject);
        }

        // Initialize also sets lives; this later assignment in Start wins if match lives changed
        // in between.
        lives = MatchOptions.GameLives;

        heartTarget = GetComponentInChildren<HeartTarget>();

        if (heartTarget != null)
        {
            heartTarget.SetPlayerParent(this);
        }

        SetupTimers();

        tauntController = GetComponentInChildren<TauntController>();
    }

    /// <summary>
    /// Sets up our various timers. 
    /// 
    /// The invulnerablity timer is a general state timer for the Player, basically a cooldown for attacking and bumping.
    /// 
    /// The bumpertimer is a cooldown for the AI to bump
    /// </summary>
    private void SetupTimers()
    {
        // Guarded so an existing invulnerability timer is reused, but the bumper and vibrate
        // timers are added on every call.
        if (invulnerabilityTimer == null)
        {
            invulnerabilityTimer = gameObject.AddComponent<IndependentTimer>();
            invulnerabilityTimer.TimerFinished += InvulnerabilityTimer_Finished;
        }

        bumperTimer = gameObject.AddComponent<IndependentTimer>();
        bumperTimer.TimerFinished += BumperTimer_TimerFinished;

        canBump = true;

        _ControllerVibrateTimer = gameObject.AddComponent<IndependentTimer>();
        _ControllerVibrateTimer.TimerFinished += () => 
        {
            StopControllerVibrate();
        };
        
    }

    /// <summary>
    /// Sets the control type and sets the Player tag to AIPLayer or Player appropriately.
    /// </summary>
    /// <param name="targetControlType">The input type - Arrow pad, a game controller number, or the AI.</param>
    public void SetPlayerControlType(IPlayerControl targetControlType)
    {
        controlType = targetControlType;

        //necessary for game over logic, as well as for only letting AI controlled players use the leading pip
        if (controlType.ControllerType == AssignedControlType.AI)
        {
            // The tag drives game-over logic, so it must be set before the match checks players.
            tag = "AIPlayer";

            PlayerManager.TogglePlayerAI(this); ;
        }
    }

    public Vector3 GetHeartShineLocation()
    {
        if (IsFacingLeft)
        {
            // Index 0 is the left-facing location and index 1 the right; the array needs at least
            // two entries.
            return heartShineLocations[0].transform.position;
        }
        else
        {
            return heartShineLocations[1].transform.position;
        }
    }

    /// <summary>
    /// Timer for the general isInvulnerable state.
    /// </summary>
    private void InvulnerabilityTimer_Finished()
    {
        isInvulnerable = false;
    }

    /// <summary>
    /// Initialize this Player - called on instantiation before adding to the PlayerManager via the LevelManager.
    /// </summary>
    public void Initialize( PlayerColors playerColor, string layerToSet)
    {
        SetupLayers(layerToSet);

        lives = MatchOptions.GameLives;

        this.playerColor = playerColor;

        SetColors();

        InitCostumes();
    }
	
	public void InitializeCostumes(int playerIndex)
	{
		PlayerSettings playerSettings = PlayerSettingsContainer.GetPlayerSettings(playerIndex);
		
		// Overwrites the stored settings' head costume for computer players, so the change
		// persists beyond this player.
		if (playerSettings._PlayerType == PlayerType.Computer)
		{
			playerSettings._HeadCostume = Costumes.GetAICostume();
		}
		
		SetCostumePiece(playerSettings._BodyCostume);
		SetCostumePiece(playerSettings._HeadCostume); 
	}

    public void InitCostumes()
    {
        // PlayerNumber is 1-based while the settings index is 0-based, e.g. player 1 reads
        // settings 0.
        InitializeCostumes(PlayerNumber - 1);
    }

    /// <summary>
    /// Set the layer of this GameObject and its children - also calls SetupTeamHitboxes 
    /// </summary>
    /// <param name="targetLayerName">The name of the layer to look for.</param>
    private void SetupLayers(string targetLayerName)
    {
        int layerIndex = LayerMask.NameToLayer(targetLayerName);
        gameObject.layer = layerIndex;

        Transform[] gameObjectsInScene = GetComponentsInChildren<Transform>();

        foreach (Transform t in gameObjectsInScene)
        {
            //the dissolve shader has note slot for this, so cheat collisions
            if (!isDefeated)
            {
                string currentLayer = LayerMask.LayerToName(t.gameObject.layer);
                if (currentLayer.Contains("Player") || currentLayer.Contains("Default"))
                {
                    t.gameObject.layer = layerIndex;
                }
            }
            //for the dead player - removes colliders
            else
            {
                t.gameObject.layer = layerIndex;
            }

        }
    }

    /// <summary>
    /// Sets the body colors for each piece and the heart with the given PlayerColors.
    /// </summary>
    private void SetColors()
    {
        if (colorController == null)
        {
            colorController = GetComponent<PlayerColorController>();
        }

        colorController.SetColor(playerColor);
            
        if (ColorChangedEvent != null)
        {
            ColorChangedEvent(playerColor);
        }

        // Indicators are coloured only outside challenge mode.
        if (!PlayerOptions.Instance.IsInChallengeMode && myIndicator != null)
        {
            PlayerIndicator indicator = myIndicator.GetComponent<PlayerIndicator>();

            if (indicator != null)
            {
                indicator.SetColor(playerColor.bodyColor);
            }
        }
    }

    /// <summary>
    /// Sets torque and propulsion forces.
    /// </summary>
    /// <param name="torque">Torque, or the amount by which to rotate the player per second.</param>
    /// <param name="propulsion">Propulsion, or the force by which to accelerate the player per second.</param>
    public void SetForces(float torque, float propulsion)
    {
        moveController.SetForces(torque, propulsion);
    }

    /// <summary>
    /// Increments the score by one.
    /// </summary>
    public void IncrementScore()
    {
        score++;
    }

    public void DecrementScore()
    {
        score--;
    }

    /// <summary>
    /// Applies heart damage. 
    /// </summary>
    /// <param name="_worldPosition">The position of origin for the damage. Used for both UI and Particles.</param>
    /// <param name="_damage">The damage to apply.</param>
    public void HeartHit(Vector3 _worldPosition, int _damage)
    {
        HeartHit(_worldPosition, _damage, true);
    }

    public void PlayHeartCrack()
    {
        heartTarget.PlayHeartCrack();
    }

    public void HeartHit(Vector3 _worldPosition, int _damage, bool _useParticles)
    {
        //the bumper can send negative damage to whack the player out of the heart
        if (_damage == -1)
        {
            _damage = lives;
        }

        // Lives are only reduced while above zero, so they can reach or pass zero once but not
        // keep dropping.
        if (lives > 0 && _damage > 0)
        {
            if (RemoveLifePointEvent != null)
            {
                RemoveLifePointEvent(_damage);
            }

            lives -= _damage;
        }

        if (_useParticles)
        {
            EmitHitParticles(_worldPosition);
        }
        

        //the only time we would have a negative at this point is if the bumper is whacking us out
        //OR if we're in Challenge mode and we hit the heart
        if (lives <= 0 && _damage > 0)
        {
            PlayerDefeated();
        }
    }

    public void EmitHitParticles(Vector3 position)
    {
        ParticleSystem particles = Instantiate(hitParticles, position, Quaternion.identity) as ParticleSystem;

        particles.gameObject.AddComponent<AutoDestructParticleSystem>();

        particles.transform.parent = LevelManager.Instance.CurrentLevel.transform;
        particles.transform.position = position;

        // Emits a fixed burst of 33 particles on top of the prefab's own emission.
        particles.Emit(33);

        SingletonBase<EffectController>.Instance.SpawnImpactParticles(position);
    }

    public void SpawnPointObject(Player attackerPlayer)
    {
        Color attackerColor = attackerPlayer.BodyColor;

        // Offset -0.5 on Z puts the point sprite in front of the heart toward the camera.
        GameObject pointObject = Instantiate(PlusOnePointObject, HeartSection.transform.position + new Vector3(0.0f, 0.0f, -0.5f), Quaternion.identity) as GameObject;
        pointObject.GetComponent<tk2dSprite>().color = attackerColor;
    }

    public void StartInvulnerablilityTimer()
    {
        invulnerabilityTimer.StartTimer(playerInvulnerabilityLength);
        isInvulnerable = true;
    }

    /// <summary>
    /// Reduces this player's lives by an amount, as using HeartHit and then sets the player to defeat if it's out of lives.
    /// </summary>
    /// <param name="_worldPosition">Position of the Vector3 to base the TraumaAmount on.</param>
    /// <param name="_damage">The damage to apply.</param>
    public void TakeDamage(Vector3 _worldPosition, int _damage, bool showDamageParticles)
    {
        //bit of a hack that lets us debug invulnerable play
        if ((IsInvulnerable && _damage >= 0) || 
            (PlayerOptions.Instance.IsInLocalPlay && PlayerManager.ActivePlayers.Count < 2))
        {
            return;
        }

        // Invulnerability starts before the hit is applied, so it runs even for the fatal hit.
        StartInvulnerablilityTimer();
        HeartHit(_worldPosition, _damage, showDamageParticles);

        if (lives <= 0 && PlayerOptions.Instance.IsInChallengeMode)
        {
            PlayerManager.StartRespawnTimer(challengeModeRespawnTime);
        }
    }

    private void PlayerDefeated()
    {
        // The event fires before IsDefeated is set, so listeners still see the player as not
        // defeated.
        if (PlayerDefeatedEvent != null)
        {
            PlayerDefeatedEvent(this);
        }

        CameraController.RemovePlayer(this);

        IsDefeated = true;

        StartDefeat();
    }

    private void StartDefeat()
    {
        dissolveController.StartDissolve();

        // Must follow IsDefeated = true so SetupLayers moves every child onto the dead layer.
        SetupLayers("DeadPlayer");

        SingletonBase<SFXManager>.Instance.PlayDeathCry();

        // Joints are removed before the knockback so the sections fly apart.
        DestroyCharacterJoints();

        Knockback(5f);
    }

    private void DestroyCharacterJoints()
    {
        //so ugly
        CharacterJoint[] playerJoints = GetComponentsInChildren<CharacterJoint>();

        foreach (CharacterJoint joint in playerJoints)
        {
            Destroy(joint);
        }
    }

    /// <summary>
    /// Turns <see cref="canBump"/> on an off - used to let the player know whether they can
    /// bump yet or not on ontriggerenter.
    /// </summary>
    private void BumperTimer_TimerFinished()
    {
        canBump = true;
    }


    /// <summary>
    /// Gets the "Y/X" direction torwards the camera, zeroing out the Z direction.
    /// </summary>
    /// <param name="rigidBodyPosition">The position of the incoming explosion.</param>
    /// <param name="pushAmount">The power of the explosion knockback.</param>
    /// <returns>The amount to AddExplosionForce with.</returns>
    private Vector3 GetExplosionDirection(Vector3 rigidBodyPosition, float pushAmount)
    {
        Vector3 dir = rigidBodyPosition - heartSprite.transform.position;
        dir.Normalize();
        return dir * pushAmount;
    }

    /// <summary>
    /// Applies a knockback explosion with the given pushAmount to all physics body centers.
    /// </summary>
    /// <param name="pushAmount">The strength of the explosion.</param>
    public void Knockback(float pushAmount)
    {
        physicsController.Knockback(heartSprite.transform.position, pushAmount);
    }

    void FixedUpdate()
    {
        // Speed is damped every physics step before movement input is applied.
        DampenSpeed();

        if (moveController != null  && !lockControls)
        {
            moveController.UpdateController(controlType);
        }
    }

    void Update()
    {
        CheckForTaunt();
    }

	public void Grow()
	{
		iTween.Stop(gameObject);
		// The "onupdatetetarget" key differs from Shrink's "onupdatetarget".
		iTween.ScaleTo(gameObject, iTween.Hash(
			"scale", Vector3.one * GrowSize,
			"time", 3.5f,
			"onupdate", "SizeUpdate",
			"onupdatetetarget",gameObject
			));
	}
	
	public void Shrink()
	{
		// Stopping existing tweens first keeps Grow and Shrink from fighting over scale.
		iTween.Stop(gameObject);
		iTween.ScaleTo(gameObject, iTween.Hash(
			"scale", Vector3.one,
			"time", 3.5f,
			"onupdate", "SizeUpdate",
			"onupdatetarget",gameObject
			));
	}
    /// <summary>
    /// If the control type is not null and the player isn't locked, ask our taunt button if it's pressed, and taunt if it is.
    /// </summary>
    private void CheckForTaunt()
    {
        if (!lockControls && controlType != null && controlType.CheckTaunt())
        {
            // _CanTaunt is cleared during pause by OnPause.
            if (tauntController != null && _CanTaunt)
            {
                tauntController.Taunt();
            }
        }
    }

    private void DampenSpeed()
    {
        //ugh this is slow and ugly, but it'll do for now

        physicsController.DampenSpeed();
    }
    #endregion Unity Events

    #region AI Functions
    // Called from an AIPlayer component that isn't active at the moment;
    // the same lockControls check happens in those Coroutines, so don't bother calling in MoveController
    public void AITurnLeft()
    {
        if (moveController != null  && !lockControls)
        {
            moveController.TurnHead(1f);
        }
    }

    // Called from an AIPlayer component that isn't active at the moment
    public void AITurnRight()
    {
        if (moveController != null  && !lockControls)
        {
            moveController.TurnHead(-1f);
        }
    }

    // Called from an AIPlayer component that isn't active at the moment
    public void AIPropel()
    {
        if (moveController != null  && !lockControls)
        {
            moveController.Propel(1f);
        }
    }
	#endregion AI Functions

    #region Replay Methods
    /// <summary>
    /// Gets the average player center for all four sections.
    /// </summary>
    /// <returns>The avergage Vector3.</returns>
    public Vector3 GetPlayerPosition()
    {
        Vector3 piecesTotal = Vector3.zero;
        
        foreach (GameObject pieces in PlayerSections)
        {
            piecesTotal += pieces.transform.position;
        }

        // Divides by the section count; an empty array gives a NaN position.
        return piecesTotal / PlayerSections.Length;
    }

    public GhostFrameData GetReplayFrameData()
    {
        // Needs at least four sections, each with a child holding the visible rotation.
        return new GhostFrameData()
        {
            piece1Pos = playerSections[0].transform.position,
            piece2Pos = playerSections[1].transform.position,
            piece3Pos = playerSections[2].transform.position,
            piece4Pos = playerSections[3].transform.position,

            piece1Rotation = playerSections[0].transform.GetChild(0).transform.rotation.eulerAngles,
            piece2Rotation = playerSections[1].transform.GetChild(0).transform.rotation.eulerAngles,
            piece3Rotation = playerSections[2].transform.GetChild(0).transform.rotation.eulerAngles,
            piece4Rotation = playerSections[3].transform.GetChild(0).transform.rotation.eulerAngles

        };
    }
    #endregion Replay Methods

    #region Physics Functions

    /// <summary>
    /// Applies the velocity to all rigidbodies in the prefab.
    /// </summary>
    /// <param name="velocity">The force to fling the player sections with.</param>
    public void SetAllRigidbodyLinearVelocities(Vector3 velocity)
    {
        physicsController.SetAllRigidbodyLinearVelocities(velocity);
    }

    // temp hack - biggest thing you have to worry about with pushing them is that ideally it'll be
    // a push in the camera direction, but we don't really know anything about camera positioning in this
    // script right now

    /// <summary>
    /// Temporary function to apply an executional force to ONLY the heart target.
    /// </summary>
    /// <param name="impulse"></param>
    public void AddImpulseToHead(Vector3 impulse)
    {
        physicsController.AddImpulseToHead(impulse);
    }

    public void AddImpulseToAllRigidbodies(Vector3 impulse)
    {
        physicsController.AddImpulseToAllRigidbodies(impulse);
    }

    public void AddForceToAllRigidbodies(Vector3 force)
    {
        physicsController.AddForceToAllRigidbodies(force);
    }

    public void DampenRigidBodies(float angularAmount, float velocityAmount)
    {
        physicsController.DampenRigidBodies(angularAmount, velocityAmount);
    }

    /// <summary>
    /// Gets the average velocity for all rigidbodies on this player.
    /// </summary>
    /// <returns>The average velocity.</returns>
    public Vector3 GetAverageVelocity()
    {
        return physicsController.GetAverageVelocity();
    }

    /// <summary>
    /// Toggles the isKinematic setting for all Rigidbody elements attached to the player. Turning isKinematic back off resets velocities, angular and linear.
    /// </summary>
    public void ToggleKinematic(bool setKinematic)
    {
        // Can be called before Awake has cached the controller, so a null check is needed here.
        if (physicsController == null)
        {
            return;
        }

        physicsController.ToggleKinematic(setKinematic);
    }

    #endregion Physics Functions

    /// <summary>
    /// A small Coroutine to wait until FixedUpdate() to set the player pieces Kinematic, letting the MoveController initialization happen.
    /// </summary>
    /// <returns>A WaitForFixedUpdate() call.</returns>
    private System.Collections.IEnumerator DelayPlayerKinematic()
    {
        yield return new WaitForFixedUpdate();
        ToggleKinematic(true);
    }

    public void ChangeColor(PlayerColors targetColor)
    {
        playerColor = targetColor;
        SetColors();
    }

    public void SetCostumePiece(CostumeData data)
    {
        if (costumeController == null)
        {
            costumeController = GetComponent<PlayerCostumeController>();
        }

        // Costumes are skipped until a colour is set, since they are tinted with the body colour.
        if (playerColor != null)
        {
            costumeController.SetCostumePiece(data, playerColor.bodyColor);
        }
    }

    public void OnPause(bool isPaused)
    {
        _CanTaunt = !isPaused;

        AIPlayer ai = GetComponent<AIPlayer>();

        if (ai != null && ai.enabled)
        {
            ai.OnPause(isPaused);
        }     
    }

    public void ReducePropulsionVelocity()
    {
        moveController.ReducePropulsionVelocity();
    }

    public void RestorePropulsionVelocity()
    {
        moveController.RestorePropulsionVelocity();
    }

    /// <summary>
    /// Vibrate the PlayerControlType's controller at the given strengths, if it isn't an arrow pad.
    /// </summary>
    /// <param name="leftMotor">The left trigger.</param>
    /// <param name="rightMotor">The right trigger.</param>
    /// <param name="length">Length of the vibration.</param>
    public void SetControllerVibrate(float leftMotor, float rightMotor, float length)
    {
        IControllerVibrate vibratable = controlType as IControllerVibrate;
        if (vibratable != null)
        {
            // Restarting the timer extends the rumble; when it ends StopControllerVibrate runs.
            _ControllerVibrateTimer.StartTimer(length);
            vibratable.Vibrate(leftMotor, rightMotor);
        }
    }

    public void StopControllerVibrate()
    {
        IControllerVibrate vibratable = controlType as IControllerVibrate;
        if (vibratable != null)
        {
            vibratable.StopVibrate();
        }
    }
    #region IBumperActor Methods
    public void ApplyBump(Vector3 pushVector)
    {
        // A 0.2 second cooldown drops repeated bumps from overlapping triggers.
        if (canBump)
        {
            AddImpulseToAllRigidbodies(pushVector);

            canBump = false;
            bumperTimer.StartTimer(0.2f);
        }
    }
    #endregion IBumperActor Methods

    #region IForceAreaActor Methods
    public void ApplyConstantForce(Vector3 force)
    {
        physicsController.AddForceToAllRigidbodies(force);
    }

    public void ApplyBurstForce(Vector3 force)
    {
        // Burst forces go only to the head, unlike constant forces which reach every body.
        physicsController.AddImpulseToHead(force);
    }
	#endregion IForceAreaActor Methods

	#region ILavaActor Methods
	public void ApplyLavaPush(Vector3 impulse)
	{
		AddImpulseToAllRigidbodies(impulse);
	}
    #endregion ILavaActor Methods

    /// <summary>
    /// Zeroes out the linear velocity of all the player's rigidbodies.
    /// </summary>
    public void ResetVelocity()
    {
        SetAllRigidbodyLinearVelocities(Vector3.zero);
    }

    #region IExplosionAffector Methods
    public void IsInExplosionRadius(Vector3 direction)
    {
    }
    #endregion IExplosionAffector Methods
}
