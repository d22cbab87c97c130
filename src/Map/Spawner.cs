/*
 * Keeps one instance of a prefab in play at a spawn point. It can spawn the instance on awake with
 * feedback. Whenever the instance reference reads null, for example after it is destroyed, it
 * waits spawnTime seconds and instantiates a replacement. The _crRunning flag stops Update from
 * starting a second timer while one is pending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Feedbacks;

namespace Map
{
    public class Spawner : MonoBehaviour
    {
        
        [Tooltip("What the Spawner should spawn.")]
        public GameObject itemPrefab;
        [Tooltip("The spawned gameObject instance.")]
        public GameObject spawnInstance;
        [Tooltip("Where the object should be spawned.")]
        public Transform spawnTransform;
        [Tooltip("How long it should take to spawn.")]
        public float spawnTime = 3f;
        [Tooltip("If a Gameobject should be spawned on awake without a spawnTime.")]
        public bool spawnOnAwake = true;

        [Header("Feedback")]
        [Tooltip("The spawning feedback.")]
        public MMFeedbacks spawnFeedbacks;
        
        private bool _crRunning;
        private void Awake()
        {
            // Skips the awake spawn when an instance is already assigned in the inspector.
            if (spawnOnAwake && spawnInstance == null)
            {
                spawnInstance = Instantiate(itemPrefab, spawnTransform.position, Quaternion.identity);
                //Play Feedback
                spawnFeedbacks.PlayFeedbacks();
            }
        }

        private void Update()
        {
            if (spawnInstance == null && !_crRunning)
            {
                StartCoroutine(SpawnAfterTimer());
            }
        }
        

        IEnumerator SpawnAfterTimer()
        {
            _crRunning = true;
            // Respawns after the delay do not play spawnFeedbacks; only the awake spawn does.
            yield return new WaitForSeconds(spawnTime);
            spawnInstance = Instantiate(itemPrefab, spawnTransform.position, Quaternion.identity);
            _crRunning = false;
        }
    }
}
