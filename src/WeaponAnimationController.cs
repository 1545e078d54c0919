/*
 * Provides one call each to play or stop every ParticleSystem under this object, inactive children
 * included, and one to erase the points of every TrailRenderer there.
 */
using UnityEngine;

public class WeaponAnimationController : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void StartParticle()
    {
        var particles = GetComponentsInChildren<ParticleSystem>(true);
        foreach (var particle in particles)
        {
            particle.Play();
        }
    }

    public void StopParticle()
    {
        var particles = GetComponentsInChildren<ParticleSystem>(true);
        foreach (var particle in particles)
        {
            particle.Stop();
        }
    }

    public void StopTrail()
    {
        var trails = GetComponentsInChildren<TrailRenderer>(true);
        foreach (var trail in trails)
        {
            trail.Clear();
        }
    }
}
