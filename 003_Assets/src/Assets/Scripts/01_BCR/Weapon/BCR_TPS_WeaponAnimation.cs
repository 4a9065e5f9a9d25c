/*
 * Drives a legacy Animation component in one of two modes: it either forwards calls to the
 * component, or, when m_realTimePlaying is set, advances each playing clip's time itself in
 * LateUpdate. In the second mode, m_playStateTable flags the playing clips and m_playingAnimCnt
 * counts those flags. _Play sets a flag and stops other clips on the same layer, Stop clears a
 * flag, and LateUpdate starts the next queued name once nothing plays. Awake must run first,
 * because it builds the table and the queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[AddComponentMenu("BCR/TPS/TPS_Animation")]
public class BCR_TPS_Animation : MonoBehaviour
{
    public bool m_realTimePlaying;      //!< trueにするとUnityEngineのAnimation再生ロジックを上書きする

	void Awake()
	{
        // Fetched before the mode check, so forwarding mode can still route Play and Stop to this
        // component.
        m_animation = GetComponent<Animation>();

        // m_animationを上書きして再生するには処理が重いので、無効にしておく
        if (!m_realTimePlaying)
        {
            enabled = false;
            return;
        }

        // あとはフィールドの初期化
        m_playStateTable = new Dictionary<string, bool>();

        // Keys are clip names, so two states sharing a clip name make Dictionary.Add throw.
        foreach (AnimationState state in m_animation)
        {
            m_playStateTable.Add(state.clip.name, false);
        }

        m_playingAnimCnt = 0;

        m_playQueue = new Queue<string>();
	}

    void OnEnable()
    {
		if (!m_realTimePlaying)
		{
			enabled = false;
			return;
		}

        if (m_animation.playAutomatically)
        {
            Play();
        }
    }

    void LateUpdate()
    {
		if (!m_realTimePlaying)
		{
			enabled = false;
			return;
		}

        // When no clip is flagged, the frame ends here, before sampling or dequeuing.
        if (0 >= m_playingAnimCnt)
        {
            return;
        }

        foreach (AnimationState state in m_animation)
        {
            if (false == m_playStateTable[state.clip.name])
            {
                continue;
            }

            //最後に再生するState以外がアニメーションの時間を進めないようにする
            state.enabled = true;

            // Speed is 1 from Play or -1 from PlayReverse, so a 0.02 delta moves the time 0.02
            // forward or back.
            state.time += state.speed * BCR_TPS_Time.GetRealDeltaTime();

            //現在のアニメ時間がアニメ全体の長さを越えている時はアニメ時間を長さ分戻して再生を止める
            if ((state.wrapMode == WrapMode.Default) || (state.wrapMode == WrapMode.Once))
            {
                if (state.time >= state.length)
                {
                    state.time = state.length;

                    // Stop clears the flag and decrements m_playingAnimCnt, so this clip is
                    // skipped on the next frame.
                    Stop(state.clip.name);
                }
                else if (state.speed < 0.0f && state.time <= 0.0f)
                {
                    state.time = 0.0f;

                    Stop(state.clip.name);
                }
            }
        }

        //アニメ時間を適用
        m_animation.Sample();

        //アニメ時間が止まらないように各Stateのenabledをfalseにしておく
        foreach (AnimationState state in m_animation)
        {
            state.enabled = false;
        }

        // A queued name starts only once every flagged clip has stopped, and at most one starts
        // per frame.
        if (0 >= m_playingAnimCnt && 0 < m_playQueue.Count)
        {
            string queueAnim = m_playQueue.Dequeue();

            Play(queueAnim);
        }
    }

	public void Play()
	{
		if (null == m_animation.clip)
		{
			return;
		}

		Play(m_animation.clip.name);
	}

	public void Play(string a_animName)
	{
		_Play(a_animName, 1.0f, 0.0f);
	}

    /// <summary>
    /// In real-time mode the name waits in m_playQueue, and any later Play or PlayReverse clears
    /// the queue.
    /// </summary>
    public void PlayQueued(string a_animName)
    {
        if (m_realTimePlaying)
        {
            m_playQueue.Enqueue(a_animName);
        }
        else
        {
            m_animation.PlayQueued(a_animName);
        }
    }

	public void PlayReverse()
	{
		if (null == m_animation.clip)
		{
			return;
		}

		PlayReverse(m_animation.clip.name);
	}

	public void PlayReverse(string a_animName)
	{
		// Reverse playback starts at normalized time 1, the clip's end, and runs until LateUpdate
		// sees the time at or below 0.
		_Play(a_animName, -1.0f, 1.0f);
	}

	public void Stop()
	{
		foreach (AnimationState state in m_animation)
		{
			Stop(state.clip.name);
		}
	}

	public void Stop(string a_animName)
	{
        if (!m_realTimePlaying)
        {
            m_animation.Stop(a_animName);
            return;
        }

        // The indexer throws KeyNotFoundException for a name that is not in the table. The count
        // drops only on a true-to-false change, which keeps it equal to the number of true flags.
        if (m_playStateTable[a_animName])
        {
            m_animation.Stop(a_animName);

            m_playStateTable[a_animName] = false;

            --m_playingAnimCnt;
        }
	}

	public bool isPlaying
	{
		get
		{
            if (m_realTimePlaying)
            {
				foreach (bool isPlay in m_playStateTable.Values)
				{
					if (isPlay)
					{
						return true;
					}
				}

				return false;
			}
			else
			{
				return m_animation.isPlaying;
            }
        }
	}

	/// <summary>
	/// Poses the object at the given normalized time, then stops every state through the Animation
	/// directly. The play-state table and the count are left untouched.
	/// </summary>
	public void Sample(string a_animName, float a_sampleNormalizedTime)
	{
		m_animation.Play(a_animName);
		m_animation[a_animName].normalizedTime = a_sampleNormalizedTime;
		m_animation.Sample();
		m_animation.Stop();
	}

	/// <param name="a_startNormalizedTime">再生開始時の正規化時間</param>
	private void _Play(string a_animName, float a_speed, float a_startNormalizedTime)
	{
        if (m_realTimePlaying)
        {
            if (!m_playStateTable.ContainsKey(a_animName))
            {
                return;
            }

            //再生が優先されたので再生キューを空にする
            m_playQueue.Clear();

            // Replaying a clip that is already flagged restarts it without counting it twice.
            if (!m_playStateTable[a_animName])
            {
                m_playStateTable[a_animName] = true;

                ++m_playingAnimCnt;
            }


            AnimationState thisState = m_animation[a_animName];
            m_animation.Play(a_animName);
            thisState.speed = a_speed;
            thisState.normalizedTime = a_startNormalizedTime;

            //現在の再生状態を再生開始直後の状態にアップデート（Animation特有の直後に値が飛ぶ現象を起こさないため)
            m_animation.Sample();
            thisState.enabled = false;

            foreach (AnimationState state in m_animation)
            {
                if (thisState == state)
                {
                    continue;
                }

                // Same-layer clips are stopped through Stop so that their flags and the count stay
                // in step. For example, with A playing on layer 0, playing B on layer 0 leaves the
                // count at 1.
                if (thisState.layer == state.layer)
                {
                    Stop(state.clip.name);
                }
            }
        }
        else
        {
            m_animation.Play(a_animName);
            AnimationState thisState = m_animation[a_animName];
            thisState.speed = a_speed;
            thisState.normalizedTime = a_startNormalizedTime;
        }
	}

    private Dictionary<string, bool> m_playStateTable;  //<! キーがアニメーション名、値が再生状態.

	private int m_playingAnimCnt;                       //<! 再生中のアニメ数

	private Animation m_animation;

    private Queue<string> m_playQueue;                  //!< 再生キュー
}
