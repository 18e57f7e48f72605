using UnityEngine;

public class RotateBehavior : MonoBehaviour
{
	[SerializeField]
	private bool initialDelay;
	public Vector3 rotationSpeed;
	public bool randomStartRotation;
	private Quaternion originalRotation;
	private bool isRotating;

	private Rigidbody customRigidBody;

	void OnDestroy()
	{
		PreGameState.OnLoadedMatch -= SceneReset;
		GameScreen.OnBeginMatch -= OnBeginMatch;
	}

	/// <summary>
	/// Only z is randomised, so the piece spins in the screen plane and keeps its x and y tilt.
	/// </summary>
	void Start()
	{
		if (randomStartRotation)
		{
			Vector3 startRotation = transform.rotation.eulerAngles;
			transform.rotation = Quaternion.Euler(startRotation.x, startRotation.y, Random.value * 360);
		}

		// Store original rotation for resets
		originalRotation = transform.rotation;

		// Register events
		PreGameState.OnLoadedMatch += SceneReset;
		GameScreen.OnBeginMatch += OnBeginMatch;

		customRigidBody = GetComponent<Rigidbody>();
	}

	/// <summary>
	/// Runs before Start, so the delay flag is set before any FixedUpdate can rotate.
	/// </summary>
	void Awake()
	{
		// Reset and check for our initial delay
		DelayCheck();
	}

	// Called when we actually begin playing
	void OnBeginMatch()
	{
		isRotating = true;
	}

	void DelayCheck()
	{
		// If we have an initial delay, make sure we are NOT rotating until game actually begins.
		if (initialDelay)
		{
			isRotating = false;
		}
		else
		{
			isRotating = true;
		}
	}

	// Add this game object to the list of things to reset on match ends.
	void OnEnable()
	{
		SingletonBase<WorldManager>.Instance.AddResetObject(gameObject);
	}

	public void SceneReset()
	{
		// On scene resets, replay back to our starting position.
		// If we have an initial delay, we want to make to stop rotating again.
		DelayCheck();
		// With a rigidbody, this sets the transform directly, so the body snaps back rather than
		// being interpolated.
		transform.rotation = originalRotation;
	}

	void FixedUpdate()
	{
		if (!isRotating)
			return;

		//custom rigid body can have move rotation applied.
		if (customRigidBody != null)
		{
			// MoveRotation turns the body through physics so it still pushes what it touches; the
			// step is the degrees per second times the frame time.
			customRigidBody.MoveRotation(rigidbody.rotation * Quaternion.Euler( rotationSpeed * Time.deltaTime ));
		}
		//fallback is to rotate the transform like before
		else
		{
			transform.Rotate(rotationSpeed * Time.deltaTime); 
		}
	}
}
