// Replaces PathologicalGames PoolManager's SpawnPool as the game calls it: Spawn reuses a despawned
// instance of the prefab or instantiates one, Despawn deactivates it and keeps it for reuse; spawned
// objects get the OnSpawned/OnDespawned messages with the pool.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
        Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
        List<Transform> spawned = new List<Transform>();
        List<Transform> despawned = new List<Transform>();
        bool keepOnLoad;

        public bool dontDestroyOnLoad
        {
            get { return keepOnLoad; }
            set { keepOnLoad = value; if (value) DontDestroyOnLoad(gameObject); }
        }

        public bool ContainsKey(string prefabName) { return prefabs.ContainsKey(prefabName); }

        public bool IsSpawned(Transform instance) { return spawned.Contains(instance); }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            prefabs[prefab.name] = prefab;
            Transform inst = despawned.Find(t => t != null && prefabOf[t] == prefab);
            if (inst != null)
            {
                despawned.Remove(inst);
            }
            else
            {
                inst = Instantiate(prefab.gameObject).transform;
                inst.name = prefab.name;
                prefabOf[inst] = prefab;
            }
            inst.parent = parent != null ? parent : transform;
            inst.position = pos;
            inst.rotation = rot;
            inst.gameObject.SetActive(true);
            spawned.Add(inst);
            inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) { return Spawn(prefab, pos, rot, null); }

        public Transform Spawn(Transform prefab) { return Spawn(prefab, Vector3.zero, Quaternion.identity, null); }

        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot) { return Spawn(prefab.transform, pos, rot, null); }

        public Transform Spawn(GameObject prefab) { return Spawn(prefab.transform); }

        // Only prefabs this pool has spawned before are known by name.
        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            Transform prefab;
            return prefabs.TryGetValue(prefabName, out prefab) ? Spawn(prefab, pos, rot, null) : null;
        }

        public AudioSource Spawn(AudioSource prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            AudioSource source = Spawn(prefab.transform, pos, rot, parent).GetComponent<AudioSource>();
            source.Play();
            StartCoroutine(DespawnWhenStopped(source));
            return source;
        }

        public AudioSource Spawn(AudioSource prefab, Vector3 pos, Quaternion rot) { return Spawn(prefab, pos, rot, null); }

        public AudioSource Spawn(AudioSource prefab) { return Spawn(prefab, Vector3.zero, Quaternion.identity, null); }

        public AudioSource Spawn(AudioSource prefab, Transform parent) { return Spawn(prefab, parent.position, parent.rotation, parent); }

        public AudioSource SpawnAudioSource(string prefabName)
        {
            Transform prefab;
            return prefabs.TryGetValue(prefabName, out prefab) ? Spawn(prefab.GetComponent<AudioSource>()) : null;
        }

        IEnumerator DespawnWhenStopped(AudioSource source)
        {
            yield return null;
            while (source != null && source.isPlaying)
                yield return null;
            if (source != null && IsSpawned(source.transform))
                Despawn(source.transform);
        }

        public void Despawn(Transform instance)
        {
            if (!spawned.Remove(instance))
                return;
            instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
            instance.gameObject.SetActive(false);
            instance.parent = transform;
            despawned.Add(instance);
        }

        public void DespawnAll()
        {
            foreach (Transform instance in spawned.ToArray())
                Despawn(instance);
        }
    }
}
