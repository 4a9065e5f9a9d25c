using UnityEngine;

/// <summary>
/// UISpriteのfillAmountアニメーションを行うスクリプト
/// </summary>
[AddComponentMenu("OBMEREX/Utility/SpriteAnimation/FillAmount")]
public class OBMEREX_SpriteAnimation_FillAmount : MonoBehaviour
{

  #region variable----



  /// <summary>
  /// アニメーション中のfillAmount値
  /// </summary>
  [SerializeField]
  public float m_fillAmount;

  // アタッチしているUISprite
  UISprite m_sprite;

  #endregion



  #region method----

  /// <summary>
  /// Awake
  /// </summary>
  void Awake()
  {
    m_sprite = GetComponent<UISprite>();
  }

  /// <summary>
  /// Update
  /// </summary>
  void Update()
  {
    if (m_sprite != null)
    {
      m_sprite.fillAmount = m_fillAmount;
    }
  }


  #endregion

}
