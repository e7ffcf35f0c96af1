/*
 * Moves this object's local position from a start to an end point over a set time, after a delay.
 * It uses the same timing and the same Play, Pause and Resume states as the color tween. Play sets
 * only the state and start time and does not change enabled.
 */
using UnityEngine;

public class TweenPosition : MonoBehaviour {

    [SerializeField]
    private Vector3 m_StartPosition;
    [SerializeField]
    private Vector3 m_EndPosition;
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

        // This is the same progress fraction as the color tween. Vector3.Lerp clamps t, so once t
        // passes 1 the last line still yields the end position.
        var t = (Time.timeSinceLevelLoad - (m_Delay + startTime)) / m_TweenTime;
        if (t > 1)
        {
            transform.localPosition = m_EndPosition;
            m_PlayState = State.Stop;
            Debug.Log("TweenEnd");
        }

        transform.localPosition = Vector3.Lerp(m_StartPosition, m_EndPosition, t);
    }

    public void Play(Vector3 startPosition, Vector3 endPosition, float tweenTime, float delay)
    {
        m_StartPosition = startPosition;
        m_EndPosition = endPosition;
        m_TweenTime = tweenTime;
        m_Delay = delay;
        Play();
    }

    public void Play()
    {

        startTime = Time.timeSinceLevelLoad;
        m_PlayState = State.Play;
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
