using UnityEngine;

/// <summary>
/// ポップアップレイアウトの基底クラス.
/// </summary>
public class BCR_PopupRootLayoutBase<LAYOUT_TYPE> : BCR_RootLayoutBase<LAYOUT_TYPE>
{
	/// <summary>
	/// Gets or sets the current.
	/// </summary>
	protected BCR_PopupRootBase m_active;
	
	/// <summary>
	/// Open the specified _base, _force and _stack.
	/// </summary>
	/// <param name="_base">Base.</param>
	/// <param name="_force">If set to <c>true</c> force.</param>
	/// <param name="_stack">If set to <c>true</c> stack.</param>
	public virtual void Open( GameObject _base, bool _force = false, bool _stack = true )
	{
		var t_popup = new OBMEREX_Popup( _base );
		t_popup.forceClose = _force;
		t_popup.stack = _stack;
		t_popup = OBMEREX_PopupFactory.Instance.Open( t_popup, OBMEREX_PopupOpenMode.Normal );
		m_active = t_popup.controller.GetComponent<BCR_PopupRootBase>();
	}
	
	/// <summary>
	/// Close this instance.
	/// </summary>
	public virtual void Close()
	{
		OBMEREX_PopupFactory.Instance.Close();
	}
}
