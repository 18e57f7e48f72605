/*
 * Runs a score timer while the rigidbody is non-kinematic, which the first collision makes it, and
 * shows a 3-2-1 countdown sprite while the ball is nearly still, bumping it with bumpForce when
 * the idle time runs out. StartTimer and StopTimer are called from outside, keeping the best time
 * in maxTimer; both values are drawn in OnGUI.
 */
using UnityEngine;

public class OprahBall : MonoBehaviour
{
	private void Start()
	{
		this.timerEnabled = true;
		this.idleTimer = this.idleTimerSetting;
		this.countdownSpriteObject = base.transform.GetChild(0).gameObject;
		this.countdownSpriteFromTexture = this.countdownSpriteObject.GetComponent<tk2dSpriteFromTexture>();
		this.countdownSpriteObject.SetActive(false);
	}

	private void Update()
	{
		if (this.timerEnabled && !base.rigidbody.isKinematic)
		{
			this.timer += Time.deltaTime;
		}
		if (!base.rigidbody.isKinematic)
		{
			// Squared speed above 2, about 1.41 units per second, counts as moving and resets the
			// idle countdown.
			if (base.rigidbody.velocity.sqrMagnitude > 2f)
			{
				this.idleTimer = this.idleTimerSetting;
				if (this.countdownSpriteObject.activeSelf)
				{
					this.countdownSpriteObject.SetActive(false);
				}
			}
			else
			{
				if (!this.countdownSpriteObject.activeSelf)
				{
					this.countdownSpriteObject.SetActive(true);
				}
				float previousIdleTimer = this.idleTimer;
				this.idleTimer -= Time.deltaTime;
				// These branches fire on the frame the timer crosses 2 or 1; the '3' texture is
				// instead reapplied on every frame spent between 2 and 3.
				if (this.idleTimer < 2f && previousIdleTimer >= 2f)
				{
					this.countdownSpriteFromTexture.texture = this.bitmapCountdown2;
					this.countdownSpriteFromTexture.ForceBuild();
				}
				else if (this.idleTimer < 1f && previousIdleTimer >= 1f)
				{
					this.countdownSpriteFromTexture.texture = this.bitmapCountdown1;
					this.countdownSpriteFromTexture.ForceBuild();
				}
				else if (this.idleTimer < 3f && this.idleTimer > 2f && previousIdleTimer != this.idleTimer)
				{
					this.countdownSpriteFromTexture.texture = this.bitmapCountdown3;
					this.countdownSpriteFromTexture.ForceBuild();
				}
				if (this.idleTimer <= 0f)
				{
					base.rigidbody.AddForce(this.bumpForce);
					// The countdown restarts after the bump, so a ball that stays still is bumped
					// every idleTimerSetting seconds.
					this.idleTimer = this.idleTimerSetting;
				}
			}
		}
		if (this.ScoreLabel != null)
		{
			this.ScoreLabel.text = this.timer.ToString("F1");
		}
		// Resets child 0's world rotation each frame so the countdown sprite stays upright
		// whatever the ball's rotation.
		base.transform.GetChild(0).transform.rotation = Quaternion.identity;
	}

	private void OnGUI()
	{
		GUI.skin.label.fontSize = 20;
		GUI.Label(new Rect(200f, 10f, 400f, 200f), "current timer: " + this.timer.ToString());
		GUI.Label(new Rect(200f, 30f, 400f, 200f), "high score: " + this.maxTimer.ToString());
	}

	private void OnCollisionEnter(Collision collision)
	{
		base.rigidbody.isKinematic = false;
	}

	public void StartTimer()
	{
		this.timerEnabled = true;
		this.timer = 0f;
	}

	public void StopTimer()
	{
		// Only a longer run replaces the best time.
		if (this.timer > this.maxTimer)
		{
			this.maxTimer = this.timer;
		}
		this.timerEnabled = false;
	}

	public float idleTimerSetting;

	public Vector3 bumpForce;

	public Texture bitmapCountdown3;

	public Texture bitmapCountdown2;

	public Texture bitmapCountdown1;

	public UILabel ScoreLabel;

	private float timer;

	private float maxTimer;

	private bool timerEnabled;

	private float idleTimer;

	private GameObject countdownSpriteObject;

	private tk2dSpriteFromTexture countdownSpriteFromTexture;
}
