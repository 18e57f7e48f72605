using UnityEngine;


public class CreditsScreen : BaseMenuScreen 
{
	[SerializeField]
	private GameObject creditsPanel;
	[SerializeField]
	private float moveSpeed;
	private Vector3 originalPosition;
	private bool isMoving;
	[SerializeField]
	private float maxPosition = 1400f;

	// Use this for initialization
	void Awake () {
		// Saves the credits panel's own local position, and Enter puts the panel back to it on
		// each visit.
		originalPosition = creditsPanel.transform.localPosition;
	}

	public override void Enter ()
	{
		base.Enter ();
		creditsPanel.transform.localPosition = originalPosition;
		
		isMoving = true;
	}


	// Update is called once per frame
	void Update () {
		if(!isMoving)
		{
			return;
		}

		// Moves in world space, while the stop check below reads local y against maxPosition.
		creditsPanel.transform.position += (new Vector3(0, moveSpeed * Time.deltaTime, 0));
		if(creditsPanel.transform.localPosition.y > maxPosition)
		{
			isMoving = false;
			// When the panel passes maxPosition the credits end and the screen returns to the
			// title.
			stateManager.ChangeState<TitleScreen>();
		}
	}
}
