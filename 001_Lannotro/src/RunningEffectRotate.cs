/*
 * In LateUpdate, gives every live particle of the attached ParticleSystem a yaw-only 3D rotation.
 * The yaw follows this object's forward direction, or the reverse when _direction is false. The
 * buffer grows to the system's maximum particle count so GetParticles can read every particle.
 */
using UnityEngine;

public class RunningEffectRotate : MonoBehaviour
{
    private ParticleSystem _particleSystem;

    private ParticleSystem.Particle[] _particles;

    public bool _direction;

    void Start()
    {
        _particleSystem = gameObject.GetComponent<ParticleSystem>();
    }

    void LateUpdate()
    {
        if (_particles == null || _particles.Length < _particleSystem.main.maxParticles)
        {
            _particles = new ParticleSystem.Particle[_particleSystem.main.maxParticles];
        }

        // Example: forward (1,0,0) gives a yaw of 90 degrees when _direction is true and 270 when
        // it is false.
        Quaternion q = Quaternion.LookRotation(transform.forward * (_direction ? 1 : -1));
        var dir = new Vector3(0, q.eulerAngles.y, 0);
        int numParticlesAlive = _particleSystem.GetParticles(_particles);

        for (int i = 0; i < numParticlesAlive; ++i)
        {
            _particles[i].rotation3D = dir;
        }

        _particleSystem.SetParticles(_particles, numParticlesAlive);
    }
}
