// Stand-in for UFPS (weapon, shooter, muzzle flash): the weapon shows its model; a shot spends one of the player's ammo.
using UnityEngine;

public class vp_FPWeapon : MonoBehaviour
{
	public GameObject WeaponPrefab;

	void Start()
	{
		if (WeaponPrefab != null) Instantiate(WeaponPrefab, transform);
	}
}

public class vp_FPWeaponShooter : MonoBehaviour
{
	public float ProjectileFiringRate = 0.3f;
	public AudioClip SoundFire;
	public vp_MuzzleFlash MuzzleFlash;
	float m_NextAllowedFireTime;

	public bool TryFire()
	{
		vp_FPPlayerEventHandler p = GetComponentInParent<vp_FPPlayerEventHandler>();
		if (Time.time < m_NextAllowedFireTime || p == null || p.Dead.Active || p.CurrentWeaponAmmoCount.Get() <= 0) return false;
		m_NextAllowedFireTime = Time.time + ProjectileFiringRate;
		// No projectile is spawned here, unlike UFPS's shooter, which instantiates its projectile
		// prefab on each shot.
		p.CurrentWeaponAmmoCount.Set(p.CurrentWeaponAmmoCount.Get() - 1);
		if (MuzzleFlash != null) MuzzleFlash.Shoot();
		AudioSource a = GetComponent<AudioSource>();
		if (a != null && SoundFire != null) a.PlayOneShot(SoundFire);
		return true;
	}
}

public class vp_MuzzleFlash : MonoBehaviour
{
	public float FadeTime = 0.05f;
	float m_HideTime;

	public void Shoot()
	{
		Renderer r = GetComponent<Renderer>();
		if (r != null) r.enabled = true;
		m_HideTime = Time.time + FadeTime;
	}

	void Update()
	{
		Renderer r = GetComponent<Renderer>();
		if (r != null && r.enabled && Time.time >= m_HideTime) r.enabled = false;
	}
}
