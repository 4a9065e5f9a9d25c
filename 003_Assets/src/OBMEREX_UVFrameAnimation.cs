/*
 * Steps through a sprite sheet of m_frameNumX by m_frameNumY frames by writing a UV offset into an
 * OBMEREX_MeshModifier, which Awake fetches or adds. A normalized timer from 0 to 1 advances by
 * delta time divided by m_cycleTime each Update and is mapped to a row-major frame index, mirrored
 * for reverse play. Setup runs once, from Start or the first public call, and derives the frame
 * count and speed. A zero cycle time leaves speed at 0, so Update does nothing. The delta-time
 * source can be replaced through OverrideDeltaTimeFunc.
 */
using UnityEngine;


[AddComponentMenu("OBMEREX/Utility/UVFrameAnimation")]
public class OBMEREX_UVFrameAnimation : MonoBehaviour
{
  public int m_frameNumX = 1;
  public int m_frameNumY = 1;
  public float m_cycleTime;
  public int m_initFrame;
  public bool m_playOnAwake;
  public bool m_startFromRandomFrame;

  public Vector2 m_uvOffset = Vector2.zero;
  public Vector2 m_uvSize = Vector2.one;

  public PlayMode m_playMode;
  public PlayEndAction m_playEndAction;

  OBMEREX_MeshModifier m_modifier;
  int m_frameNum = 1;
  float m_speed = 0;
  float m_timer;
  int m_frameX;
  int m_frameY;
  bool m_isPlaying = false;
  bool m_isReverse;
  bool m_isSetup = false;

  DeltaTimetFunc m_deltaTimeFunc = () =>
  {
    return Time.deltaTime;
  };
  public delegate float DeltaTimetFunc();

  void Awake()
  {
    m_modifier = gameObject.GetComponent<OBMEREX_MeshModifier>();
    if (m_modifier == null) m_modifier = gameObject.AddComponent<OBMEREX_MeshModifier>();
    m_isPlaying = false;
  }

  void Start()
  {
    Setup();
    if (m_playOnAwake)
    {
      Play();
    }
  }

  void Update()
  {
    if (m_speed == 0)
    {
      return;
    }

    if (m_isPlaying == false)
    {
      return;
    }

    m_timer += m_speed * m_deltaTimeFunc();
    if (m_timer >= 1f)
    {
      // The timer is clamped to 1 before the end action, so Once shows its final frame. In Loop,
      // the clamped 1 makes % 1f yield 0, restarting at frame 0 and dropping any overshoot.
      m_timer = 1f;
      if (m_playMode == PlayMode.Once)
      {
        switch (m_playEndAction)
        {
          case PlayEndAction.DoNoting:
            SetFrameUVFromTime(m_timer);
            break;
          case PlayEndAction.Deactivate:
            gameObject.SetActive(false);
            break;
          default:
            break;
        }
        m_isPlaying = false;
        return;
      }
      else if (m_playMode == PlayMode.Loop)
      {
        m_timer = m_timer % 1f;
      }
    }

    SetFrameUVFromTime(m_timer);
  }

  void Setup()
  {
    if (m_isSetup) return;
    m_isSetup = true;
    m_frameNum = m_frameNumY * m_frameNumX;
    m_speed = 0;
    if (m_cycleTime != 0) m_speed = 1f / m_cycleTime;
    SetFrame(m_initFrame);
  }

  void _Play(bool a_isReverse)
  {
    m_isPlaying = true;
    m_isReverse = a_isReverse;
    if (m_startFromRandomFrame)
    {
      // Starts on a frame boundary: with 8 frames the timer is a multiple of 0.125 from 0 to
      // 0.875.
      m_timer = Random.Range(0, m_frameNum) * (1f / m_frameNum);
    }
    else
    {
      m_timer = 0;
    }
    SetFrameUVFromTime(m_timer);
    // Playing also reactivates the object, undoing a Deactivate end action.
    gameObject.SetActive(true);
  }

  public void Play()
  {
    Setup();
    _Play(false);
  }

  public void PlayReverse()
  {
    Setup();
    _Play(true);
  }

  public bool IsPlaying()
  {
    return m_isPlaying;
  }

  public void Stop()
  {
    m_isPlaying = false;
  }

  public void SetFrame(int a_index)
  {
    Setup();
    if (m_frameNumX <= 0) return;
    // Row-major mapping: with 4 columns, index 6 becomes x=2, y=1.
    int x = a_index % m_frameNumX;
    int y = a_index / m_frameNumX;
    SetFrame(x, y);
  }

  public void SetFrame(int a_x, int a_y)
  {
    Setup();
    m_frameX = a_x;
    m_frameY = a_y;
    // Keeps the timer in step with the chosen frame; on a 4x2 sheet, frame (2,1) gives 6/8 = 0.75.
    m_timer = (m_frameNumX * m_frameY + m_frameX) / (float)m_frameNum;
    SetFrameUV(m_frameX, m_frameY);
  }

  public void SetNormalizedTime(float a_normalizedTime)
  {
    Setup();
    m_timer = Mathf.Clamp01(a_normalizedTime);
    SetFrameUVFromTime(m_timer);
  }

  void SetFrameUVFromTime(float a_time)
  {
    if (m_isReverse)
    {
      a_time = 1 - a_time;
    }
    // Loop spreads frames evenly and caps at the last frame when time is 1. Once scales by
    // frameNum-1, so the last frame appears only at time 1. With 8 frames at time 0.9, Loop gives
    // frame 7 and Once gives int(6.3)=6.
    int index = (m_playMode == PlayMode.Loop) ? Mathf.Min((int)(m_frameNum * a_time), m_frameNum - 1) : (int)((m_frameNum - 1) * a_time);
    m_frameX = index % m_frameNumX;
    m_frameY = index / m_frameNumX;
    SetFrameUV(m_frameX, m_frameY);
  }

  void SetFrameUV(int a_x, int a_y)
  {
    // Each frame shifts the offset by one m_uvSize step from the base m_uvOffset.
    m_modifier.m_uvOffset.x = m_uvOffset.x + m_uvSize.x * a_x;
    m_modifier.m_uvOffset.y = m_uvOffset.y + m_uvSize.y * a_y;
  }

  public OBMEREX_MeshModifier GetMeshModifier()
  {
    return m_modifier;
  }

  public void OverrideDeltaTimeFunc(DeltaTimetFunc a_func)
  {
    m_deltaTimeFunc = a_func;
  }

  public enum PlayMode
  {
    Once,
    Loop,
  }

  public enum PlayEndAction
  {
    DoNoting,
    Deactivate,
  }
}
