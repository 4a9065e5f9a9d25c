/*
 * Abstract ammo component. A subclass fires from a ShootArgs bundle (target, origin, direction,
 * speed, range, damage and impact with minimums, ignition delay, explosion settings and attribute
 * filters) and reports its ammo type and model.
 */
using System;
using UnityEngine;





[AddComponentMenu("BCR/TPS/TPS_Ammo")]
public abstract class BCR_TPS_Ammo : MonoBehaviour
{
	public class ShootArgs
	{
		public Transform target;
		public Vector3 shootPos;
		public Vector3 shootDir;
		public float speed;
		public float range;
		public int damage;
		public int impact;
		public float ignitionDelay;
		public int damageMin;
		public int impactMin;
		public int explosionType;
		public float explosionDuration;
		public float explosionRadius;

		public BCR_TPS_Target.DamageAttribute damageAttr;
		public BCR_TPS_Target.Attribute excludeAttr;
	}

	public abstract bool Shoot(ShootArgs a_args);

	public abstract BCR_TPS_WeaponAmmoType GetAmmoType();

	public abstract GameObject GetAmmoModel();
}
