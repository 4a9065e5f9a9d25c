/*
 * Drives a turret-style vehicle weapon that turns a horizontal pivot, then a vertical pivot,
 * toward a target and fires a burst through the base weapon. Shoot starts the sequence and Update
 * runs one handler per frame based on m_vehicleWeaponState, moving Idle, then HorizontalAim, then
 * VerticalAim, then Shoot, and back to Idle. With m_dynamicAiming it uses AimingShoot instead,
 * where it re-aims both pivots and fires in the same frame. m_attackTarget, the target rotations
 * and m_burstCount are shared across these steps, and Stop resets the state and clears the target.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_VehicleWeapon")]
public class BCR_TPS_VehicleWeapon : BCR_TPS_Weapon
{
	// 旋回時間に影響する係数
	public enum AimTimeFactor : int
	{
		/// <summary>
		/// The tweens get m_aimTimeFactorValue as a turn duration.
		/// </summary>
		Direct = 0x00,		// 旋回時間一定(旋回時間は編集値)
		/// <summary>
		/// The tweens get m_aimTimeFactorValue as a turn speed, so a larger angle takes longer.
		/// </summary>
		Speed,				// 速度一定(角度により旋回時間が変更)
	}
	// 車体武器のパラメータ
	public BCR_TPS_Weapon.Param m_vehicleWeaponParam;

	// 水平ピボット
	public Transform	m_horizontalPivot;
	// 垂直ピボット
	public Transform	m_verticalPivot;
	// 旋回時間に影響する係数
	public AimTimeFactor m_aimTimeFactor;
	// 旋回時間に影響する係数の値
	public float		m_aimTimeFactorValue;
	// エイム同時射撃の有無
	public bool			m_dynamicAiming;
	// エイム開始音
	public string		m_aimAudioId;
	// エイム終了音
	public string		m_aimStopAudioId;

	// ピボット武器状態
	private enum State : int
	{
		Idle = 0x00,
		HorizontalAim,
		VerticalAim,
		Shoot,
		AimingShoot,
	}
	// 水平旋回用Tween
	private BCR_TPS_Tween		m_horizontalTween;
	// 垂直旋回用Tween
	private BCR_TPS_Tween		m_verticalTween;
	// 車体武器の状態
	private State				m_vehicleWeaponState;
	// 攻撃対象
	private BCR_TPS_Target		m_attackTarget;
	// エイム目標の向き(水平)
	private Quaternion			m_weaponHorizontalRotation;
	// エイム目標の向き(垂直)
	private Quaternion			m_weaponVerticalRotation;
	// 攻撃発生数
	private int					m_burstCount;
	// Aimingオーディオオブジェクト
	private AudioObject			m_aimAudioObject;
	
	/// <summary>
	/// 初期化.
	/// </summary>
	/// <returns>初期化.</returns>
	protected override void Awake()
	{
		// 親クラスの初期化
		base.Awake();
		
		// パラメータのセットアップ
		bool muzzleFlashEnable = (muzzleFlashPrefab != null);
		bool cartridgeEnable = (cartridgePrefab != null);
		// The muzzle flash and cartridge effects are enabled only when their prefabs are assigned.
		Setup(m_vehicleWeaponParam, muzzleFlashEnable, false, cartridgeEnable, false);

		// 水平ピボットTweenの設定
		if (m_horizontalPivot != null)
		{
			// Tweens are created only for pivots that exist, so later tween calls depend on both
			// pivots being assigned.
			m_horizontalTween = BCR_TPS_Utility.GetOrAddComponent<BCR_TPS_Tween>(m_horizontalPivot.gameObject);
		}
		// 垂直ピボットTweenの設定
		if (m_verticalPivot != null)
		{
			m_verticalTween = BCR_TPS_Utility.GetOrAddComponent<BCR_TPS_Tween>(m_verticalPivot.gameObject);
		}
	}
	
	/// <summary>
	/// 開始.
	/// </summary>
	/// <returns>開始.</returns>
	protected override void Start()
	{
		// 親クラスの初期化
		base.Start();
	}

	/// <summary>
	/// 更新.
	/// </summary>
	/// <returns>更新.</returns>
	protected override void Update()
	{
		// 親クラスの更新
		base.Update();

		// デルタタイムの取得
		float dt = BCR_TPS_Time.GetDeltaTime();
		
		// 車体武器の状態で処理を分岐
		switch (m_vehicleWeaponState)
		{
			// アイドル
			case State.Idle:
				break;
			// 攻撃水平エイム
			case State.HorizontalAim:
				// Waits for the yaw tween to finish before pitching.
				UpdateHorizontalAim(dt);
				break;
			// 攻撃垂直エイム
			case State.VerticalAim:
				UpdateVerticalAim(dt);
				break;
			// 射撃
			case State.Shoot:
				// Fires one attempt per frame until the burst count runs out.
				UpdateShoot(dt);
				break;
			// 同時射撃
			case State.AimingShoot:
				// Re-aims and fires every frame while the target moves.
				UpdateAimingShoot(dt);
				break;
		}
	}

	/// <summary>
	/// 射撃.
	/// </summary>
	/// <param name="a_attackTarget">攻撃対象</param>
	/// <returns>射撃.</returns>
	public void Shoot(BCR_TPS_Target a_attackTarget)
	{
		// 射撃をストップ
		Stop();
		
		// 攻撃ターゲットの保存
		m_attackTarget = a_attackTarget;

		// 車体武器ピボットでの分岐
		if ((m_horizontalPivot == null) || (m_verticalPivot == null))
		{
			// 攻撃発生数のセット
			m_burstCount = GetBurstNum();

			// 状態変更
			m_vehicleWeaponState = State.Shoot;
		}
		else
		{
			// エイム同時射撃による分岐
			if (m_dynamicAiming)
			{
				// Aims and fires at the same time instead of turning first.
				StartAimingShoot();
			}
			else
			{
				// Turns first and fires only after both pivots reach their targets.
				StartAttackHorizontalAim();
			}
		}
	}

	/// <summary>
	/// 停止.
	/// </summary>
	/// <returns>停止.</returns>
	public void Stop()
	{
		// エイムオーディオオブジェクトの停止
		if (m_aimAudioObject != null)
		{
			// エイムオーディオオブジェクト停止設定
			m_aimAudioObject.Stop();
			// Unparents the audio object so it no longer follows the weapon, then drops the
			// reference so Stop can run again without acting on it twice.
			m_aimAudioObject.transform.parent = null;
			m_aimAudioObject = null;
		}

		// ターゲットの参照を削除
		m_attackTarget = null;

		// 状態変更
		m_vehicleWeaponState = State.Idle;
	}

	/// <summary>
	/// エイムのリセット.
	/// </summary>
	/// <returns>エイムのリセット.</returns>
	public void ResetAim()
	{
		// エイム時間係数による分岐
		switch (m_aimTimeFactor)
		{
			// 速度一定
			case AimTimeFactor.Speed:
				// Turns both pivots back to their local identity, which is their rest orientation,
				// using the same speed or time rule as aiming.
				m_horizontalTween.TurnToSpeed(Quaternion.identity, m_aimTimeFactorValue, BCR_TPS_Tween.Interpolation.Liner, Space.Self);
				m_verticalTween.TurnToSpeed(Quaternion.identity, m_aimTimeFactorValue, BCR_TPS_Tween.Interpolation.Liner, Space.Self);
				break;
			// エイム時間一定
			case AimTimeFactor.Direct:
				m_horizontalTween.TurnToTime(Quaternion.identity, m_aimTimeFactorValue, BCR_TPS_Tween.Interpolation.Liner, Space.Self);
				m_verticalTween.TurnToTime(Quaternion.identity, m_aimTimeFactorValue, BCR_TPS_Tween.Interpolation.Liner, Space.Self);
				break;
		}
	}

	/// <summary>
	/// 射撃終了チェック.
	/// </summary>
	/// <returns>射撃終了チェック.</returns>
	public bool IsEnd()
	{
		// Idle is reached after a burst ends, because UpdateShoot calls Stop, or after Stop is
		// called from outside.
		return (m_vehicleWeaponState == State.Idle);
	}

	/// <summary>
	/// 攻撃の水平エイム開始.
	/// </summary>
	/// <returns>攻撃の水平エイム開始.</returns>
	private void StartAttackHorizontalAim()
	{
		// エイムオーディオの再生と登録
		m_aimAudioObject = BCR_TPS_Audio.Instance.Play(m_aimAudioId, transform);
		// Registered as a looping sound effect, and UpdateVerticalAim removes it once the vertical
		// turn ends.
		BCR_TPS_Audio.Instance.EntryLoopSE(m_aimAudioObject);

		// エイム位置の取得
		Vector3 aimPosition = m_attackTarget.GetLockOnPosition();
		
		// エイム方向の算出
		CalcAimRotation(aimPosition, out m_weaponHorizontalRotation, out m_weaponVerticalRotation);

		// 目標までの指定速度の水平旋回開始.
		m_horizontalTween.TurnToSpeed(
			m_weaponHorizontalRotation, m_aimTimeFactorValue, BCR_TPS_Tween.Interpolation.EaseInOut2, Space.Self);

		// 状態変更
		m_vehicleWeaponState = State.HorizontalAim;
	}
	
	/// <summary>
	/// 攻撃の水平エイム更新.
	/// </summary>
	/// <param name="a_dt">デルタタイム</param>
	/// <returns>攻撃の水平エイム更新.</returns>
	private void UpdateHorizontalAim(float a_dt)
	{
		// 目標への旋回が終了してない場合は更新しない		
		if (!m_horizontalTween.IsEnd())
		{
			// Stays in HorizontalAim until the tween reports that it has ended.
			return;
		}

		// 攻撃の垂直エイム開始
		StartVerticalAim();
	}
	
	/// <summary>
	/// 攻撃の垂直エイム開始.
	/// </summary>
	/// <returns>攻撃の垂直エイム開始.</returns>
	private void StartVerticalAim()
	{
		// 目標までの指定速度の垂直旋回開始
		m_verticalTween.TurnToSpeed(
			m_weaponVerticalRotation, m_aimTimeFactorValue, BCR_TPS_Tween.Interpolation.EaseInOut2, Space.Self);

		// 状態変更
		m_vehicleWeaponState = State.VerticalAim;
	}
	
	/// <summary>
	/// 攻撃の垂直エイム更新.
	/// </summary>
	/// <param name="a_dt">デルタタイム</param>
	/// <returns>攻撃の垂直エイム更新.</returns>
	private void UpdateVerticalAim(float a_dt)
	{
		// 目標への旋回が終了してない場合は更新しない		
		if (!m_verticalTween.IsEnd())
		{
			// Shooting starts only once the vertical turn has finished.
			return;
		}

		// エイムオーディオの削除と停止
		if (m_aimAudioObject != null)
		{
			// エイムオーディオの解除と停止
			BCR_TPS_Audio.Instance.RemoveLoopSE(m_aimAudioObject);
			m_aimAudioObject.Stop();
			m_aimAudioObject.transform.parent = null;
			m_aimAudioObject = null;

			// エイム停止音の再生
			BCR_TPS_Audio.Instance.Play(m_aimStopAudioId, transform.position);
		}

		// 攻撃発生数のセット
		m_burstCount = GetBurstNum();

		// 状態変更		
		m_vehicleWeaponState = State.Shoot;
	}
	
	/// <summary>
	/// 射撃.
	/// </summary>
	/// <param name="a_dt">デルタタイム</param>
	/// <returns>射撃.</returns>
	private bool UpdateShoot(float a_dt)
	{
		// 攻撃位置の取得
		Transform targetTransform = m_attackTarget.GetLockOnLocator();
		
		// 攻撃の発生
		BCR_TPS_Ammo ammo = Shoot(targetTransform, BCR_TPS_Target.DamageAttribute.None, BCR_TPS_Target.Attribute.Enemy);
		// A null ammo does not count toward the burst, so the count drops only on frames where a
		// shot is actually produced.
		if (ammo != null)
		{
			// 連続発生数の更新
			m_burstCount --;
			// For example, with GetBurstNum returning 3, the third successful shot brings the
			// count to 0, Stop sets Idle, and the method returns true. Update ignores this return
			// value.
			if (m_burstCount <= 0)
			{
				// 射撃終了
				Stop();
				return true;
			}
		}

		
		// 射撃中
		return false;
	}

	/// <summary>
	/// エイム＆攻撃開始.
	/// </summary>
	/// <returns>エイム＆攻撃開始.</returns>
	private void StartAimingShoot()
	{
		// エイムオーディオの再生
		m_aimAudioObject = BCR_TPS_Audio.Instance.Play(m_aimAudioId, transform);
		
		// 攻撃発生数のセット
		m_burstCount = GetBurstNum();

		// 状態変更
		m_vehicleWeaponState = State.AimingShoot;
	}

	/// <summary>
	/// エイム＆攻撃更新.
	/// </summary>
	/// <param name="a_dt">デルタタイム</param>
	/// <returns>エイム＆攻撃更新.</returns>
	private void UpdateAimingShoot(float a_dt)
	{
		// エイム位置の取得
		Vector3 aimPosition = m_attackTarget.GetLockOnPosition();
		
		// エイム方向の算出
		Quaternion aimHorizontalRotation, aimVerticalRotation; 
		// Recomputed every frame from the current lock-on position, so the aim follows a moving
		// target.
		CalcAimRotation(aimPosition, out aimHorizontalRotation, out aimVerticalRotation);

		// 目標へエイムの実施
		switch (m_aimTimeFactor)
		{
			// 指定速度で旋回
			case AimTimeFactor.Speed:
				// The turn is reissued every frame with the newest target, using linear
				// interpolation rather than the EaseInOut2 used in the sequential path.
				m_horizontalTween.TurnToSpeed(aimHorizontalRotation, m_aimTimeFactorValue, BCR_TPS_Tween.Interpolation.Liner, Space.Self);
				m_verticalTween.TurnToSpeed(aimVerticalRotation, m_aimTimeFactorValue, BCR_TPS_Tween.Interpolation.Liner, Space.Self);
				break;
			// 指定時間で旋回
			case AimTimeFactor.Direct:
				m_horizontalTween.TurnToTime(aimHorizontalRotation, m_aimTimeFactorValue, BCR_TPS_Tween.Interpolation.Liner, Space.Self);
				m_verticalTween.TurnToTime(aimVerticalRotation, m_aimTimeFactorValue, BCR_TPS_Tween.Interpolation.Liner, Space.Self);
				break;
		}
		
		// 射撃
		UpdateShoot(a_dt);
	}

	/// <summary>
	/// エイム方向を算出.
	/// </summary>
	/// <param name="a_aimPosition">エイム位置</param>
	/// <param name="a_horizontalRotation">水平方向</param>
	/// <param name="a_verticalRotation">垂直方向</param>
	/// <returns>エイム結果</returns>
	private void CalcAimRotation(Vector3 a_aimPosition, out Quaternion a_horizontalRotation, out Quaternion a_verticalRotation)
	{
		// 水平ピボットの座標変換行列作成
		Matrix4x4 m = Matrix4x4.TRS(m_horizontalPivot.localPosition, Quaternion.identity, m_horizontalPivot.localScale);
		// The matrix uses the pivot's local position and scale with an identity rotation, under
		// its parent, so the computed direction is relative to the pivot's parent. It does not
		// depend on how far the pivot has already turned, which suits the Space.Self rotation
		// passed to the tween.
		m = m_horizontalPivot.parent.localToWorldMatrix * m;

		// 水平ピボットのローカル座標に変換し、Y成分をクリアして方向を求める
		Vector3 localAimPosition = m.inverse.MultiplyPoint3x4(a_aimPosition);
		// Zeroing y flattens the point onto the pivot's horizontal plane, so the result is a pure
		// yaw.
		localAimPosition.y = 0.0f;
		a_horizontalRotation = Quaternion.LookRotation(localAimPosition);
		
		// 垂直ピボットの座標変換行列作成
		m = Matrix4x4.TRS(m_verticalPivot.localPosition, Quaternion.identity, m_verticalPivot.localScale);
		m = m_verticalPivot.parent.localToWorldMatrix * m;
		
		// 垂直ピボットのローカル座標に変換し、X成分をクリアして見る方向を求める
		localAimPosition = m.inverse.MultiplyPoint3x4(a_aimPosition);
		// For example, the local point (0, 3, 4) has a magnitude of 5 and becomes (0, 3, 5), which
		// pitches up by atan(3/5), about 31 degrees. A level point (0, 0, 10) gives no pitch.
		float z = localAimPosition.magnitude;
		// Dropping x leaves the sideways turn to the horizontal pivot, so this rotation only
		// changes pitch.
		localAimPosition = new Vector3(0.0f, localAimPosition.y, z);
		a_verticalRotation = Quaternion.LookRotation(localAimPosition);
	}
}
