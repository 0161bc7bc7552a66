using UnityEngine;

/// <summary>
/// Singleton that instantiates particle-effect prefabs from Resources by name.
/// </summary>
public class ParticleBuilder
{
    /// <summary>
    /// Seconds a one-shot effect from PlayParticle is kept before it is destroyed.
    /// </summary>
    private const float LifeTime = 3f;

    private static ParticleBuilder _instance = new ParticleBuilder();
    public static ParticleBuilder instance
    {
        get
        {
            return _instance;
        }
    }

    private ParticleBuilder()
    {
    }

    /// <summary>
    /// The effect is returned unparented at the prefab's pose, named after the prefab; the caller
    /// places it and plays its particleSystem.
    /// </summary>
    public Transform CreateParticle(string name)
    {
        GameObject particle = GameObject.Instantiate(Resources.Load("prefabs/game/particles/" + name)) as GameObject;
        particle.name = name;
        return particle.transform;
    }

    /// <summary>
    /// A one-shot effect at a world position, destroyed once it has played.
    /// </summary>
    public void PlayParticle(Vector3 position, string name)
    {
        Transform particle = CreateParticle(name);
        particle.position = position;
        particle.particleSystem.Play();
        GameObject.Destroy(particle.gameObject, LifeTime);
    }
}
