/*
 * Unity asset listing weapon rows: burst and shot counts, firing and bullet speed, range, life and
 * endurance damage with min and max values, accuracy, dispersion, reload times, and explosion
 * radius and duration.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class BCR_List_Weapon
{
	public int id;
	public string asset_id;
	public int burstNum;
	public int shotNum;
	public float firingSpeed;
	public int bulletSpeed;
	public float range;
	public int lifeDamage;
	public float lifedamage_add;
	public float accuracy;
	public int enduranceDamage;
	public float dispersion_start;
	public float dispersion;
	public float reloadTime;
	public float reloadtime_drow;
	public int maxLifeDamage;
	public int minLifeDamage;
	public int maxEnduranceDamage;
	public int minEnduranceDamage;
	public float explosionRadius;
	public float explosionDuration;
}

public class BCR_List_WeaponData : ScriptableObject
{
	public List<BCR_List_Weapon> list;
}
