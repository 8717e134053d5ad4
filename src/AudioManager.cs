/*
 * Keeps a fixed pool of AudioSource components on one object and hands out slots to play clips
 * with optional delay, looping, fades and a saved mute setting. Each slot is an AudioSourceACH
 * whose wolne flag, clip and task together decide whether Play may reuse it. Play claims a slot,
 * then a coroutine wrapped in a Task starts the sound and, for non-looping clips, sets wolne again
 * after a wait. Stop and StopAll cancel that Task before releasing the slot, and FadeOut replaces
 * it, so an old coroutine cannot free a reused slot. Clips named by string are fetched from the
 * clips dictionary that LoadClips fills.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Cached by the instance getter; Awake does not set it, so the first access does the scene
    /// search.
    /// </summary>
    private static AudioManager _instance;
    public Dictionary<int, UnityEngine.Object> clips;
    public List<AudioSourceACH> audioSources;
    /// <summary>
    /// Read once in Awake to build the pool; changing it later adds or removes no slots, and Play
    /// returns null when all of them are busy.
    /// </summary>
    public int audioSourcesCount = 10;
    /// <summary>
    /// Current mute state, loaded from the "muted" key in ObscuredPrefs and pushed to every pooled
    /// source by the mute methods.
    /// </summary>
    bool mute;

    public static AudioManager instance
    {
        get
        {
            // Finds an AudioManager in the loaded scenes and caches it; stays null when there is
            // none, and the search repeats on each access until one exists.
            if (_instance == null)
            {
                _instance = FindObjectOfType<AudioManager>();
            }

            return _instance;
        }
    }

    private void Awake()
    {
        //fix artifacting sounds problem
        AudioListener.volume = 0;
        // Deferred so the listener volume stays at 0 for the first 0.1 s; CheckMuteSetting raises
        // it back to 1.
        Invoke("CheckMuteSetting",0.1f);

        clips = new Dictionary<int, UnityEngine.Object>();
        audioSources = new List<AudioSourceACH>();

        // Each AudioSource is added to this same GameObject, starts with wolne set and has
        // playOnAwake off, so it stays silent until Play.
        for (int i = 0; i < audioSourcesCount; i++)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            AudioSourceACH sourceACH = new AudioSourceACH();
            sourceACH.audioSource = source;
            sourceACH.wolne = true;
            sourceACH.audioSource.playOnAwake = false;

            audioSources.Add(sourceACH);
        }
    }

    private void CheckMuteSetting()
    {
        Debug.Log("Checking mute settings");
        // Only MuteToggle writes this key; MuteSound and UnmuteSound change the state for the
        // current run only.
        mute = ObscuredPrefs.GetBool("muted");

        if (mute)
        {
            MuteSound();
        }

        // Runs after muting, so a muted player hears nothing when the listener returns to full
        // volume.
        AudioListener.volume = 1;
    }

    public void LoadClips(string pathInResourceFolder)
    {
        Extensions.LoadDir(clips, pathInResourceFolder, typeof(AudioClip));
    }

    public void UnloadClips(string pathInResourceFolder)
    {
        Extensions.UnloadDir(clips, pathInResourceFolder, typeof(AudioClip));
    }

    public AudioSourceACH Play(AudioClip audioClip, float delay = 0, bool loop = false, float volume = 1, float pitch = 1)
    {
        // Takes the first slot in list order that is marked wolne and not playing, so a slot whose
        // sound is still audible is skipped.
        for (int i = 0; i < audioSources.Count; i++)
        {
            AudioSourceACH sourceACH = audioSources[i];
            if (sourceACH.wolne && !sourceACH.audioSource.isPlaying)
            {
                sourceACH.wolne = false;
                sourceACH.clipName = audioClip.name;
                sourceACH.audioSource.clip = audioClip;
                sourceACH.audioSource.loop = loop;
                sourceACH.audioSource.volume = volume;
                sourceACH.audioSource.pitch = pitch;
                sourceACH.delay = delay;

                // The coroutine is stored on the slot as a Task so Stop, StopAll, FadeOut and
                // FadeIn can cancel it.
                sourceACH.task = new Task(PlayCor(sourceACH), true);
                return sourceACH;
            }
        }

        Debug.LogWarning("Brak wolnego audioSource w AudioManagerze na audioClip: " + audioClip.name, this);
        return null;
    }

    public AudioSourceACH Play(string clipName, float delay = 0, bool loop = false, float volume = 1, float pitch = 1)
    {
        // A clip not found by GetByKey makes this return null without the warning a full pool
        // gives.
        AudioClip clip = (AudioClip)clips.GetByKey(clipName);

        if (clip != null)
        {
            return Play(clip, delay, loop, volume, pitch);
        }

        return null;
    }

    public IEnumerator PlayCor(AudioSourceACH a)
    {
        // Example: delay 0.5 and a 3 s clip waits 0.5 s, plays, then waits 3 + 0.5 + 1 = 4.5 s
        // before setting wolne.
        if (a.delay > 0) yield return new WaitForSeconds(a.delay);

        if (a != null)
        {
            a.audioSource.Play();

            // Looping clips never free themselves here; the slot stays taken until Stop, StopAll
            // or FadeOut.
            if (!a.audioSource.loop)
            {
                yield return new WaitForSeconds(a.audioSource.clip.length + a.delay + 1);
                a.wolne = true;
            }
        }
    }

    public void StopAll()
    {
        // Only busy slots are stopped and have their task cancelled, but every slot ends up marked
        // wolne, with its clip still assigned.
        foreach (AudioSourceACH source in audioSources)
        {
            if (!source.wolne)
            {
                source.audioSource.Stop();
                StopTask(source);
            }

            source.wolne = true;
        }
    }

    public void MuteToggle()
    {
        if(mute)
        {
            mute = false;
        }
        else
        {
            mute = true;
        }

        // Applies the new state to every pooled source, playing or not.
        foreach (AudioSourceACH a in audioSources)
        {
            a.audioSource.mute = mute;
        }

        //store information about mute state throught scenes
        ObscuredPrefs.SetBool("muted", mute);
    }

    public void MuteSound()
    {
        mute = true;

        foreach (AudioSourceACH a in audioSources)
        {
            a.audioSource.mute = mute;
        }
    }

    public void UnmuteSound()
    {
        mute = false;

        foreach (AudioSourceACH a in audioSources)
        {
            a.audioSource.mute = mute;
        }
    }

    public AudioSourceACH GetAudioSourceACH(string clipName)
    {
        AudioClip clip = (AudioClip)clips.GetByKey(clipName);

        foreach (AudioSourceACH a in audioSources)
        {
            // Returns the first busy slot in list order holding that clip; when the same clip
            // plays on several slots, the later ones are not reached.
            if(!a.wolne && a.audioSource.clip == clip)
            {
                return a;
            }
        }

        Debug.LogWarning("Zaden AudioSource nie odtwarza klipu o nazwie: " + clipName, gameObject);

        return null;
    }

    public AudioSourceACH GetAudioSourceACH(AudioSource audioSource)
    {
        foreach (AudioSourceACH a in audioSources)
        {
            if (a.audioSource == audioSource)
            {
                return a;
            }
        }

        Debug.LogWarning("Zaden AudioSourceACH nie zawiera podanego audioSource");
        return null;
    }

    public void Stop(string clipName)
    {
        AudioSourceACH a = GetAudioSourceACH(clipName);

        if (a != null)
        {
            a.audioSource.Stop();
            StopTask(a);
            a.wolne = true;
            // Clearing the clip keeps name lookups from matching this slot again.
            a.audioSource.clip = null;
        }
    }

    public void Stop(AudioSource audioSource)
    {
        AudioSourceACH a = GetAudioSourceACH(audioSource);

        if(a != null)
        {
            a.audioSource.Stop();
            StopTask(a);
            a.wolne = true;
            a.audioSource.clip = null;
        }
    }

    public void FadeOut(string clipName,float fadeDuration)
    {
        AudioSourceACH a = GetAudioSourceACH(clipName);

        if(a != null)
        {
            a.fadeDuration = fadeDuration;
            // With loop off and the old task cancelled, no earlier PlayCor or FadeInCor can
            // restart or free the slot during the fade.
            a.audioSource.loop = false;

            if (a.task != null)
            {
                a.task.Stop();
                a.task = null;
            }

            a.task = new Task(FadeOutCor(a), true);
        }
    }

    private IEnumerator FadeOutCor(AudioSourceACH a)
    {
        float startVolume = a.audioSource.volume;
        float time = 0;

        while (time < a.fadeDuration)
        {
            // Linear fade: a start volume of 0.8 over 2 s gives 0.4 at t = 1 s; the last step may
            // stop short of 0, and the Stop below ends it.
            a.audioSource.volume = Mathf.Lerp(startVolume, 0, time / a.fadeDuration);
            time += Time.deltaTime;
            yield return null;
        }

        a.audioSource.Stop();
        a.wolne = true;
        a.audioSource.clip = null;
        // Resets volume for the next use of the slot; Play also sets volume when it reuses one.
        a.audioSource.volume = 1;
        a.task = null;
    }

    public void FadeIn(string clipName, float fadeDuration, bool loop = false, float volume = 1, float delay = 0)
    {
        // Play claims the slot and records the delay; loop and volume are set afterwards, and
        // FadeInCor reads that volume as its target.
        AudioSourceACH a = Play(clipName,delay);

        if (a != null)
        {
            a.audioSource.loop = loop;
            a.audioSource.volume = volume;
            a.fadeDuration = fadeDuration;

            if(a.task != null)
            {
                a.task.Stop();
                a.task = null;
            }

            // This replaces the PlayCor task that Play just started, so FadeInCor does the delayed
            // start. A looping clip keeps the slot until Stop, StopAll or FadeOut.
            a.task = new Task(FadeInCor(a), true);           
        }
    }

    private IEnumerator FadeInCor(AudioSourceACH a)
    {
        // Captured before the first Lerp sets the volume to 0, so it holds the target passed to
        // FadeIn.
        float endVolume = a.audioSource.volume;
        float time = 0;
        yield return new WaitForSeconds(a.delay);
        a.audioSource.Play();

        while (time < a.fadeDuration)
        {
            a.audioSource.volume = Mathf.Lerp(0, endVolume, time / a.fadeDuration);
            time += Time.deltaTime;
            yield return null;
        }

        a.audioSource.volume = endVolume;

        if (!a.audioSource.loop)
        {
            // Waits out the rest of the clip plus 1 s: a 5 s clip with a 2 s fade waits 5 - 2 + 1
            // = 4 s after the fade before setting wolne.
            yield return new WaitForSeconds(a.audioSource.clip.length - a.fadeDuration + 1);
            a.wolne = true;
        }
        a.task = null;
    }

    // Keeps a stopped slot's task from playing or freeing it later, when it may hold another clip.
    private void StopTask(AudioSourceACH a)
    {
        if (a.task != null)
        {
            a.task.Stop();
            a.task = null;
        }
    }

    /// <summary>
    /// One pooled slot: the AudioSource plus the state that the manager's methods and coroutines
    /// share for it.
    /// </summary>
    [Serializable]
    public class AudioSourceACH
    {
        public AudioSource audioSource;
        public float delay;
        /// <summary>
        /// Play claims only slots where this is true; Play clears it, and the coroutines and stop
        /// methods set it again.
        /// </summary>
        public bool wolne;
        public string clipName;
        public float fadeDuration;
        /// <summary>
        /// Handle for the coroutine driving this slot, or null; FadeIn and FadeOut replace it and
        /// StopTask clears it.
        /// </summary>
        public Task task;
    }
}
