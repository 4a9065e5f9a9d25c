/*
 * Calls every registered callback when a collider enters this trigger and its target has the
 * Player or Enemy attribute, as m_eventType selects. Awake moves the object to the Ignore Raycast
 * layer, and callbacks can be added or removed at any time.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_EventTrigger")]
public class BCR_TPS_EventTrigger : MonoBehaviour
{
	public delegate void EventCallback();

	public enum EventType
	{
		PlayerEntry = 0,
		EnemyEntry  = 1,
	};

	public EventType m_eventType;
	private System.Collections.Generic.LinkedList<EventCallback> m_eventCallbackList;

	void Awake()
	{
		m_eventCallbackList = new System.Collections.Generic.LinkedList<EventCallback>();
		gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public void AddCallback(EventCallback a_callback)
	{
		m_eventCallbackList.AddLast(a_callback);
	}

	public void RemoveCallback(EventCallback a_callback)
	{
		// LinkedList.Remove drops only the first matching delegate.
		m_eventCallbackList.Remove(a_callback);
	}

	void OnTriggerEnter(Collider a_target)
	{
		if (IsTrigger(a_target)) {
			// Next is read before each call so a callback may remove itself during the loop.
			for (System.Collections.Generic.LinkedListNode<EventCallback> node = m_eventCallbackList.First; node != null;) {
				System.Collections.Generic.LinkedListNode<EventCallback> next = node.Next;
				node.Value();
				node = next;
			}
		}
	}

	/// <summary>
	/// トリガーを操作しているか
	/// </summary>

	private bool IsTrigger(Collider a_collider)
	{
		bool isTrigger = false;
		// Colliders without a BCR_TPS_Target component never fire the trigger.
		BCR_TPS_Target target = a_collider.GetComponent<BCR_TPS_Target>();
		if (target != null) {
			switch (m_eventType) {
			case EventType.PlayerEntry:
				if (target.IsIncludeAttribute(BCR_TPS_Target.Attribute.Player)) {
					isTrigger = true;
				}
				break;
			case EventType.EnemyEntry:
				if (target.IsIncludeAttribute(BCR_TPS_Target.Attribute.Enemy)) {
					isTrigger = true;
				}
				break;
			}
		}
		return isTrigger;
	}
}
