using UnityEngine;

public class PlayerIndicator : MonoBehaviour {

	[SerializeField]
	private float timeToDisplay;

	[SerializeField]
	private float lerpSpeed = 0.2f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Counts down only while positive; Hide runs once, on the frame the timer reaches zero or
		// below.
		if (timeToDisplay > 0) {
			timeToDisplay -= Time.deltaTime;
			if (timeToDisplay <= 0) {
				Hide ();
			}
		}

		// Turns the local up axis toward the main camera every frame.
		transform.up = Camera.main.transform.position - transform.position;
	}

	public void SetColor(Color _inColor)
	{
		renderer.material.color = _inColor;
	}

	public void Show()
	{
		gameObject.SetActive (true);
	}

	private void Hide()
	{
		// Shrinks to zero over lerpSpeed seconds, after which iTween calls OnHideComplete by name.
		iTween.ScaleTo (gameObject, iTween.Hash ("scale", new Vector3(0,0,0), "time", lerpSpeed, "oncomplete", "OnHideComplete", "easetype", iTween.EaseType.easeInOutExpo));
	}

	void OnHideComplete()
	{
		// Restores full scale so the next Show appears at normal size.
		transform.localScale = new Vector3 (1, 1, 1);
		gameObject.SetActive (false);
	}
}
