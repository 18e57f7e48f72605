/*
 * Plays sound effects looked up by name among clips assigned in the inspector. Start copies the
 * serialized name and clip pairs into a dictionary. PlaySound looks a name up there and hands the
 * clip to Audio.PlayFX at the global SFX volume. Each PlayX method picks a random name from a
 * fixed list and goes through the same lookup, so a listed name plays only if a clip with exactly
 * that name was assigned.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SFXInfo
{
   /// <summary>
   /// Dictionary key used by PlaySound; it must match the names in the random lists below.
   /// </summary>
   public string _ClipName;
   public AudioClip _Clip; 
}

public class SFXManager : SingletonBase<SFXManager>
{
    [SerializeField]
    private SFXInfo[] _SFXClips;
    /// <summary>
    /// Filled once in Start, so PlaySound calls made before Start find nothing and play nothing.
    /// </summary>
    private Dictionary<string, AudioClip> soundList = new Dictionary<string, AudioClip>();

    /// <summary>
    /// Name pools for the random players; each entry is only a key into soundList.
    /// </summary>
    string[] _GridCracks = new string[] { "SFX_GridCrack1", "SFX_GridCrack2", "SFX_GridCrack3" };
    string[] _BattleCrys = new string[] { "SFX_SlowMoBattleCry01", "SFX_SlowMoBattleCry02", "SFX_SlowMoBattleCry03", "SFX_SlowMoBattleCry04", "SFX_SlowMoBattleCry05" };
    string[] _DeathCrys = new string[] { "SFX_DeathCry01", "SFX_DeathCry02", "SFX_DeathCry03" };
    string[] _SwordHits = new string[] { "SFX_CrossingSwords", "SFX_CrossingSwords2", "SFX_CrossingSwords3" };
    string[] _Taunts = new string[] { "PlayerTaunt", "PlayerTaunt2", "PlayerTaunt3", "PlayerTaunt4", "PlayerTaunt5", "PlayerTaunt6", "PlayerTaunt7"};
    string[] _ImpactDistortions = new string[] { "SFX_ImpactDistortion1", "SFX_ImpactDistortion2", "SFX_ImpactDistortion3" };
    string[] _LavaHit = new string[] { "SFX_Lava_Hit", "SFX_Lava_Hit2", "SFX_Lava_Hit3" };
    string[] _targetHitSounds = new string[] { "SFX_Target_HitTarget01", "SFX_Target_HitTarget02", "SFX_Target_HitTarget03", "SFX_Target_HitTarget04" };
	string[] _touchAcidSounds = new string[] { "SFX_TouchAcid01", "SFX_TouchAcid02", "SFX_TouchAcid03" };
    string[] _zonesBumpers = new string[] { "SFX_Zones_Bumper01", "SFX_Zones_Bumper02", "SFX_Zones_Bumper03" };
    string[] _bombThrows = new string[] { "SFX_Blastopus_BombThrow01", "SFX_Blastopus_BombThrow02", "SFX_Blastopus_BombThrow03" };
    string[] _voiceOnThrows = new string[] { "SFX_Blastopus_VoiceThrow01", "SFX_Blastopus_VoiceThrow02", "SFX_Blastopus_VoiceThrow03", 
                                                "SFX_Blastopus_VoiceThrow04", "SFX_Blastopus_VoiceThrow05", "SFX_Blastopus_VoiceThrow06" };
    string[] _fuseSounds = new string[] { "SFX_Blastopus_Fuse01", "SFX_Blastopus_Fuse02", "SFX_Blastopus_Fuse03", "SFX_Blastopus_Fuse04" };
    string[] _explosionSounds = new string[] { "SFX_Blastopus_Explosion01", "SFX_Blastopus_Explosion02", "SFX_Blastopus_Explosion03" };
    string[] _starwhalHitSounds = new string[] { "SFX_Blastopus_StarwhalHit01", "SFX_Blastopus_StarwhalHit02", "SFX_Blastopus_StarwhalHit03",
                                                    "SFX_Blastopus_StarwhalHit04", "SFX_Blastopus_StarwhalHit05", "SFX_Blastopus_StarwhalHit06", "SFX_Blastopus_StarwhalHit07"};

    void Start()
    {
        if (_SFXClips != null && _SFXClips.Length > 0)
        {
            foreach (SFXInfo s in _SFXClips)
            {
                // Dictionary.Add throws on a repeated _ClipName, so each name may appear only once
                // in _SFXClips.
                soundList.Add(s._ClipName, s._Clip);
            }
        }
    }

    public void PlaySound(string keyName, float modifierVolume = 1f, bool forceOnlyOneSFX = false)
    {
        AudioClip clip;
        // Null, empty or unknown names return silently rather than throwing.
        if (!string.IsNullOrEmpty(keyName) && soundList.TryGetValue(keyName, out clip))
        {
            // With forceOnlyOneSFX set, a clip that Audio.IsSFXPlaying reports as already playing
            // is not started again; otherwise overlapping copies are allowed.
            if (!forceOnlyOneSFX || forceOnlyOneSFX && !Audio.IsSFXPlaying(clip))
                Audio.PlayFX(clip, this.gameObject, GameOptions.SFXVolume * modifierVolume);
        }
    }

    public void PlayGridCrack() { PlayRandomSound(_GridCracks); }
    public void PlayImpactDistortion() { PlayRandomSound(_ImpactDistortions); }
    public void PlayTargetHit() { PlayRandomSound(_targetHitSounds); }
    public void PlayBattleCry() { PlayRandomSound(_BattleCrys); }
    public void PlayRandomLavaHit() { PlayRandomSound(_LavaHit); }
	public void PlayAcidHit() { PlayRandomSound(_touchAcidSounds); }
    public void PlayDeathCry() { PlayRandomSound(_DeathCrys); }
    public void PlaySwordHit() { PlayRandomSound(_SwordHits); }
    public void PlayTaunt() { PlayRandomSound(_Taunts); }
    public void PlayBombThrow() { PlayRandomSound(_bombThrows); }
    public void PlayBombThrowVoice() { PlayRandomSound(_voiceOnThrows); }
    public void PlayBombFuse() { PlayRandomSound(_fuseSounds); }
    public void PlayBombExplosion() { PlayRandomSound(_explosionSounds); }
    public void PlayStarwhalHitByBomb() { PlayRandomSound(_starwhalHitSounds); }

    private void PlayRandomSound(string[] sfxList)
    {
        // Uses the default volume and allows overlap, so rapid repeated calls can stack the same
        // sound.
        PlaySound(sfxList.RandomElement(), forceOnlyOneSFX: false);
    }

    public void PlayZonesBumper()
    {
        PlayRandomSound(_zonesBumpers);
    }
}
