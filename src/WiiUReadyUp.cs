/*
 * Runs a join screen for the Wii U GamePad: Update polls the GamePad each frame, A marks the
 * player ready and B marks them unready. Each change swaps the join, checkmark and leave widgets,
 * adds or removes the GamePad from the active controls, animates the checkmark fill and raises
 * ReadyChanged. Awake must build the text style before it lays out positions, because the label is
 * measured with that style. OnGUI draws a dimmed overlay, a GamePad picture, a moving bubble and a
 * label, but only in two match types and only while the player is not ready.
 */
using UnityEngine;
using System;
using System.Collections;


public class WiiUReadyUp : MonoBehaviour {

    [SerializeField]
    Font _ReadyUpFont;

    [SerializeField]
    UISprite _CheckmarkSprite;

    [SerializeField]
    UISprite _JoinButtonSprite;

    [SerializeField]
    UIWidget _LeaveInfo;

    [SerializeField]
    Texture2D _GamepadSprite;

    [SerializeField]
    Texture2D _BubbleSprite;

    /// <summary>
    /// Raised after the widgets and active controls are updated, so handlers can read IsReady and
    /// get the new state.
    /// </summary>
    public System.Action ReadyChanged;

    Texture2D _BackgroundSprite;

    GUIStyle _ReadyUpStyle;
    GUIContent _JoinContent;
    Rect _GamePadPosition;
    Rect _BubbleRect;
    Vector2 _BubblePosition;

    Rect _LabelPosition;
    Rect _BackgroundPosition;

    bool _IsReady;

    /// <summary>
    /// Gets a value indicating whether this <see cref="WiiUReadyUp"/> is ready.
    /// </summary>
    /// <value><c>true</c> if is ready; otherwise, <c>false</c>.</value>
    public bool IsReady {
        get {
            return _IsReady;
        }
    }

    /// <summary>
    /// The order matters: CalculateGuiPositions calls CalcSize on _ReadyUpStyle, which
    /// InitializeGuiStyle creates.
    /// </summary>
    void Awake() {
        InitializeGuiStyle();
        CalculateGuiPositions();
        SetupBackgroundSprite();
    }

    void CalculateGuiPositions() {
        //Setup position labal
        _JoinContent = new GUIContent(Localization.Get("PlayerSelect_ToJoin"));
        var labelSize = _ReadyUpStyle.CalcSize(_JoinContent);

        //Setup GamePad Position
        var targetWidth = 854;
        var targetHeight = 480;

        _GamePadPosition = new Rect( targetWidth / 2 - _GamepadSprite.width / 2, targetHeight / 2 - _GamepadSprite.height / 2, _GamepadSprite.width, _GamepadSprite.height);
        // The label is centred horizontally and sits directly under the GamePad image.
        _LabelPosition = new Rect(targetWidth / 2 - labelSize.x / 2, _GamePadPosition.y + _GamepadSprite.height, labelSize.x, labelSize.y); 
        
        var bubbleOffset = new Vector2( 20, 20 );
        // The bubble overlaps the GamePad's top-right corner by 20 pixels on each axis.
        var bubblePosition = new Vector2( _GamePadPosition.x + _GamepadSprite.width - bubbleOffset.x, _GamePadPosition.y - _BubbleSprite.height + bubbleOffset.y);
        _BubblePosition = bubblePosition;

        // This loops the bubble 20 pixels right and 20 pixels up over 2.5 seconds and back again.
        // Each step is passed to BubblePositionUpdated.
        iTween.ValueTo(gameObject,
                       iTween.Hash("from", bubblePosition,
                                   "to", bubblePosition + new Vector2(bubbleOffset.x, -bubbleOffset.y),
                                   "time", 2.5f,
                                   "looptype", iTween.LoopType.pingPong,
                                   "easetype", iTween.EaseType.easeInOutQuad,
                                   "onupdate", "BubblePositionUpdated"));

        int sizeIncrease = 20;
        // This overlay runs 10 pixels past every edge, giving the rect (-10, -10, 874, 500).
        _BackgroundPosition = new Rect(-(sizeIncrease / 2), -(sizeIncrease / 2), (targetWidth + sizeIncrease), (targetHeight + sizeIncrease));
    }

    void SetupBackgroundSprite () {
        // A single half-transparent black pixel, which DrawUnready stretches over the whole screen
        // to dim it.
        _BackgroundSprite = new Texture2D(1, 1);
        _BackgroundSprite.SetPixel(0, 0, new Color(0, 0, 0, 0.5f));
        _BackgroundSprite.Apply();
    }

    void InitializeGuiStyle() {
        _ReadyUpStyle = new GUIStyle();
        _ReadyUpStyle.font = _ReadyUpFont;
        _ReadyUpStyle.fontSize = 40;
        _ReadyUpStyle.normal.textColor = Color.white;
    }

    /// <summary>
    /// Shows the ready up box for a player.
    /// </summary>
    public void Show() {
        // This resets to unready without raising ReadyChanged and without changing the active
        // controls.
        gameObject.SetActive(true);
        _IsReady = false;
        SetWidgetState(_JoinButtonSprite, true);
        SetWidgetState(_CheckmarkSprite,  false);
        SetWidgetState(_LeaveInfo,         false);
    }

    /// <summary>
    /// Hides the ready up box for the player.
    /// </summary>
    public void Hide() {
        gameObject.SetActive(false);
    }

    void BubblePositionUpdated(Vector2 updatedBubblePosition) {
        _BubblePosition = updatedBubblePosition;
    }

    void Update () {
        CheckForReady ();
    }

    void CheckForReady() {
        var gamePad = WiiUInput.GetGamePad ();

        // The two checks run one after the other. If A and B are both pressed in the same frame,
        // the player becomes ready and then unready, and the event fires twice.
        if (!_IsReady && gamePad.GetButtonDown(WiiUGamePadButton.A)) {
            _IsReady = true;
            InvokeReadyChangedEvent ();
        } 

        if (_IsReady && gamePad.GetButtonDown (WiiUGamePadButton.B)) {
            _IsReady = false;
            InvokeReadyChangedEvent ();
        }
    }

    void InvokeReadyChangedEvent() {
        SetWidgetState(_JoinButtonSprite, !_IsReady);
        SetWidgetState(_CheckmarkSprite,  _IsReady);
        SetWidgetState(_LeaveInfo,        _IsReady);

        if (_IsReady) {
            PlayerControlManager.AddWiiUGamepadToActiveControls ();
            StartCoroutine (TweenInCheckmarkSprite());
        } else {
            PlayerControlManager.RemoveWiiUGamepadFromActiveControls();
        }

        if (ReadyChanged != null) ReadyChanged ();
    }

    IEnumerator TweenInCheckmarkSprite() {
        SetCheckmarkFillAmount(0f);
        // Stopping the named tween first means a repeated ready restarts the fill from zero
        // instead of running two tweens at once.
        iTween.StopByName(_CheckmarkSprite.gameObject, "ChechmarkTween");

        yield return new WaitForEndOfFrame();

        // The tween runs on the checkmark's object, but updates go to CheckmarkValueChanged on
        // this object.
        iTween.ValueTo(_CheckmarkSprite.gameObject,
                       iTween.Hash("from",
                                   0.0f,
                                   "to",
                                   1.0f,
                                   "time",
                                   0.5f,
                                   "name",
                                   "ChechmarkTween",
                                   "onupdate",
                                   "CheckmarkValueChanged",
                                   "onupdatetarget",
                                   gameObject));
    }

    void CheckmarkValueChanged (float fillAmount) {
        SetCheckmarkFillAmount (fillAmount);
    }

    void SetCheckmarkFillAmount(float fillAmount) {
        _CheckmarkSprite.fillAmount = fillAmount;
    }

    void SetWidgetState(UIWidget sprite, bool isActive) {
        sprite.gameObject.SetActive(isActive);
    }

    [GuiTarget (GuiTarget.Target.Gui840x480)]
    void OnGUI() {
        // Returns early unless the match is HeartDrop or BombAttack.
        if (!MatchTypeController.IsCurrentMatchType (MatchType.HeartDrop) && 
            !MatchTypeController.IsCurrentMatchType(MatchType.BombAttack)) return;

        if (_IsReady) {
            DrawReady();
        } else {
            DrawUnready();
        }
    }

    void DrawUnready() {
        GUI.DrawTexture(_BackgroundPosition, _BackgroundSprite, ScaleMode.StretchToFill, true);
        GUI.DrawTexture(_GamePadPosition, _GamepadSprite);
        GUI.DrawTexture(new Rect(_BubblePosition.x, _BubblePosition.y, _BubbleSprite.width, _BubbleSprite.height), _BubbleSprite);
        GUI.Label(_LabelPosition, _JoinContent, _ReadyUpStyle);
    }   

    /// <summary>
    /// Draws nothing; while ready, only the widgets show the state.
    /// </summary>
    void DrawReady() {
    }
}
