using UnityEngine;

/// <summary>
/// Plays up to four percussion layers on a shared beat counter that climbs to 60 and wraps; each
/// layer fires every layerN_mark counts.
/// </summary>
public class AudioSystem_Music : MonoBehaviour
{

    public VaseCode ourVaseCode;

    public float tempo = 60f;
    float pitch;

    public float seconds;
    AudioSource myaudioSource;
    public AudioClip[] drum_layers;
    public AudioClip[] effect_layers;
    public int drum_layers_index;

    public int seconds_fixed;
    public float pitch_max;
    public float pitch_min;

    [Header("LAYER 1")]
    public bool layer1_active;
    public int layer1_mark;
    int layer1_mark_update;
    public float layer1_volumemodify;
    public AudioClip layer1_clip;

    [Header("LAYER 2")]
    public bool layer2_active;
    public int layer2_mark;
    int layer2_mark_update;
    public float layer2_volumemodify;
    public AudioClip layer2_clip;

    [Header("LAYER 3")]
    public bool layer3_active;
    public int layer3_mark;
    int layer3_mark_update;
    public float layer3_volumemodify;
    public AudioClip layer3_clip;

    [Header("LAYER 4")]
    public bool layer4_active;
    public int layer4_mark;
    int layer4_mark_update;
    public float layer4_volumemodify;
    public AudioClip layer4_clip;



    void Awake()
    {
        myaudioSource = gameObject.GetComponent(typeof(AudioSource)) as AudioSource;
        layer1_mark_update = layer1_mark;
        layer2_mark_update = layer2_mark;
        layer3_mark_update = layer3_mark;
        layer4_mark_update = layer4_mark;
       
    }

    void FixedUpdate()
    {

        // The counter gains tempo x fixedDeltaTime a fixed step: at tempo 60 that is 1.2, so it
        // wraps every second.
        seconds += 1f * tempo * Time.fixedDeltaTime;

        // Reset marks on wrap so every layer restarts from its first hit in the new cycle.
        if (seconds == 60 || seconds > 60) //split second
        {
            seconds = 0;
            layer1_mark_update = layer1_mark;
            layer2_mark_update = layer2_mark;
            layer3_mark_update = layer3_mark;
            layer4_mark_update = layer4_mark;
        }

        //how many seconds you got

        seconds_fixed = Mathf.RoundToInt(seconds);

        // Compares the rounded counter, so a hit lands on the first fixed step that rounds to the
        // mark or past it; then the mark advances by one interval so it fires once.
        if (seconds_fixed >= layer1_mark_update && layer1_active) //drum1
        {
            NewRandomPitch();
            myaudioSource.PlayOneShot(layer1_clip, layer1_volumemodify);
            // A mark of zero never advances, so that layer would fire on every step.
            layer1_mark_update += layer1_mark; //adding the seconds
        }

        if (seconds_fixed >= layer2_mark_update && layer2_active)
        {
            NewRandomPitch();
            layer2_mark_update += layer2_mark; //adding the seconds
            myaudioSource.PlayOneShot(layer2_clip, layer2_volumemodify);
        }

        if (seconds_fixed >= layer3_mark_update && layer3_active)
        {
            NewRandomPitch();
            layer3_mark_update += layer3_mark; //adding the seconds
            myaudioSource.PlayOneShot(layer3_clip, layer3_volumemodify);
        }

        if (seconds_fixed >= layer4_mark_update && layer4_active)
        {
            NewRandomPitch();
            layer4_mark_update += layer4_mark; //adding the seconds
            myaudioSource.PlayOneShot(layer4_clip, layer4_volumemodify);
        }
    }

    void NewRandomPitch() //to get new random pitch
    {
        // Both bounds scale with timeScale, so drums speed up in pitch as the game speeds up;
        // Random.Range accepts the bounds in either order.
        myaudioSource.pitch = Random.Range(pitch_max * Time.timeScale, pitch_min * Time.timeScale);
    }
}
