/*
 * Drives an auctioneer character's sprite frames and voice during an auction round. Update polls
 * the shared Auctioneer.instance bid timer and, as it runs down, starts the Once, Twice and Sold
 * coroutines in that order. Each runs inside a Task whose non-null reference also marks that the
 * phase has already happened until ClearTasks resets it. Voice clip names are built from the
 * current level number plus a variant number. The mouth image is switched on and off from the live
 * output of whichever AudioSource speakingAudioSource holds. Sold pauses taskBodyLoop without a
 * null check, so StartAuction must have created the body loop first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Trader : MonoBehaviour
{

    public Image body;
    /// <summary>
    /// Frame list indexed by SetSpriteAndMouth with indexes 0 to 9, so it needs at least ten
    /// entries in a fixed order.
    /// </summary>
    public List<Sprite> sprites;
    public Image mouth;
    /// <summary>
    /// Parallel to sprites: entry i positions the mouth for frame i, so both lists must stay in the
    /// same order.
    /// </summary>
    public List<RectTransform> mouthPlaceholders;
    public Image effect1;
    public Image effect2;
    public Image effect3;
    public Image effect4;
    /// <summary>
    /// Starting local position of effect4, restored before each Mistake tween so repeated tweens
    /// start from the same spot.
    /// </summary>
    private Vector3 _effect4pos;
    private AudioSource speakingAudioSource;
    /// <summary>
    /// Buffer of 15 output samples that Update averages to decide whether the mouth is open.
    /// </summary>
    private float[] speakingAudioSamples;
    private float timer;
    /// <summary>
    /// Seconds between mouth checks; timer accumulates deltaTime up to this value.
    /// </summary>
    private float mouthAnimationFreq = 0.05f;
    public bool isSpeaking;

    public Task taskBodyLoop;
    public Task taskMistake;
    public Task taskSold;
    public Task taskOnce;
    public Task taskTwice;
    public Task taskIdle;

    public List<TraderTask> tasks;
    /// <summary>
    /// ClearTasks resets this counter together with the tasks list.
    /// </summary>
    public int taskCounter;

    public enum TraderTask
    {
        Mistake,
        Once,
        Twice,
        Sold
    }

    [Header("Liczba wersji klipow:")]

    public int voiceAChantCount;
    /// <summary>
    /// Each count is the highest version number used when building that clip name in GetClipName.
    /// </summary>
    public int voiceBChantCount;
    public int voicePresentationCount;
    public int voiceSoldCount;
    public int voiceStartCount;

    /// <summary>
    /// Chant variant counters, advanced through Increment with the matching count each time a chant
    /// name is built.
    /// </summary>
    public int currentVoiceAChant = 1;
    public int currentVoiceBChant = 1;

    private void Awake()
    {
        _effect4pos = effect4.transform.localPosition;
        // Allocated once here so Update can reuse the buffer on every sample read.
        speakingAudioSamples = new float[15];
        isSpeaking = false;
    }

    private void OnEnable()
    {
        // Hides every effect and the mouth each time the object is enabled, so nothing carries
        // over from an earlier round.
        effect1.enabled = false;
        effect2.enabled = false;
        effect3.enabled = false;
        effect4.enabled = false;
        mouth.enabled = false;
    }

    private IEnumerator BodyLoop()
    {
        // Ping-pong sequence, so the body sways forward through frames 0 to 3 and then back.
        int[] frames = {0, 1, 2, 3, 2, 1};
        // The int Range upper bound is exclusive, so the loop starts at a random index from 0 to
        // 5, which desynchronizes the sway.
        int counter = UnityEngine.Random.Range(0, frames.Length);

        // The counter wraps from 5 back to 0 and never reaches 6, so the loop runs until its Task
        // is stopped. Each frame is held for 0.6 s in total. For example, a start at 4 shows
        // frames 2, 1, 0, 1 and so on.
        while (counter < frames.Length)
        {
            yield return new WaitForSeconds(0.3f);
            SetSpriteAndMouth(frames[counter]);
            yield return new WaitForSeconds(0.3f);

            if (counter == frames.Length-1)
            {
                counter = 0;
            }
            else
            {
                counter++;
            }
        }
    }

    private IEnumerator IdleCor()
    {
        while (true)
        {
            // Shows frame 9 briefly and then holds frame 8 for a random 0.2 to 5 s, repeating
            // until taskIdle is stopped.
            SetSpriteAndMouth(9);
            yield return new WaitForSeconds(0.2f);
            SetSpriteAndMouth(8);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 5.0f));
        }
    }

    public void StopSpeaking()
    {
        // Update toggles the mouth only while isSpeaking is true, so after this call the mouth
        // stays hidden.
        isSpeaking = false;
        mouth.enabled = false;
    }

    /// <summary>
    /// Stores each TraderTask value at most once.
    /// </summary>
    public void AddUniqueTask(TraderTask t)
    {
        if (!tasks.Contains(t))
        {
            tasks.Add(t);
        }
    }

    /// <summary>
    /// Stops and forgets the Sold, Once, Twice and Idle tasks so that Update can start them again.
    /// The body loop and taskMistake are left as they are.
    /// </summary>
    public void ClearTasks()
    {
        if (taskSold != null)
        {
            taskSold.Stop();
        }
        if (taskOnce != null)
        {
            taskOnce.Stop();
        }
        if (taskTwice != null)
        {
            taskTwice.Stop();
        }
        if (taskIdle != null)
        {
            taskIdle.Stop();
        }
        // The references are nulled, not only stopped, because Update and RapidSold use null to
        // decide whether a phase may start.
        taskSold = null;
        taskOnce = null;
        taskTwice = null;
        taskIdle = null;
        tasks.Clear();
        taskCounter = 0;
    }

    private void Update()
    {
        // Phase logic is suspended after game over and while a retry is being processed.
        // StartAuctionCor clears isProcessingRetry once the intro clips end.
        if (!Auctioneer.instance.isGameOver && !Auctioneer.instance.isProcessingRetry)
        {
            float time = Auctioneer.instance.timeForBid;
            // While Once, Twice or Sold is running, no new phase starts, so a clip is never cut
            // off by the next one.
            if (!isBusy())
            {
                if (time <= 0.0f)
                {
                    Debug.Log("Time is <= 0, selling");
                    // The null check makes Sold start only once per round, even though Update runs
                    // every frame after time reaches 0.
                    if (taskSold == null)
                    {
                        taskSold = new Task(Sold(), true);
                    }
                }
                else if (time < 1.5f)
                {
                    // Twice follows Once only after Once has paused itself at the end of its clip.
                    // For example, if time drops from 2.4 to 1.2 s, Once is playing and Twice
                    // waits for it.
                    if (taskOnce != null && taskTwice == null)
                    {
                        if (taskOnce.Paused)
                        {
                            taskTwice = new Task(Twice(), true);
                        }
                        else
                        {
                            Debug.Log("!taskOnce.Paused");
                        }
                    }
                }
                else if (time < 3.0f)
                {
                    // Once starts the first time the timer drops below 3 s. Its non-null reference
                    // blocks a restart until ClearTasks runs.
                    if (taskOnce == null)
                    {
                        taskOnce = new Task(Once(), true);
                        Auctioneer.instance.StartShaking();
                    }
                }
                else
                {
                    // At 3 s or more, for example after a new bid raises the timer, the shaking
                    // started with Once is stopped.
                    if (Auctioneer.instance.isShaking)
                    {
                        Auctioneer.instance.StopShaking();
                    }
                }
            }
        }

        if (isSpeaking)
        {
            timer += Time.deltaTime;
            // Samples are read at most every 0.05 s. Setting the timer back to 0 drops any
            // overshoot.
            if (timer > mouthAnimationFreq)
            {
                timer = 0;
                speakingAudioSource.GetOutputData(speakingAudioSamples, 0);
                // Averages the 15 most recent signed samples from channel 0. An average of -0.1
                // has a magnitude above 0.08, so it opens the mouth, while 0.05 closes it.
                if (Mathf.Abs(speakingAudioSamples.Average()) > 0.08f)
                {
                    mouth.enabled = true;
                }
                else
                {
                    mouth.enabled = false;
                }
            }
        }
    }

    private IEnumerator StartAuctionCor()
    {
        SetSpriteAndMouth(0);
        // isSpeaking is set before the first Play call, and both happen before the first yield, so
        // speakingAudioSource is assigned by the time a later frame samples it.
        isSpeaking = true;

        // Only the reference is dropped here, so StartMistake can create a new mistake task this
        // round. A mistake coroutine that is still running is not stopped.
        taskMistake = null;

        ClearTasks();

        bool skippedPresentation = false;
        // A retried gallery game skips the presentation clip, and the start clip is then held for
        // at least 3 s.
        if (Auctioneer.instance.isGalleryGame && Auctioneer.instance.didRetry)
        {
            skippedPresentation = true;
            Debug.Log("Skipping presentation");
        }
        else
        {
            // With a count of 0 there is no presentation clip, so the step is skipped instead of
            // playing an unknown name.
            if (voicePresentationCount > 0)
            {
                speakingAudioSource = AudioManager.instance.Play(GetClipName(Voice.Presentation), 0.0f, false, 1, 1).audioSource;
                yield return new WaitForSeconds(speakingAudioSource.clip.length);
            }
        }

        speakingAudioSource = AudioManager.instance.Play(GetClipName(Voice.Start), 0.0f, false, 1, 1).audioSource;
        float waitDelay = speakingAudioSource.clip.length;
        if (skippedPresentation && waitDelay < 3.0f)
        {
            waitDelay = 3.0f;
        }
        yield return new WaitForSeconds(waitDelay);

        // Starts the Auctioneer's coroutine by name, so renaming ShowBids there breaks this call
        // without a compile error.
        Auctioneer.instance.StartCoroutine("ShowBids");
        if (Auctioneer.instance.didRetry)
        {
            // Clearing the retry flag here is what lets Update's phase logic resume after a retry.
            Auctioneer.instance.isProcessingRetry = false;
        }

        // Body sway and chanting start only after the intro clips have finished.
        taskBodyLoop = new Task(BodyLoop(), true);
        Chanting();
    }

	public string GetClipName(Voice voiceType)
	{
		// Every name starts with "a" and the level nr. For example, level 2 with ChantA variant 3
		// gives "a2 chant a ver 3".
		int index = Auctioneer.instance.currentLevel.nr;

		switch (voiceType)
		{
		    case Voice.ChantA:
			    // Chants cycle through their variants with a counter, while presentation, sold and
			    // start pick a random variant.
			    currentVoiceAChant = currentVoiceAChant.Increment(voiceAChantCount);
			    return "a" + index + " chant a ver " + currentVoiceAChant;

		    case Voice.ChantB:
				currentVoiceBChant = currentVoiceBChant.Increment(voiceBChantCount);
			    return "a" + index + " chant b ver " + currentVoiceBChant;

            case Voice.Presentation:
				// The int Range upper bound is exclusive, so count + 1 lets the highest version be
				// chosen. For example, a count of 3 yields 1, 2 or 3.
				return "a" + index + " item presentation ver " + UnityEngine.Random.Range(1, voicePresentationCount + 1);

            case Voice.Sold:
                return "a" + index + " sold ver " + UnityEngine.Random.Range(1, voiceSoldCount + 1);

            case Voice.Start:
                return "a" + index + " start ver " + UnityEngine.Random.Range(1, voiceStartCount + 1);

            case Voice.Once:
                return "a" + index + " once";

            case Voice.Twice:
                return "a" + index + " twice";
		    default:
			    Debug.LogError("BLAD: nieznany voice type");
				return null;
		}
	}

    public void StartAuction()
    {
        // The Task reference is not kept, so ClearTasks and OnDisable cannot stop the intro
        // sequence.
        new Task(StartAuctionCor(), true);
    }

    public void Chanting()
    {
        // Stops the current voice and stores the chant's source, so mouth sampling follows the
        // chant.
        AudioManager.instance.Stop(speakingAudioSource);
		string chantClipName = GetClipName(Voice.ChantA);
        speakingAudioSource = AudioManager.instance.Play(chantClipName, 0.05f, true, 1, 1).audioSource;
    }

    public void ThankingAndChanting()
    {
        AudioManager.instance.Stop(speakingAudioSource);
        string chantClipName = String.Empty;
        if (voiceBChantCount > 0)
        {
            // When B chants exist, even rounds use B and odd rounds use A. For example, round 4
            // gives ChantB and round 5 gives ChantA.
            if (Auctioneer.instance.round % 2 == 0 )
            {
                chantClipName = GetClipName(Voice.ChantB);
            }
            else
            {
                chantClipName = GetClipName(Voice.ChantA);
            }
        }
        else
        {
            chantClipName = GetClipName(Voice.ChantA);
        }
        speakingAudioSource = AudioManager.instance.Play(chantClipName, 0.05f, true, 1, 1).audioSource;
    }

    private IEnumerator Once()
    {
        AudioManager.instance.Stop(speakingAudioSource);
        speakingAudioSource = AudioManager.instance.Play(GetClipName(Voice.Once), 0.0f, false, 1, 1).audioSource;
        yield return new WaitForSeconds(speakingAudioSource.clip.length);
        // Once pauses its own task instead of ending it. The paused state is the signal Update
        // waits for before starting Twice.
        taskOnce.Pause();
    }

    private IEnumerator Twice()
    {
        AudioManager.instance.Stop(speakingAudioSource);
        speakingAudioSource = AudioManager.instance.Play(GetClipName(Voice.Twice), 0.0f, false, 1, 1).audioSource;
        // When Twice finishes, taskTwice stays non-null, so Twice does not replay until ClearTasks
        // runs.
        yield return new WaitForSeconds(speakingAudioSource.clip.length);
    }

    /// <summary>
    /// Ends the round at once, whatever the timer shows. The shared null check keeps Update from
    /// starting a second Sold.
    /// </summary>
    public void RapidSold()
    {
        Debug.Log("RapidSold");

        if (taskSold == null)
        {
            taskSold = new Task(Sold(), true);
        }
    }

    private IEnumerator Sold()
    {
        Debug.Log("Sold()");

        // Requires taskBodyLoop to exist, which StartAuctionCor guarantees.
        taskBodyLoop.Pause();
        StopMistake();
        yield return new WaitForSeconds(0.08f);
        // Frames 4, 5 and 6 play 0.08 s apart as the hammer swing.
        SetSpriteAndMouth(4);
        yield return new WaitForSeconds(0.08f);
        SetSpriteAndMouth(5);
        yield return new WaitForSeconds(0.08f);
        SetSpriteAndMouth(6);
        yield return new WaitForSeconds(0.08f);
        // GameOver is called before the sounds, which also halts Update's phase logic.
        Auctioneer.instance.GameOver();
        AudioManager.instance.Stop(speakingAudioSource);
        AudioManager.instance.Play("hammer_hit", 0.0f, false, 1, 1);
        // On a first attempt at a gallery game with a bid below the unlock threshold, the sold
        // announcement is replaced by "empty_sound".
        if (Auctioneer.instance.isGalleryGame && Auctioneer.instance.didRetry == false && Auctioneer.instance.currentBid < GUI_Gallery.instance.GetUnlockThreshold())
        {
            speakingAudioSource = AudioManager.instance.Play("empty_sound", 0.0f, false, 1, 1).audioSource;
        }
        else
        {
            // Runs on this MonoBehaviour directly, not as a Task, so ClearTasks does not stop the
            // announcement.
            StartCoroutine(SaySold());
        }
        // Flash effects and the hammer FX show for 0.15 s, and the sprite returns to frame 0 after
        // another 0.3 s.
        effect1.enabled = true;
        effect2.enabled = true;
        Auctioneer.instance.guiGame.hammerFX.Play();
        SetSpriteAndMouth(8);
        yield return new WaitForSeconds(0.15f);
        effect1.enabled = false;
        effect2.enabled = false;
        yield return new WaitForSeconds(0.3f);
        SetSpriteAndMouth(0);
    }

    public IEnumerator SaySold()
    {
        speakingAudioSource = AudioManager.instance.Play(GetClipName(Voice.Sold), 0.0f, false, 1, 1).audioSource;
        AudioManager.instance.FadeIn("crowd upon start and on end screen", 2f, false, 1, speakingAudioSource.clip.length);
        yield return new WaitForSeconds(speakingAudioSource.clip.length);
        // Speaking ends when the sold clip ends, which stops mouth sampling.
        StopSpeaking();
        yield return new WaitForSeconds(0.3f);
        SetSpriteAndMouth(0);

        // The body loop is stopped and discarded here, so a later Sold needs StartAuction to
        // create it again.
        taskBodyLoop.Stop();
        taskBodyLoop = null;
        if (taskSold != null)
        {
            // Leaves taskSold non-null, so neither Update nor RapidSold can start Sold again
            // before ClearTasks.
            taskSold.Pause();
        }
    }

    public void StartIdle()
    {
        // Clears earlier auction tasks before starting the endless idle loop.
        ClearTasks();
        taskIdle = new Task(IdleCor(), true);
    }

    public void StartMistake()
    {
        // Only one mistake animation runs at a time. Mistake nulls the reference when it finishes.
        if (taskMistake == null)
        {
            taskMistake = new Task(Mistake(), true);
        }
    }

    private IEnumerator Mistake()
    {
        if (taskBodyLoop != null)
        {
            taskBodyLoop.Pause();
        }
        SetSpriteAndMouth(7);
        effect3.enabled = true;
        effect4.enabled = true;
        // Resets effect4 before tweening, so it rises by 0.3 over 0.3 s from the same spot each
        // time instead of drifting upward.
        effect4.transform.localPosition = _effect4pos;
        LeanTween.moveY(effect4.gameObject, effect4.transform.position.y + 0.3f, 0.3f);
        yield return new WaitForSeconds(0.1f);
        effect3.enabled = false;
        yield return new WaitForSeconds(0.2f);
        effect4.enabled = false;
        if (taskBodyLoop != null)
        {
            taskBodyLoop.Unpause();
        }
        taskMistake = null;
        // Restarting the chant picks the next ChantA variant after the interruption.
        Chanting();
    }

    public void StopMistake()
    {
        // Stops the animation and hides its effects, but the reference stays set, so StartMistake
        // does nothing until StartAuctionCor clears it.
        if (taskMistake != null)
        {
            taskMistake.Stop();
        }

        effect3.enabled = false;
        effect4.enabled = false;
    }

    /// <summary>
    /// Each Point coroutine must be started by the caller. It pauses the sway, holds one frame for
    /// 0.6 s, then resumes the sway.
    /// </summary>
    public IEnumerator PointLeft()
    {
        if (taskBodyLoop != null)
        {
            taskBodyLoop.Pause();
        }
        SetSpriteAndMouth(2);
        yield return new WaitForSeconds(0.6f);
        if (taskBodyLoop != null)
        {
            taskBodyLoop.Unpause();
        }
    }

    public IEnumerator PointMiddle()
    {
        if (taskBodyLoop != null)
        {
            taskBodyLoop.Pause();
        }
        SetSpriteAndMouth(2);
        yield return new WaitForSeconds(0.6f);
        if (taskBodyLoop != null)
        {
            taskBodyLoop.Unpause();
        }
    }

    public IEnumerator PointRight()
    {
        if (taskBodyLoop != null)
        {
            taskBodyLoop.Pause();
        }
        // The right-hand pose uses frame 1, while left and middle both use frame 2.
        SetSpriteAndMouth(1);
        yield return new WaitForSeconds(0.6f);
        if (taskBodyLoop != null)
        {
            taskBodyLoop.Unpause();
        }
    }

    public void SetSpriteAndMouth(int i)
    {
        body.sprite = sprites[i];
        // The Unity object test also skips a shadow that has been destroyed. Otherwise the shadow
        // mirrors the same frame.
        if (Auctioneer.instance.currentLevel.shadow)
        {
            Auctioneer.instance.currentLevel.shadow.body.sprite = sprites[i];
        }
        mouth.rectTransform.localPosition = mouthPlaceholders[i].localPosition;
    }

    public bool isBusy()
    {
        // A phase counts as busy only while its Task reports Running.
        if (taskOnce != null && taskOnce.Running)
        {
            return true;
        }
        if (taskTwice != null && taskTwice.Running)
        {
            return true;
        }
        if (taskSold != null && taskSold.Running)
        {
            return true;
        }
        return false;
    }

    private void OnDisable()
    {
        // Stops the Sold, Once, Twice and Idle tasks while disabled. The body loop and any mistake
        // task are not stopped.
        ClearTasks();
    }

    [ContextMenu("Sort Sprites by Name")]
    private void DoSortFrames()
    {
        // Sorts by name only. mouthPlaceholders is not reordered, so keep it aligned with the new
        // frame order.
        sprites.Sort(new SpritesComparer());
    }

    public class SpritesComparer : IComparer<Sprite>
    {
        public SpritesComparer()
        {
        }

        public int Compare(Sprite x, Sprite y)
        {
            // Compares names as strings, so "trader_10" sorts before "trader_2".
            return String.Compare(x.name, y.name);
        }

    }

    /// <summary>
    /// Selects which clip-name pattern GetClipName builds.
    /// </summary>
    public enum Voice
    {
	    ChantA,
	    ChantB,
        Presentation,
        Sold,
        Start,
        Once,
        Twice
    }
}
