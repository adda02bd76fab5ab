/*
 * In Awake, spawns each tree instance of the assigned TerrainData as a child object from its
 * prototype's prefab, placed by the instance position and turned by its rotation; nothing happens
 * without TerrainData.
 */
using UnityEngine;

public class TerrainTool : MonoBehaviour
{
    public TerrainData terrainData;
    void Awake()
    {
        NewTree();
    }
    public void NewTree()
    {
        if (terrainData != null)
        {
            TreePrototype[] treePrototype = terrainData.treePrototypes;
            TreeInstance[] treeInstances = terrainData.treeInstances;
            TreeInstance treeInstance;
            Vector3 v = terrainData.size;
            for (int i = 0; i < treeInstances.Length; i++)
            {
                treeInstance = treeInstances[i];
                GameObject go = Instantiate(treePrototype[treeInstance.prototypeIndex].prefab, transform);
                Transform tran = go.GetComponent<Transform>();
                // Positions are normalized to the terrain size and only y adds this object's
                // position, e.g. x 0.5 on a 1000-wide terrain gives world x 500.
                tran.position = new Vector3(treeInstance.position.x * v.x, treeInstance.position.y * v.y + transform.position.y, treeInstance.position.z * v.z);
                // The instance rotation is in radians.
                tran.eulerAngles = new Vector3(0, treeInstance.rotation * Mathf.Rad2Deg, 0);
            }
        }
    }
}
