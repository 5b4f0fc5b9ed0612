/*
 * Caches Resources loads and recycles hit-effect instances for the game scene. Prefabs and audio
 * clips are loaded once per path and kept, including a missing resource as null. GetFromPool hands
 * out an idle instance for a path or creates one under the pool's transform, recording its path in
 * pooledKeys. The static DestroyFromPool reaches the pool through GameScene.Instance.Pool,
 * deactivates a known instance and queues it again, and destroys anything else. InitalizePool
 * destroys every instance the pool made, whether idle or still in use, and empties the prefab
 * cache.
 */
using System.Collections;
using System.Collections.Generic;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Game.Scenes;
using UnityEngine;

namespace Assets.Scripts.Engine
{
    /// <summary>
    /// The game scene's pool: keeps the loaded sound clips and reuses the hit effects (blood, splats)
    /// instead of creating and destroying them at every hit.
    /// </summary>
    public class PoolManager : MonoBehaviour
    {
        private const string HIT_FOLDER = "Particles/Hit/";
        /// <summary>
        /// Each name is appended to HIT_FOLDER to form a Resources path, for example
        /// "Particles/Hit/BloodSplat1".
        /// </summary>
        private static readonly string[] BloodEffects =
        {
            "HitEffectBlood1", "BloodEffect1", "BloodExplosion1",
            "BloodSplat1", "BloodSplat2", "BloodSplat3", "BloodSplat4", "BloodSplat5", "BloodSplat6"
        };

        /// <summary>
        /// Not cleared by InitalizePool, so loaded clips stay cached across calls.
        /// </summary>
        private readonly Dictionary<string, AudioClip> audioClips = new Dictionary<string, AudioClip>();
        private readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private readonly Dictionary<string, Queue<GameObject>> pooled = new Dictionary<string, Queue<GameObject>>();
        /// <summary>
        /// Holds every instance this pool created, in use or idle, mapped to its path;
        /// DestroyFromPool relies on it to recognise pooled objects.
        /// </summary>
        private readonly Dictionary<GameObject, string> pooledKeys = new Dictionary<GameObject, string>();

        /// <summary>
        /// Drops the pooled effects and, where there is fighting with blood, loads the blood effects beforehand.
        /// </summary>
        public void InitalizePool(bool isActionsDisabledInScene)
        {
            foreach (GameObject obj in pooledKeys.Keys)
            {
                if (obj != null)
                {
                    Destroy(obj);
                }
            }
            pooledKeys.Clear();
            pooled.Clear();
            prefabs.Clear();

            // Blood prefabs are preloaded only when actions are enabled and blood is not turned
            // off in settings.
            if (!isActionsDisabledInScene && !XQContext.Settings.IsBloodDisabled)
            {
                foreach (string effectName in BloodEffects)
                {
                    GetPrefab(HIT_FOLDER + effectName);
                }
            }
        }

        public AudioClip GetAudioClip(string path)
        {
            AudioClip clip;
            if (!audioClips.TryGetValue(path, out clip))
            {
                clip = Resources.Load<AudioClip>(path);
                audioClips[path] = clip;
            }
            return clip;
        }

        public GameObject GetBloodEffect(string folder, string name)
        {
            return GetFromPool(folder + name);
        }

        public GameObject GetBloodSplat(string folder, string name)
        {
            return GetFromPool(folder + name);
        }

        /// <summary>
        /// Puts a pooled object back in its pool (destroys any other object).
        /// </summary>
        public static void DestroyFromPool(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }

            // An object counts as pooled only if it belongs to the scene's current pool.
            PoolManager pool = GameScene.Instance != null ? GameScene.Instance.Pool : null;
            string key;
            if (pool != null && pool.pooledKeys.TryGetValue(obj, out key))
            {
                obj.SetActive(false);
                // The queue always exists here, because GetFromPool creates it before recording
                // any instance under that key.
                pool.pooled[key].Enqueue(obj);
            }
            else
            {
                Destroy(obj);
            }
        }

        public void DestroyFromPool(GameObject obj, float delay)
        {
            StartCoroutine(DestroyFromPoolDelayed(obj, delay));
        }

        private IEnumerator DestroyFromPoolDelayed(GameObject obj, float delay)
        {
            yield return new WaitForSeconds(delay);
            DestroyFromPool(obj);
        }

        private GameObject GetFromPool(string key)
        {
            Queue<GameObject> queue;
            if (!pooled.TryGetValue(key, out queue))
            {
                queue = new Queue<GameObject>();
                pooled[key] = queue;
            }

            // Objects destroyed elsewhere compare equal to null, so they are dropped and forgotten
            // instead of reused.
            while (queue.Count > 0)
            {
                GameObject obj = queue.Dequeue();
                if (obj != null)
                {
                    // A reused object keeps the position and state it had when it was returned.
                    obj.SetActive(true);
                    return obj;
                }
                pooledKeys.Remove(obj);
            }

            GameObject prefab = GetPrefab(key);
            if (prefab == null)
            {
                // A missing resource yields null, since the cached null is returned on every later
                // call for that path.
                return null;
            }
            GameObject instance = Instantiate(prefab, transform);
            // Setting the name removes the "(Clone)" suffix that Instantiate adds.
            instance.name = prefab.name;
            pooledKeys[instance] = key;
            return instance;
        }

        private GameObject GetPrefab(string path)
        {
            GameObject prefab;
            if (!prefabs.TryGetValue(path, out prefab))
            {
                prefab = Resources.Load<GameObject>(path);
                prefabs[path] = prefab;
            }
            return prefab;
        }
    }
}
