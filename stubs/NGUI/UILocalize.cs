// Stand-in for NGUI's UILocalize: sets its UILabel's text from its key (at Start, on enable, when the key is set,
// and on the "OnLocalize" message a language change sends), then raises OnLocalized (the game's own addition).
using System;
using UnityEngine;

public class UILocalize : MonoBehaviour
{
    [SerializeField] private string mKey;

    private bool mStarted;

    public event Action OnLocalized;

    public string key
    {
        get { return mKey; }
        set
        {
            mKey = value;
            OnLocalize();
        }
    }

    private void Start()
    {
        mStarted = true;
        OnLocalize();
    }

    private void OnEnable()
    {
        if (mStarted)
        {
            OnLocalize();
        }
    }

    private void OnLocalize()
    {
        if (string.IsNullOrEmpty(mKey))
        {
            return;
        }
        UILabel label = GetComponent<UILabel>();
        if (label != null)
        {
            label.text = Localization.Get(mKey);
        }
        if (OnLocalized != null)
        {
            OnLocalized();
        }
    }
}
