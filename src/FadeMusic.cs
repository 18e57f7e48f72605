/*
 * Lerps the source's volume from its level at Initialize to volumeTo over duration seconds; Update
 * does nothing until Initialize sets isRunning.
 */
using UnityEngine;

/// <summary>
/// Fades one ambient source's volume once, then removes itself.
/// </summary>
public class FadeMusic : MonoBehaviour
{
    private DualAudioSource source;
    private float volumeTo;
    private float startVolume;
    private float duration;
    private float elapsedTime;
	
    private bool isRunning;
	
    public void Initialize(float volumeTo, DualAudioSource source, float duration)
    {
        this.source = source;
        this.volumeTo = volumeTo;
        this.startVolume = source.Volume;
        this.duration = duration;
        isRunning = true;
    }
	
    void Update()
    {
        if (isRunning)
        {
            elapsedTime += Time.deltaTime;
            // Past the duration t exceeds 1 and Lerp clamps it, so fade lands on volumeTo.
            float t = elapsedTime / duration;
	
            float fade = Mathf.Lerp(startVolume, volumeTo, t);
            if(Mathf.Approximately(fade, volumeTo))
            {
                startVolume = volumeTo;
                isRunning = false;
				
                // Destroy takes effect after this frame, so the final volume is still written
                // below.
                Destroy(this);
            }
	
            source.Volume = fade;
        }
    }
}
