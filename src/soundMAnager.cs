/*
 * Plays music and sound effects through static methods that all use the instance stored in Start,
 * so none of them may run before that Start. Three music tracks are crossfaded in FixedUpdate: the
 * track chosen by the static index fades up while the others fade down and stop. StartBattle and
 * EndBattle only change that index. Each effect method does nothing when sound effects are
 * disabled in DataHolder.
 */
using UnityEngine;

public class soundMAnager : MonoBehaviour
{
    public AudioSource[] Musics;
    public float[] musicVolume;

    public AudioSource[] WeaponSounds;
    public AudioSource[] DragonSounds;
    public AudioSource[] CreeperSounds;
    public AudioSource[] SkeletonSounds;
    public AudioSource[] SlimeSounds;
    public AudioSource[] SpiderSounds;
    public AudioSource[] SquidSounds;
    
    public AudioSource DoorSound;
    public AudioSource BoxSound;
    public AudioSource CoinSound;
    public AudioSource HealthSound;
    public AudioSource AmmoSound;
    public AudioSource TeleportSound;

    /// <summary>
    /// Index of the track that should be audible, 0 outside battle and 1 or 2 during battle; being
    /// static, it keeps its value across scene loads.
    /// </summary>
    private static int music = 0;
    public enum enemySoundType
    {
        attack = 0,
        die = 1
    }

    static soundMAnager s = null;

    void Start()
    {
        s = this;

        if (DataHolder.isMusicEnabled)
        {
            s.Musics[0].Play();
        }
        
        // Starts with track 0 at full volume and the other two silent, matching the Play call
        // above.
        this.musicVolume = new float[] { 1, 0, 0 };
    }

    void FixedUpdate()
    {
        if ( DataHolder.isMusicEnabled == false )
        {
            return;
        }
        // Each physics step moves every volume 0.01 toward its target. Example: switching from
        // track 0 to 2 raises track 2 from 0 to 1 and lowers track 0 from 1 to about 0 over
        // roughly 100 steps, when track 0 is stopped.
        for (int i = 0; i < 3; i++)
        {
            if (i == soundMAnager.music && musicVolume[i] < 1)
            {
                if (Musics[i].isPlaying == false)
                {
                    Musics[i].Play();
                }
                musicVolume[i] += 0.01f;
                Musics[i].volume = musicVolume[i];
            }
            else if (i != soundMAnager.music && musicVolume[i] > 0)
            {
                musicVolume[i] -= 0.01f;
                Musics[i].volume = musicVolume[i];
                if (musicVolume[i] <= 0)
                {
                    Musics[i].Stop();
                }
            }
        }
    }

    public static void StartBattle()
    {
        // Picks battle track 1 or 2, since the integer upper bound is exclusive; a battle already
        // under way keeps its track.
        if (soundMAnager.music == 0)
            soundMAnager.music = UnityEngine.Random.Range(1, 3);
    }

    public static void EndBattle()
    {
        if (soundMAnager.music != 0)
            soundMAnager.music = 0;
    }


    public static void playWeaponSound(int w) 
	{	
        // A weapon sound that is still playing is not restarted, so rapid calls do not cut it off.
        if (DataHolder.isSfxEnabled == true && !s.WeaponSounds[w].isPlaying)
        {
            s.WeaponSounds[w].Play();
        }
    }

    public static void playTeleportSound()
    {
        if (DataHolder.isSfxEnabled == true)
        {
            s.TeleportSound.Play();
        }
    }

    public static void playBoxSound() 
    {
        if (DataHolder.isSfxEnabled == true)
        {
            s.BoxSound.Play();
        } 
    }
    
    public static void playDoorSound() 
    {
        if (DataHolder.isSfxEnabled == true)
        {
            s.DoorSound.Play();
        } 
    }
    
    public static void playCoinSound()
    {
        if (DataHolder.isSfxEnabled == true)
        {
            s.CoinSound.Play();
        }
    }

    public static void playHealthSound()
    {
        if (DataHolder.isSfxEnabled == true)
        {
            s.HealthSound.Play();
        }
    }

    public static void playAmmoSound()
    {
        if (DataHolder.isSfxEnabled == true)
        {
            s.AmmoSound.Play();
        }
    }

    public static void playEnemySound(aiScript.aiName enemy, enemySoundType soundType) 
    {
        if (DataHolder.isSfxEnabled == true)
        {

            // Index 0 of each enemy array holds the death sound and attacks pick index 1, 2 or 3
            // at random, so each array needs at least four entries; enemy types not listed play
            // nothing.
            switch (enemy)
            {
                case aiScript.aiName.dragon:
                    if (soundType == enemySoundType.die)
                    {//die
                        s.DragonSounds[0].Play();
                    }
                    else
                    {//attack
                        s.DragonSounds[UnityEngine.Random.Range(1, 4)].Play();
                    }
                    break;
                case aiScript.aiName.creeper:
                    if (soundType == enemySoundType.die)
                    {//die
                        s.CreeperSounds[0].Play();
                    }
                    else
                    {//attack
                        s.CreeperSounds[UnityEngine.Random.Range(1, 4)].Play();
                    }
                    break;
                case aiScript.aiName.skeleton:
                    if (soundType == enemySoundType.die)
                    {//die
                        s.SkeletonSounds[0].Play();
                    }
                    else
                    {//attack
                        s.SkeletonSounds[UnityEngine.Random.Range(1, 4)].Play();
                    }
                    break;
                case aiScript.aiName.slime:
                    if (soundType == enemySoundType.die)
                    {//die
                        s.SlimeSounds[0].Play();
                    }
                    else
                    {//attack
                        s.SlimeSounds[UnityEngine.Random.Range(1, 4)].Play();
                    }
                    break;
                case aiScript.aiName.spider:
                    if (soundType == enemySoundType.die)
                    {//die
                        s.SpiderSounds[0].Play();
                    }
                    else
                    {//attack
                        s.SpiderSounds[UnityEngine.Random.Range(1, 4)].Play();
                    }
                    break;
                case aiScript.aiName.squid:
                    if (soundType == enemySoundType.die)
                    {//die
                        s.SquidSounds[0].Play();
                    }
                    else
                    {//attack
                        s.SquidSounds[UnityEngine.Random.Range(1, 4)].Play();
                    }
                    break;
            }
        }
    }
}
