/*
 * Lets a GameObject or component be returned to the pool with a direct call on it; immediate
 * returns go through the static PoolManager, delayed ones through the current scene's pool.
 */
using UnityEngine;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Assets.Scripts.Engine;


public static class PoolManagerExtensions
{
    public static void DestroyFromPool(this GameObject obj)
    {
        PoolManager.DestroyFromPool(obj);
    }

    /// <summary>
    /// Passes the component's GameObject, so the whole object is pooled.
    /// </summary>
    public static void DestroyFromPool(this MonoBehaviour obj)
    {
        PoolManager.DestroyFromPool(obj.gameObject);
    }

    public static void DestroyFromPool(this GameObject obj, float delay)
    {
        // With no scene or pool, nothing happens and the object stays active.
        if (GameScene.Instance != null && GameScene.Instance.Pool != null) {
            GameScene.Instance.Pool.DestroyFromPool(obj, delay);
        }
    }

    public static void DestroyFromPool(this MonoBehaviour obj, float delay)
    {
        if (GameScene.Instance != null && GameScene.Instance.Pool != null) {
            GameScene.Instance.Pool.DestroyFromPool(obj.gameObject, delay);
        }
    }
}
