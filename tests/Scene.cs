using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds a small scene of the game's own classes on a cleared host.
public abstract class Scene
{
    protected Scene()
    {
        Host.Clear();
    }

    protected static GameObject Make(string name, Transform parent = null, Vector3 position = default)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = position;
        return go;
    }

    protected static T Add<T>(string name, Transform parent = null, Vector3 position = default) where T : Component, new()
    {
        return Make(name, parent, position).AddComponent<T>();
    }
}
