/*
 * Damage handler for zombies, built on vp_DamageHandler. Hits play a hit sound and spawn a
 * short-lived blood effect. Death is handed to ZALVITIAZombieAI. Both Damage2 overloads take the
 * amount either as a float or as the first element of an object array. They stop if the component
 * is disabled or the object inactive, and otherwise add their own sound and effect before calling
 * Damage, which runs the base logic and then its own sound and effect.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class ZombieDamageHandler : vp_DamageHandler
{

    // sounds
    public AudioClip sfx_zombieHit;
    public AudioClip sfx_zombieDie;

    private ZALVITIAZombieAI zombieAi;
    public GameObject bloodEffect;


    // Start is called before the first frame update
    void Start()
    {
        zombieAi = transform.GetComponent<ZALVITIAZombieAI>();
    }

    public void Damage2(float damage)
    {
        Debug.Log("Damaging zombie: " + damage);

        if (!enabled)
            return;
        Debug.Log("--Damage2 " + (damage));
        if (!vp_Utility.IsActive(this.gameObject))
            return;

        Debug.Log("---Damage2 " + (damage));

        PlaySound(sfx_zombieHit);

        // apply
        if (bloodEffect != null)
        {
            GameObject effect = Instantiate(bloodEffect, transform.position, Quaternion.identity);
            // Each blood effect is removed 1.5 seconds after it spawns.
            Destroy(effect, 1.5f);
            
        }
        Damage(damage);
    }

    public void Damage2(object[] message)
    {
        // The unboxing cast only succeeds when message[0] is a boxed float; a boxed int, for
        // example, throws InvalidCastException.
        var damage = (float)message[0];

        Debug.Log("Damaging zombie: " + damage);

        if (!enabled)
            return;
        Debug.Log("--Damage2 " + (damage));
        if (!vp_Utility.IsActive(this.gameObject))
            return;

        Debug.Log("---Damage2 " + (damage));

        PlaySound(sfx_zombieHit);

        // apply
        if (bloodEffect != null)
        {
            GameObject effect = Instantiate(bloodEffect, transform.position, Quaternion.identity);
            Destroy(effect, 1.5f);

        }
        Damage(damage);
    }

    public override void Damage(float damage)
    {
        base.Damage(damage);

        PlaySound(sfx_zombieHit);

        if(bloodEffect != null)
        {
            // This effect spawns one unit above the object's origin, unlike the Damage2 effects.
            GameObject effect = Instantiate(bloodEffect, transform.position + Vector3.up, Quaternion.identity);
            Destroy(effect, 1.5f);
        }
    }
    public override void Die()
    {
        // A disabled handler or an inactive object ignores death, so Die has no effect there.
        if (!enabled || !vp_Utility.IsActive(this.gameObject))
            return;

        RemoveBulletHoles();

        // Requires an ZALVITIAZombieAI on this object, looked up in Start.
        zombieAi.Die();

        PlaySound(sfx_zombieDie);

        if (DeathEffect != null)
        {
            Instantiate(DeathEffect, transform.position, Quaternion.identity);
        }

        Debug.Log("Zombie died");
    }

    void TimedDestroy()
    {
        // This deactivates the object through vp_Utility rather than destroying it.
        vp_Utility.Activate(this.gameObject, false);
    }

    void PlaySound(AudioClip sfx)
    {
        if (GetComponent<AudioSource>() == null || sfx == null)
        {
            Debug.LogWarning("Trying to play sound effect on " + this.gameObject.name + " but it appears the clip or the audiosource is null.");
            return;
        }
        // A clip still playing blocks new ones, so rapid hits don't stack their sounds.
        if (GetComponent<AudioSource>().isPlaying)
            return;
        GetComponent<AudioSource>().PlayOneShot(sfx);
    }
}
