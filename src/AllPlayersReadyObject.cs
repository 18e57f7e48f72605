using UnityEngine;

/// <summary>
/// "All players ready" banner of the lobby; it pops in when shown and is switched off when hidden.
/// </summary>
public class AllPlayersReadyObject : MonoBehaviour
{
    private Vector3 _OriginalScale;
    private bool _IsScaleSaved;

    /// <summary>
    /// Showing again while already shown does not replay the pop.
    /// </summary>
    public void Show()
    {
        if (!_IsScaleSaved)
        {
            _OriginalScale = transform.localScale;
            _IsScaleSaved = true;
        }

        if (gameObject.activeSelf)
        {
            return;
        }

        gameObject.SetActive(true);
        transform.localScale = _OriginalScale;
        iTween.ScaleFrom(gameObject, iTween.Hash("scale", _OriginalScale * 0.5f, "time", 0.25f, "easetype", iTween.EaseType.easeOutBack));
    }

    public void Hide()
    {
        if (_IsScaleSaved)
        {
            iTween.Stop(gameObject);
            transform.localScale = _OriginalScale;
        }

        gameObject.SetActive(false);
    }
}
