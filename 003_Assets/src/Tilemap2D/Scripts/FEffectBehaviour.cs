/*
 * Base for reusable effects: each is created inactive, woken at a position, run each frame until
 * Proc returns false or Stop is called, then put to sleep. Subclasses override OnCreate, OnAwake
 * and Proc. The base Proc returns false, so an effect without an override ends after its first
 * Run.
 */
namespace CynoLor
{
	using UnityEngine;

	public class FEffectBehaviour : FBehaviour
	{
		public bool isAlive { get { return alive; } }

		//----

		private bool alive = false;
		private bool reqStop = false;

		protected float procTime = 0;
		protected FBehaviour master;

		public override void Create(Transform rootTrans, UNIQUEID uniqueId)
		{
			base.Create(rootTrans, uniqueId);
			OnCreate();
			alive = false;
			goActive = false;
			reqStop = false;
		}

		//----

		public void WakeUp(Vector3 worldPosition, FBehaviour master)
		{
			uniqueId.Update();

			alive = true;
			this.master = master;
			this.position = worldPosition;
			this.localRotation = Quaternion.identity;
			this.localScale = Vector3.one;
			procTime = 0f;
			goActive = true;
			reqStop = false;
			OnAwake();
		}

		public void Sleep()
		{
			goActive = false;
		}

		public bool Run(float elapsedTime)
		{
			// A stop request returns false without updating isAlive, which keeps its last value.
			if(reqStop == true)
			{
				return false;
			}

			procTime += elapsedTime;
			this.alive = Proc(elapsedTime);
			// With a master set, the effect follows the master's position after each step.
			if (master != null)
			{
				this.position = master.position;
			}

			return alive;
		}

		//----

		public void Stop()
		{
			reqStop = true;
		}

		//----

		virtual protected void OnCreate() { }

		virtual protected void OnAwake() { }

		virtual protected bool Proc(float elapsedTime) { return false; }
	}
}
