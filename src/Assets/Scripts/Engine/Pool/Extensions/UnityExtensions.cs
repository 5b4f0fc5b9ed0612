using UnityEngine;


/// <summary>
/// Helpers on GameObjects, in the global namespace (as PoolManagerExtensions) so every script sees them.
/// </summary>
public static class UnityExtensions
{
    /// <summary>
    /// Finds the first object with the given name among all the descendants (inactive ones too), depth first
    /// </summary>
    public static GameObject FindByName(this GameObject parent, string name)
    {
        Transform parentTransform = parent.transform;
        for (int i = 0; i < parentTransform.childCount; i++)
        {
            GameObject child = parentTransform.GetChild(i).gameObject;
            if (child.name == name)
            {
                return child;
            }

            GameObject found = FindByName(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// Finds the descendant with the given name and returns its component of type T
    /// </summary>
    public static T FindByName<T>(this GameObject parent, string name) where T : Component
    {
        GameObject found = FindByName(parent, name);
        return found != null ? found.GetComponent<T>() : null;
    }

    public static void SetLayerRecursively(this GameObject obj, int layer)
    {
        obj.layer = layer;
        Transform objTransform = obj.transform;
        for (int i = 0; i < objTransform.childCount; i++)
        {
            SetLayerRecursively(objTransform.GetChild(i).gameObject, layer);
        }
    }
}
