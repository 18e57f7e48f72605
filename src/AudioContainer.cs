/*
 * A MonoBehaviour that builds the audio channels as components on its own GameObject and hands
 * itself to Audio.Initialize. It then keeps that object alive across scene loads with
 * DontDestroyOnLoad. A container created later sees Audio already initialized, marks itself, and
 * destroys its own GameObject in Update. Only the first container becomes Instance.
 */
using UnityEngine;

public class AudioContainer : MonoBehaviour
{
    [HideInInspector]
	public AudioClip[] GenericGoodWorkVO;

    [HideInInspector]
	public AudioClip[] GenericWrongVO;

    [HideInInspector]
	public AudioClip GenericPickupFX;

    [HideInInspector]
	public AudioClip GenericDropFX;

    [HideInInspector]
    public AudioClip GenericClickFX;

    [HideInInspector]
    public VOAudioSource VOAudioSourceOne;

    [HideInInspector]
    public VOAudioSource VOAudioSourceTwo;

    [HideInInspector]
	public AudioSource AmbientAudioSourceOne;

    [HideInInspector]
	public AudioSource AmbientAudioSourceTwo;

    [HideInInspector] 
    public DualAudioSource _AmbientAudioSourceOne;

    [HideInInspector] 
    public DualAudioSource _AmbientAudioSourceTwo;

    [HideInInspector]
    public FXAudioSource[] FXAudioSources;

	/// <summary>
	/// The effect pool gets MaxAudioSources - 4 slots. The default of 10 gives 6; exactly 4 gives
	/// an empty pool where every effect fails; below 4 the array size is negative and Awake throws.
	/// </summary>
	public int MaxAudioSources = 10;

	[HideInInspector]
	public int LastGoodWork = -1;

	[HideInInspector]
	public int LastWrong = -1;


    void Awake()
    {
    	
		if (Audio.Initialized)
		{
			alreadyInitialized = true;
		}
		else
		{
            // VO
			VOAudioSourceOne = (VOAudioSource) gameObject.AddComponent(typeof(VOAudioSource));
            VOAudioSourceTwo = (VOAudioSource)gameObject.AddComponent(typeof(VOAudioSource));

            // Music
            _AmbientAudioSourceOne = gameObject.AddComponent<DualAudioSource>();
            _AmbientAudioSourceOne.PlayOnAwake = false;
            // Priority 0 is the highest priority for a Unity audio source, so music is the last to
            // be culled when voices run short.
            _AmbientAudioSourceOne.Priority = 0;

            _AmbientAudioSourceTwo = gameObject.AddComponent<DualAudioSource>();
            _AmbientAudioSourceTwo.PlayOnAwake = false;
            _AmbientAudioSourceTwo.Priority = 0;
            
            // FX
            FXAudioSources = new FXAudioSource[MaxAudioSources - 4];
            for (int i = 0; i < FXAudioSources.Length; i++)
            {
                FXAudioSources[i] = (FXAudioSource)gameObject.AddComponent(typeof(FXAudioSource));
            }
            
            Audio.Initialize(this);
            
            DontDestroyOnLoad(this);
            
        }

        
    }

	private bool alreadyInitialized = false;

	void Start()
	{
		if (!alreadyInitialized)
		{
			instance = this;
		}
	}

	private static AudioContainer instance = null;

	public static AudioContainer Instance {
		get {
			return instance;
		}
	}

	/// <summary>
	/// A duplicate waits until Update to destroy itself, after its Awake and Start have run.
	/// </summary>
	void Update()
	{
		if (alreadyInitialized)
		{
			Destroy(this.gameObject);

		}

	}
}
