/*
 * Shows one animal model under a child named "Prefab" for a viewing camera. LoadShow spawns the
 * model from the pool, or, when the requested item matches the last one loaded, only swaps the
 * player's equipped skin texture onto it. ChangSkin loads the texture asynchronously and applies
 * it to the first skinned mesh found under the container. SetRotate turns the whole container, so
 * the current model turns with it. Awake must run before any of these, since each one uses the
 * container.
 */
using DG.Tweening;
using UnityEngine;

public class AnimalLookCamera : MonoBehaviour
{
    private Transform prefab;
    private Transform showTran;
    private SkinnedMeshRenderer skinnedMeshRenderer;

    /// <summary>
    /// PrefabName of the model currently shown; LoadShow compares it to choose between a skin swap
    /// and a respawn.
    /// </summary>
    private string lastItemName;
    void Awake()
    {
        prefab = this.transform.Find("Prefab");
    }

    public async void LoadShow(ActorDataItem actorDataItem)
    {
        // The same model as last time only swaps the equipped skin.
        if (!string.IsNullOrEmpty(lastItemName) && lastItemName == actorDataItem.PrefabName)
        {

            var player = GameManager.Instance.Player.Actor as Actor_Player;
            var skinDataModule = DataModuleManger.GetDataModule<ActorSkinDataModule>();
            var skinData = skinDataModule.GetData(actorDataItem.ID, player.GetEquipSkinId);
            if (skinData != null)
            {
                ChangSkin(skinData.DataTemp.TextureName);
            }

        }
        else
        {

            // The new model is spawned before the old one goes back to the pool, and showTran only
            // points at it once the await has finished.
            Transform tran = await PoolManager.Spawn<Transform>(actorDataItem.ShowPrefab, "Prefabs/AnimalsShow/", Vector3.zero, prefab);
            tran.localPosition = Vector3.zero;
            tran.localRotation = Quaternion.identity;
            tran.localScale = Vector3.one * actorDataItem.ShowPrefabScale;
            lastItemName = actorDataItem.PrefabName;
            if (showTran)
            {
                PoolManager.Despawn(showTran.gameObject);
            }
            showTran = tran;

        }
    }
    /// <summary>
    /// 替换皮肤
    /// </summary>
    /// <param name="skinName"></param>
    public async void ChangSkin(string skinName)
    {
        Texture texture = await ResourcesManager.Load<Texture>(skinName, "Skin/", ".png");
        skinnedMeshRenderer = prefab.GetComponentInChildren<SkinnedMeshRenderer>();
        skinnedMeshRenderer.material.SetTexture("_MainTex", texture);
    }
    public void SetRotate(Vector3 eulers)
    {
        prefab.Rotate(eulers, Space.World);
    }

}
