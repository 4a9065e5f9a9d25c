/*
 * Forwards one chosen NGUI input event on this object to a named method on sendObject through
 * SendMessage, passing userParam as the argument.
 */
using UnityEngine;

public class InputEventHandler : MonoBehaviour
{
	
	
	
	public GameObject sendObject;
	
	
	public string functionName;
	
	
	public Trigger trigger = Trigger.OnClick;
	
	public string userParam = string.Empty;
	
	
	/// <summary>
	/// Together with highlighted, it lets OnEnable replay the hover state when the object is
	/// re-enabled after Start has run.
	/// </summary>
	private bool started = false;
	
	
	private bool highlighted = false;
	
	
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}
	
	
	
	private void Start()
	{
		started = true;
	}
	
	
	
	private void OnEnable()
	{
		if(started && highlighted)
		{
			OnHover(UICamera.IsHighlighted(gameObject));
		}
	}
	
	
	
	private void Update()
	{
	}
	
	
	
	
	
	private void OnHover(bool isOver)
	{
		if( this.enabled )
		{
			// Hover fires on entering for OnMouseOver and on leaving for OnMouseOut, and
			// highlighted keeps the latest state.
			if( ( isOver && trigger == Trigger.OnMouseOver ) || ( !isOver && trigger == Trigger.OnMouseOut ) )
			{
				TriggerEvent();
			}
			highlighted = isOver;
		}
	}
	
	
	
	private void OnPress(bool isPressed)
	{
		if(this.enabled && ( ( isPressed && trigger == Trigger.OnPress ) || ( !isPressed && trigger == Trigger.OnRelease ) ))
		{
			TriggerEvent();
		}
	}
	
	
	
	private void OnClick()
	{
		if( this.enabled && trigger == Trigger.OnClick )
		{
			TriggerEvent();
		}
	}
	
	
	
	
	private void OnDoubleClick()
	{
		if( this.enabled && trigger == Trigger.OnDoubleClick )
		{
			TriggerEvent();
		}
	}
	
	
	
	private void TriggerEvent()
	{
		Send();
	}
	
	
	private void Send()
	{
		// Does nothing if the target object or the method name is missing.
		if( sendObject == null )
		{
			return;
		}
		
		if( string.IsNullOrEmpty(functionName) )
		{
			return;
		}
		
		sendObject.SendMessage(functionName, userParam );
	}
}
