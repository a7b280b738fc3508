using UnityEngine;


// Plays the particle system in real time, independent of Time.timeScale. Script is attached to the object with the ParticleSystem
public class ParticaleAnimator : MonoBehaviour
{
    /// <summary>
    /// Particles advance by real elapsed time, so they keep moving while Time.timeScale is 0.
    /// </summary>
    double lastTime;
    ParticleSystem particle;


    private void Awake()
    {
        particle = GetComponent<ParticleSystem>();
    }
    void Start(){
        lastTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        float deltaTime = Time.realtimeSinceStartup - (float)lastTime;
        // Restart is false, so each call continues the existing simulation.
        particle.Simulate(deltaTime, true, false);
        lastTime = Time.realtimeSinceStartup;
    }
}
