/*
 * Keeps a fixed pool of effect instances for each effect type. Initialize instantiates every
 * instance up front and puts it in its type's idle (reserved) list. CallEffect moves the first
 * idle instance to the shared active list and wakes it, and Proc returns it once its Run reports
 * false. The DeleteEffect overloads return active instances at once, while the StopEffect
 * overloads only call Stop and leave the lists alone. Clear destroys everything and nulls the
 * pools, so CallEffect returns null until Initialize runs again.
 */
namespace CynoLor
{
	using UnityEngine;

	public class FEffectManager : FSingleton<FEffectManager>
	{
		public struct EFFECT_LOADER
		{
			public Object prefabs;
			public int num;
		}

		private FEffectBehaviour[][] effectList;

		private System.Collections.Generic.LinkedList<FEffectBehaviour>[] reservedList;

		private GameObject[] containerList;

		private System.Collections.Generic.LinkedList<FEffectBehaviour> activeList = new System.Collections.Generic.LinkedList<FEffectBehaviour>();

		//----

		public void Initialize(Transform rootTrans, EFFECT_LOADER[] loaderTable)
		{
			// An empty table returns early and leaves any earlier pools as they were.
			if (loaderTable.Length < 1)
			{
				return;
			}

			int type_num = loaderTable.Length;
			effectList = new FEffectBehaviour[type_num][];
			containerList = new GameObject[type_num];
			reservedList = new System.Collections.Generic.LinkedList<FEffectBehaviour>[type_num];
			activeList.Clear();

			for (int i = 0; i < type_num; i++)
			{
				// The reserved list is created even for a null prefab, so CallEffect on that type
				// finds an empty list and returns null instead of throwing.
				if(reservedList[i] == null)
				{
					reservedList[i] = new System.Collections.Generic.LinkedList<FEffectBehaviour>();
				}
				if (loaderTable[i].prefabs == null)
				{
					continue;
				}

				effectList[i] = new FEffectBehaviour[loaderTable[i].num];

				GameObject resultObject = new GameObject();
				Transform resultTrans = resultObject.transform;
				containerList[i] = resultObject;
				resultObject.name =  loaderTable[i].prefabs.name;
				resultTrans.SetParent(rootTrans);
				// Each type gets its own container object, which Clear destroys along with the
				// instances.
				resultObject.layer = LayerMask.NameToLayer("Effect");
				resultObject.isStatic = true;
                

				for (int j = 0; j < loaderTable[i].num; j++)
				{
                    GameObject o = Object.Instantiate(loaderTable[i].prefabs) as GameObject;
                    FEffectBehaviour effect = o.GetComponent<FEffectBehaviour>();
					// An instance without an FEffectBehaviour is skipped, so its slot in
					// effectList stays null; StopEffect and ExistEffect by id would fail on that
					// slot.
					if (effect == null)
					{
						continue;
					}
					// The type i and slot j go into the id, and the other methods read
					// uniqueId.type to find the effect's pool.
					UNIQUEID dt = UNIQUEID.Create(0x0200000000000000 | UNIQUEID.TYPEBIT(i) | UNIQUEID.INDEXBIT(j));
					effect.Create(resultTrans, dt);
					effectList[i][j] = effect;
					reservedList[i].AddLast(effect);
				}
			}
		}

		public void Clear()
		{
			activeList.Clear();
			reservedList = null;

			for (int i = 0, i_max = effectList.Length; i < i_max; i++)
			{
				if (containerList != null && containerList[i] != null)
				{
					Object.Destroy(containerList[i]);
				}
				if (effectList[i] == null)
				{
					continue;
				}
				for (int j = 0, j_max = effectList[i].Length; j < j_max; j++)
				{
					if (effectList[i][j] != null)
					{
						Object.Destroy(effectList[i][j].gameObject);
					}
				}
			}
			effectList = null;
			containerList = null;
		}

		public void Proc(float elapsedTime)
		{
			// The next node is taken before the current one may be removed, so removing it does
			// not break the walk.
			System.Collections.Generic.LinkedListNode<FEffectBehaviour> next = activeList.First;
			System.Collections.Generic.LinkedListNode<FEffectBehaviour> node = null;
			FEffectBehaviour effect = null;

			while (next != null)
			{
				effect = next.Value;
				node = next;
				next = next.Next;
				if (effect.Run(elapsedTime) == false)
				{
					activeList.Remove(node);
					// A finished effect goes to the back of its pool, while CallEffect takes from
					// the front, so idle instances are reused in the order they finished.
					reservedList[effect.uniqueId.type].AddLast(effect);
					effect.Sleep();
				}
			}

		}

		/// <summary>
		/// Returns null when no pool exists or the type's pool is empty. For example, with num 3
		/// and three instances active, a fourth call returns null. The type must lie within the
		/// loader table's range.
		/// </summary>
		public FEffectBehaviour CallEffect(int type, Vector3 worldPosition, FBehaviour master = null)
		{
			if(reservedList == null)
			{
				return null;
			}
			if (reservedList[type] == null)
			{
				return null;
			}

			if (reservedList[type].Count < 1)
			{
				return null;
			}
			FEffectBehaviour effect = reservedList[type].First.Value;
			reservedList[type].RemoveFirst();
			activeList.AddLast(effect);

			effect.WakeUp(worldPosition, master);
			return effect;
		}

		public void StopEffect(UNIQUEID uniqueId)
		{
			// Looks up the slot directly, whether or not the effect is active. It does not touch
			// the lists, so the effect stays active until Proc sees Run return false.
			effectList[uniqueId.type][uniqueId.index].Stop();
		}

		public void StopEffect(int type)
		{
			for (System.Collections.Generic.LinkedListNode<FEffectBehaviour> node = activeList.First; node != null; node = node.Next)
            {
                FEffectBehaviour effect = node.Value;
                if (effect.uniqueId.type == type)
                {
                    effect.Stop();
                }
            }
		}

		public void DeleteEffect(UNIQUEID uniqueId)
		{
			System.Collections.Generic.LinkedListNode<FEffectBehaviour> next = activeList.First;
			System.Collections.Generic.LinkedListNode<FEffectBehaviour> node = null;
			FEffectBehaviour effect = null;

			while (next != null)
			{
				effect = next.Value;
				node = next;
				next = next.Next;
				if (effect.uniqueId == uniqueId)
				{
					activeList.Remove(node);
					reservedList[effect.uniqueId.type].AddLast(effect);
					effect.Sleep();
					// Stops after the first match because each instance carries its own id.
					break;
				}
			}
		}

		public void DeleteEffect(int type)
		{
			System.Collections.Generic.LinkedListNode<FEffectBehaviour> next = activeList.First;
			System.Collections.Generic.LinkedListNode<FEffectBehaviour> node = null;
			FEffectBehaviour effect = null;

			while (next != null)
			{
				effect = next.Value;
				node = next;
				next = next.Next;
				if(effect.uniqueId.type == type)
				{
					activeList.Remove(node);
					reservedList[effect.uniqueId.type].AddLast(effect);
					effect.Sleep();
				}
			}
		}

		public bool ExistEffect(UNIQUEID uniqueId)
		{
			// Reads the slot's own isAlive flag rather than searching the active list.
			return effectList[uniqueId.type][uniqueId.index].isAlive;
		}

		public bool ExistEffect(int type)
		{
			for (System.Collections.Generic.LinkedListNode<FEffectBehaviour> node = activeList.First; node != null; node = node.Next)
			{
				FEffectBehaviour effect = node.Value;
				// An effect that was stopped but not yet returned by Proc still counts here.
				if (effect.uniqueId.type == type)
				{
					return true;
				}
			}
			return false;
		}
	}
}
