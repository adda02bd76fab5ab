/*
 * Each method loads synchronously with Resources.Load and wraps the result in an already completed
 * Task, so awaiting callers continue at once.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// Loads views, atlases, sounds and other assets from Resources; every load completes at once.
/// </summary>
public static class ResourcesManager
{
    private const string ViewPath = "Prefabs/UI/";

    public static Task<T> GetView<T>(bool isCache) where T : UIBase
    {
        // The view prefab is found by its type name, so UIGuideView loads from
        // "Prefabs/UI/UIGuideView".
        return Task.FromResult(Resources.Load<T>(ViewPath + typeof(T).Name));
    }

    public static Task<GameObject> GetViewTran(string viewName, bool isCache)
    {
        return Task.FromResult(Resources.Load<GameObject>(ViewPath + viewName));
    }

    public static Task<SpriteAtlas> GetSpriteAtlas(string atlasName)
    {
        return Task.FromResult(Resources.Load<SpriteAtlas>("Atlas/" + atlasName));
    }

    public static Task<AudioClip> GetAudioClip(string clipName)
    {
        return Task.FromResult(Resources.Load<AudioClip>("Sound/" + clipName));
    }

    public static Task<T> Load<T>(string name, string path, string ext = "") where T : Object
    {
        // The parts are joined directly, so path must end with its own separator.
        return Task.FromResult(Resources.Load<T>(path + name + ext));
    }
}
