// Stand-in for UFPS (damage handlers): health, damage and death; the player's version puts its weapon away and respawns.
using System;
using UnityEngine;

public class vp_DamageHandler : MonoBehaviour
{
	public float MaxHealth = 1f;
	public float m_CurrentHealth;
	public GameObject DeathEffect;

	protected virtual void Awake() { m_CurrentHealth = MaxHealth; }

	public virtual void Damage(float damage)
	{
		if (!enabled || !vp_Utility.IsActive(gameObject) || m_CurrentHealth <= 0f) return;
		m_CurrentHealth = Mathf.Min(m_CurrentHealth - damage, MaxHealth);
		if (m_CurrentHealth <= 0f) Die();
	}

	public virtual void Die()
	{
		if (!enabled || !vp_Utility.IsActive(gameObject)) return;
		RemoveBulletHoles();
		if (DeathEffect != null) Instantiate(DeathEffect, transform.position, transform.rotation);
		vp_Utility.Activate(gameObject, false);
	}

	// Shots here leave no decals, so there are none to remove.
	protected void RemoveBulletHoles() { }
}

public class vp_PlayerDamageHandler : vp_DamageHandler
{
	public float RespawnTime = 3f;
	public static event Action EOnRespawned;
	PhotonPlayer m_Attacker;
	Vector3 m_DeathPosition;
	int m_WieldedWeapon;

	public void Damage2(float damage) { Damage2(damage, null); }

	public void Damage2(float damage, PhotonPlayer attacker)
	{
		if (m_CurrentHealth <= 0f) return;
		m_Attacker = attacker;
		Damage(damage);
	}

	public override void Die()
	{
		m_DeathPosition = transform.position;
		if (DeathEffect != null) Instantiate(DeathEffect, transform.position, transform.rotation);
		Invoke("Respawn", RespawnTime);
		vp_FPPlayerEventHandler p = GetComponent<vp_FPPlayerEventHandler>();
		p.Dead.TryStart();
		// The weapon in hand is put away until the respawn.
		m_WieldedWeapon = p.CurrentWeaponIndex.Get();
		p.CurrentWeaponIndex.Set(0);
		if (m_Attacker != null) playerScript.Instance.SendFragToPlayer(m_Attacker.ID);
	}

	void Respawn()
	{
		m_CurrentHealth = MaxHealth;
		vp_FPPlayerEventHandler p = GetComponent<vp_FPPlayerEventHandler>();
		p.Dead.TryStop();
		if (EOnRespawned != null) EOnRespawned();
		p.CurrentWeaponIndex.Set(m_WieldedWeapon);
		playerScript.Instance.afterRespawn(m_DeathPosition, m_Attacker != null);
	}
}
