/*
 * Fades the color of a tk2dSprite from a start to an end color over a set time, after a delay.
 * Play records the start time from Time.timeSinceLevelLoad and sets the state to Play, and each
 * Update turns the elapsed time into a fraction and interpolates. Pause and Resume only switch the
 * state and do not shift startTime, so time spent paused still counts toward progress.
 */
using UnityEngine;

public class TweenColor : MonoBehaviour {

    // Parameter
    [SerializeField]
    private tk2dSprite m_target;
    [SerializeField]
    private Color m_StartColor;
    [SerializeField]
    private Color m_EndColor;
    [SerializeField]
    private float m_TweenTime;
    [SerializeField]
    private float m_Delay;
    [SerializeField]
    private bool m_PlayOnAwake;

    public enum State
    {
        Stop,
        Play,
        Pause,
    }

    State m_PlayState = State.Stop;
	// Use this for initialization
	void Start () {

        if (m_PlayOnAwake) Play();
	}

    // Update is called once per frame
    void Update()
    {
        if (m_PlayState != State.Play) return;
        if (m_Delay + startTime > Time.timeSinceLevelLoad) return;

        // This is the fraction of the tween done, counted from start plus delay. With startTime 2,
        // delay 0.5 and tween time 1, at time 3 t is 0.5.
        var t = (Time.timeSinceLevelLoad - (m_Delay + startTime)) / m_TweenTime;
        // Past the end the state becomes Stop, so later frames return early. Color.Lerp below
        // clamps t to 1 and writes the end color again.
        if (t > 1)
        {
            m_target.color=   m_EndColor;
            m_PlayState = State.Stop;
        }

        m_target.color =  Color.Lerp(m_StartColor, m_EndColor, t);
    }

    public void Play(Color startColor, Color endColor, float tweenTime, float delay)
    {
        m_StartColor = startColor;
        m_EndColor = endColor;
        m_TweenTime = tweenTime;
        m_Delay = delay;
        Play();
    }

    public void Play()
    {

        startTime = Time.timeSinceLevelLoad;
        m_PlayState = State.Play;
        // Enabling the component lets Update run even if it had been disabled.
        enabled = true;
    }

    public void Resume()
    {
        if (m_PlayState == State.Pause)
            m_PlayState = State.Play;
    }

    public void Pause()
    {
        if (m_PlayState == State.Play)
            m_PlayState = State.Pause;
    }

    private float startTime;

}
