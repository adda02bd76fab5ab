/*
 * A fixed list of three skill cards, UIItemSkill0 to UIItemSkill2. The register methods hook one
 * handler onto every card's drag or select event, and each call adds it again. RefreshUI hides all
 * cards, then shows and fills one per data item. Items past the third are ignored, and an empty
 * list leaves all cards hidden.
 */
using System;
using System.Collections.Generic;

public class UIListSkill : UIBase
{
    private List<UIItemSkill> listItemSkill = new List<UIItemSkill>();

    protected override void InitView()
    {
        base.InitView();
        for (int i = 0; i < 3; i++)
        {
            listItemSkill.Add(GetChildElement<UIItemSkill>($"UIItemSkill{i}"));
        }
    }

    public void RegisterDrag(Action<UIItemSkill, UIItemSkillSlot> mAction)
    {
        foreach (var mItem in listItemSkill)
        {
            mItem.ActionOnDragSelectSlot += mAction;
        }
    }

    public void RegisterSelect(Action<UIItemSkill> mAction)
    {
        foreach (var mItem in listItemSkill)
        {
            mItem.ActionOnItemSkillSelect += mAction;
        }
    }
    
    

    public void RefreshUI(List<SkillTreeDataItem> listData)
    {
        for (int i = 0; i < listItemSkill.Count; i++)
        {
            listItemSkill[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < listData.Count; i++)
        {
            if (i < listItemSkill.Count)
            {
                listItemSkill[i].gameObject.SetActive(true);
                listItemSkill[i].RefreshUI(listData[i]);
            }
        }
    }
}
