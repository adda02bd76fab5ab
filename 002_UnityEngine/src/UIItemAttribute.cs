/*
 * Marks a field for injection: UIBase.CheckUIItem finds the child named ItemName and assigns its
 * component of the field's type.
 */
using System;
using UnityEngine;

/// <summary>
/// 自动注入字段
/// </summary> 
[AttributeUsage(AttributeTargets.Field)]
public class UIItemAttribute : Attribute
{
    public string ItemName { set; get; }

    public UIItemAttribute(string _name)
    {
        this.ItemName = _name;
    }
}
