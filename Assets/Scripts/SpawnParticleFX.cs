/*
 * On start, plays a particle effect at the shared tile position, creating one instance from the
 * prefab the first time and reusing that instance afterwards.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityVector3Int;


public class SpawnParticleFX : Action {

    public ParticleSystem particleSystemPrefab = null;

    private ParticleSystem particleSystemInstance;

    public SharedVector3Int spawnPos;

    public override void OnStart() {
        if (particleSystemInstance == null) {
            particleSystemInstance = Instantiate(particleSystemPrefab, spawnPos.Value, Quaternion.identity);
        }

        // The instance is created only once, so each later start must move it to the current tile
        // before playing.
        particleSystemInstance.transform.position = spawnPos.Value;
        particleSystemInstance.Play();
    }

    public override TaskStatus OnUpdate() {
        return TaskStatus.Success;
    }
}
