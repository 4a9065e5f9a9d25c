/*
 * These are logging, error and assert helpers whose calls the compiler drops unless DEBUG or QA is
 * defined, plus a component that removes itself on Awake and a MonoBehaviour base that caches its
 * component lookups. ERROR and both ASSERT overloads go through ERROR_CALLBACK, which reads the
 * caller's method from the stack. FBehaviour.Create fills every cache at once, and the lazy
 * getters fill them one at a time otherwise.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using System.Reflection;

namespace CynoLor
{
	public static class FDEBUG
	{
		static void ERROR_CALLBACK (object message, bool assert)
		{
			// Frame 0 is ERROR_CALLBACK and frame 1 is the public wrapper, so frame 2 names the
			// code that called ERROR or ASSERT; calling ERROR_CALLBACK at any other depth would
			// report the wrong method.
			StackFrame calledMethod = new StackFrame(2);
			
			string methodName 	= calledMethod.GetMethod().Name;
			string classname	= calledMethod.GetMethod().ReflectedType.FullName;
			
			// Asserts throw, so the caller stops; errors only log and execution continues.
			if (assert)
			{
				throw new Exception("ASSERT.......... / " + classname + "." + methodName + " / " + message);
			}
			else
			{
				UnityEngine.Debug.LogError("ERROR.......... / " + classname + "." + methodName + " / " + message);
			}
		}
		
		/// <summary>
		/// With Conditional attributes the whole call, including the evaluation of its argument, is
		/// removed at compile time when neither symbol is defined.
		/// </summary>
		[Conditional("DEBUG"), Conditional("QA")]
		public static void LOG(object message)
		{
			UnityEngine.Debug.Log (message);
		}
		
		[Conditional("QA"), Conditional("DEBUG")]
		public static void WARNING (object message)
		{
			UnityEngine.Debug.LogWarning(message);
		}
		
		[Conditional("DEBUG"), Conditional("QA")]
		public static void ERROR (object message)
		{
			ERROR_CALLBACK(message, false);
		}
		
		[Conditional("DEBUG"), Conditional("QA")]
		public static void ASSERT (bool flag)
		{
			if (flag) return;
			
			ERROR_CALLBACK(string.Empty, true);
		}
		
		[Conditional("QA"), Conditional("DEBUG")]
		public static void ASSERT (bool flag, object message)
		{
			if (flag) return;
			
			ERROR_CALLBACK(message, true);
		}
	}
	
	/// <summary>
	/// This removes its own GameObject as soon as Awake runs.
	/// </summary>
	public class FDebugObject : MonoBehaviour
	{
		void Awake()
		{
			DestroyImmediate(this.gameObject);
		}
	}

	public class FBehaviour : MonoBehaviour
	{
		private Rigidbody rigid_;
		private GameObject go_;
		private Transform trans_;
		private Collider col_;
		private Animation anim_;
		
		private Animator animator_;
		
		private ParticleSystem particle_;
		
		private UNIQUEID uniqueId_;

		/// <summary>
		/// Each getter looks the component up while its field is null; a missing component leaves
		/// the field null, so that lookup repeats on every access.
		/// </summary>
		public Rigidbody cachedRigidbody { get { if(this.rigid_ == null) this.rigid_ = this.rigidbody; return this.rigid_; } }
		public GameObject cachedGameObject { get { if(this.go_ == null) this.go_ = this.gameObject; return this.go_; } }
		public Transform cachedTransform { get { if(this.trans_ == null) this.trans_ = this.transform; return this.trans_; } }
		public Collider cachedCollider { get { if(this.col_ == null) this.col_ = this.collider; return this.col_; } }
		public Animation cachedAnimation { get { if(this.anim_ == null) this.anim_ = this.animation; return this.anim_; } }
		
		public Animator cachedAnimator { get { if(this.animator_ == null) this.animator_ = this.GetComponent<Animator>(); return this.animator_; } }
		
		public ParticleSystem cachedParticle { get { if(this.particle_ == null) this.particle_ = this.particleSystem; return this.particle_; } }
		
		/// <summary>
		/// This stays at its default value until Create is called.
		/// </summary>
		public UNIQUEID uniqueId { get { return this.uniqueId_; } }
		
		/// <summary>
		/// Create fills every cache eagerly and then reparents under rootTrans; an override that
		/// skips this base leaves uniqueId unset.
		/// </summary>
		public virtual void Create(Transform rootTrans, UNIQUEID uniqueId)
		{
			this.uniqueId_ = uniqueId;
			
			this.rigid_ = this.rigidbody; 
			this.go_ = this.gameObject;
			this.trans_ = this.transform;
			this.col_ = this.collider;
			this.anim_ = this.animation;

			this.animator_ = this.GetComponent<Animator>();
			
			this.particle_ = this.particleSystem;
			
			// This uses the Transform overload, and a null rootTrans moves the object to the scene
			// root.
			this.SetParent (rootTrans);
		}
		
		public void AddChild(FBehaviour child)
		{
			// Because worldPositionStays is false, the child keeps its local position, rotation
			// and scale, and its world placement follows the new parent.
			child.cachedTransform.SetParent(this.cachedTransform, false);
		}
		
		public void AddChild(Transform child)
		{
			child.SetParent(this.cachedTransform, false);
		}
		
		public void SetParent(FBehaviour parent)
		{
			this.cachedTransform.SetParent(parent.cachedTransform, false);
		}
		public void SetParent(Transform parent)
		{
			this.cachedTransform.SetParent(parent, false);
		}

		public void Destroy()
		{
			// This destroys the whole GameObject, not just this component, and Unity carries it
			// out at the end of the frame.
			UnityEngine.Object.Destroy (this.cachedGameObject);
		}
		
		public T AddComponent<T>() where T : Component
		{
			return this.cachedGameObject.AddComponent<T>();
		}

		/// <summary>
		/// The getter reads activeInHierarchy, so it can still be false after setting true while a
		/// parent is inactive.
		/// </summary>
		public bool goActive
		{
			get { return this.cachedGameObject.activeInHierarchy; } 
			set { this.cachedGameObject.SetActive(value); }
		}
		
		public Vector3 localPosition
		{
			get { return this.cachedTransform.localPosition; }
			set { this.cachedTransform.localPosition = value; }
		}
		
		public Quaternion localRotation
		{
			get { return this.cachedTransform.localRotation; }
			set { this.cachedTransform.localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return this.cachedTransform.localScale; }
			set { this.cachedTransform.localScale = value; }
		}

		public Vector3 position
		{
			get { return this.cachedTransform.position; }
			set { this.cachedTransform.position = value; }
		}
		
		public Vector3 lossyScale
		{
			get { return this.cachedTransform.lossyScale; }
		}
		
		public Vector3 velocity
		{
			// Without a Rigidbody the getter reports zero and the setter does nothing, so callers
			// need no check.
			get { return this.cachedRigidbody != null ? this.cachedRigidbody.velocity : Vector3.zero; }
			set { if (this.cachedRigidbody != null) this.cachedRigidbody.velocity = value; }
		}
		
		public Vector3 angularVelocity
		{
			get { return this.cachedRigidbody != null ? this.cachedRigidbody.angularVelocity : Vector3.zero; }
			set { if (this.cachedRigidbody != null) this.cachedRigidbody.angularVelocity = value; }
		}
		
		public int layer
		{
			get { return this.cachedGameObject.layer; }
			set { this.cachedGameObject.layer = value; }
		}
		
		public Transform parent
		{
			get { return this.cachedTransform.parent; }
		}
	}
	
	
}
