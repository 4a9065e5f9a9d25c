/*
 * Component, built on the shared singleton base, that shows or hides one icon object.
 */
using UnityEngine;

/// <summary>
/// 通信中・読み込み中のアイコン
/// </summary>
public class OBMEREX_ActivityIndicator : OBMEREX_SingletonMonoBehaviour<OBMEREX_ActivityIndicator>
{
    /// <summary>アイコン</summary>
    [SerializeField]
    private GameObject m_icon;

    /// <summary>
    /// 表示の切り替え
    /// </summary>
    public void SetEnable(bool flag)
    {
        // Requires m_icon to be assigned in the inspector.
        m_icon.SetActive(flag);
    }
}
