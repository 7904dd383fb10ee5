/*
 * Starts the playlist at a random track and plays tracks in order, wrapping to the start of the
 * list. A coroutine waits out each clip's length and then starts the next. Static members send the
 * mute toggle and the play/stop button to the single instance stored in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MusicController : MonoBehaviour
{
    static AudioSource sourceInstance;
    public AudioSource source;
    public List<AudioClip> musicList;
    public Text TrackName;
    private static MusicController instance;
    public Button Control;
    int first;

    public Toggle MuteToggle;

    public static bool Mute
    {
        get
        {
            return instance.MuteToggle.isOn;
        }
        set
        {
            // Muting stops the coroutine and the audio source; unmuting starts playing a new
            // track.
            instance.MuteToggle.isOn = value;

            if (value)
            {
                instance.StopC();
                sourceInstance.Stop();
            }
            else
                instance.StartC();
        }
    }

    private void Awake()
    {
        instance = this;
        sourceInstance = source;
        first = Random.Range(0, musicList.Count);
        Control.onClick.AddListener(() => { ToggleStop(); });
        MuteToggle.onValueChanged.AddListener((bool a) => { Mute = MuteToggle.isOn; HackCoins.Save(); });
        StartC();
    }

    IEnumerator Play()
    {
        // first can equal Count after the previous increment, so it wraps to 0 here before being
        // used as an index.
        if (first == musicList.Count)
            first = 0;

        source.clip = musicList[first++];
        TrackName.text = source.clip.name;
        source.Play();
        // StopC cancels this wait, so a track that was stopped partway never records the stat or
        // queues the next track.
        yield return new WaitForSeconds(source.clip.length);
        PlayGames.AddStat("ACHIEVEMENT_ID_PLACEHOLDER");
        StartC();
    }

    void StopC() => StopAllCoroutines();
    void StartC() => StartCoroutine(Play());

    public static string GetName()
    {
        return sourceInstance.clip.name;
    }

    public static string ToggleStop()
    {
        if (sourceInstance.isPlaying)
        {
            sourceInstance.Stop();
            instance.StopC();

            // Returns the label for the button's next action: "Play" after stopping, "Stop" after
            // starting.
            return "Play";
        }
        instance.StartC();
        return "Stop";
    }

    void Skip()
    {
        StopC();
        StartC();
    }
}
