/*
 * Base digit display whose SetDigit, SetBlank and SetColor do nothing; BCR_TPS_UIDigitArray calls
 * them and subclasses override them.
 */
using UnityEngine;

// コンポーネント
[AddComponentMenu("BCR/TPS/TPS_UIDigit")]
public class BCR_TPS_UIDigit : MonoBehaviour
{
	// 関数

	// スタート
	void Start()
	{
	}

	public virtual void SetDigit( int a_digit )
	{
	}

	// 空白状態にする
	// 例外の時だけ使用します。
	public virtual void SetBlank()
	{
	}

	// 数字の色相を調整する。
	public virtual void SetColor( Color a_color )
	{
	}
}
