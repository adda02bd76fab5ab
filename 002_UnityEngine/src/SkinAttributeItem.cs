/*
 * Fills one attribute row with a name from a table indexed by AttributeType's int value, a
 * plus-signed value and an icon from UIAtlas.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One attribute row of the skin view.
/// </summary>
public class SkinAttributeItem
{
    private static readonly string[] attributeNames = { "最大血量", "最大耐力值", "攻击力", "攻击消耗", "攻击速度", "走路速度", "跑步速度", "跑步消耗", "攻击范围" };

    public Transform transform;
    public Image picIcon;
    public Text lblName;
    public Text lblValue;

    public void SetActive(bool isActive)
    {
        transform.gameObject.SetActive(isActive);
    }

    public async void SetData(AttributeType type, float value)
    {
        lblName.text = attributeNames[(int)type];
        lblValue.text = "+" + value;
        // The name and value show at once, with 12.5 shown as "+12.5"; the icon, named "Attr_"
        // plus the enum name, appears after the atlas load.
        var atlas = await ResourcesManager.GetSpriteAtlas("UIAtlas");
        picIcon.sprite = atlas.GetSprite("Attr_" + type);
    }
}
