/*
 * Drives the recording screen. Record clears and starts the recorder, Stop ends recording and
 * playback, and Play builds a fresh clip from the recorder. Next stores the clip in the static
 * RecordedClip and moves to step 2 only if something was recorded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RecorderController : MonoBehaviour
{

    public AudioListenerRecorder recorder;
    private AudioSource source;

    public GameObject Step1;
    public GameObject Step2;

    public Button ButtonNext;
    public Button ButtonRecord;
    public Button ButtonPlay;
    public Button ButtonStop;

    public Image ImageRecord;
    public Image ImagePlay;

    private Color colorGrey = new Color(0.566f, 0.566f, 0.566f, 1f);
    private Color colorWhite = new Color(1f, 1f, 1f, 1f);

    public static AudioClip RecordedClip;

    void Start()
    {
        source = GetComponent<AudioSource>();
        ButtonNext.onClick.AddListener(Next_Click);
        ButtonRecord.onClick.AddListener(Record_Click);
        ButtonPlay.onClick.AddListener(Play_Click);
        ButtonStop.onClick.AddListener(Stop_Click);
    }

    void Update()
    {
        // Turns the play icon white again when playback ends on its own.
        if (!source.isPlaying)
            ImagePlay.color = colorWhite;
    }

    void Next_Click()
    {
        RecordedClip = recorder.GetClip();

        // With no samples, GetClip returns null and the screen stays on step 1.
        if (RecordedClip == null)
            return;

        Step1.SetActive(false);
        Step2.SetActive(true);
    }

    void Record_Click()
    {
        // StartRecording clears the samples, so pressing Record again mid-take would discard it;
        // it is ignored instead.
        if (recorder.isRecording)
            return;

        recorder.StartRecording();
        ImageRecord.color = Color.red;
    }

    void Play_Click()
    {
        // A new clip is built on every press, so pressing Play while recording plays the samples
        // captured so far.
        source.clip = recorder.GetClip();

        if (source.clip != null)
        {
            source.Play();
            ImagePlay.color = colorGrey;
        }
    }

    void Stop_Click()
    {
        if (recorder.isRecording)
        {
            ImageRecord.color = colorWhite;
            recorder.StopRecording();
        }

        if (source.isPlaying)
        {
            source.Stop();
            ImagePlay.color = colorWhite;
        }
    }
}
