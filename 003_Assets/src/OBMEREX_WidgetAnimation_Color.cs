using UnityEngine;

/// <summary>
/// UIWidgetのcolorアニメーションを行うスクリプト
/// </summary>
[AddComponentMenu("OBMEREX/Utility/WidgetAnimation/Color")]
public class OBMEREX_WidgetAnimation_Color : MonoBehaviour
{
  /// <summary>
  /// アニメーション中のcolorの値
  /// </summary>
  [SerializeField]
  public Color m_color = Color.white;


  /// <summary>
  /// アタッチしているUIWidget
  /// </summary>
  UIWidget m_widget;


  /// <summary>
  /// Awake
  /// </summary>
  void Awake()
  {
    m_widget = GetComponent<UIWidget>();
  }

  /// <summary>
  /// Update
  /// </summary>
  void Update()
  {
    if (m_widget != null)
    {
      m_widget.color = m_color;
    }
  }
}
