using DG.Tweening;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 角色基类
/// </summary>
public abstract class Actor : IActor
{
    #region Attribute Field
    /// <summary>
    /// 当前等级
    /// </summary>
    [JsonProperty]
    public int Level { get; protected set; } = 1;
    
    /// <summary>
    /// 最大血量
    /// </summary>
    public int MaxHp { get { return DataTemp.listActorData[Level].MaxHp + AttributeValue_MaxHp; } }
    [JsonProperty]
    private int AttributeValue_MaxHp = 0;

    /// <summary>
    /// 最大能量
    /// </summary>
    public int MaxEnergy { get { return DataTemp.listActorData[Level].MaxEnergy + AttributeValue_MaxEnergy; } }
    [JsonProperty]
    private int AttributeValue_MaxEnergy = 0;

    /// <summary>
    /// 行走速度
    /// </summary>
    public float WalkSpeed { get { return DataTemp.listActorData[Level].WalkSpeed + AttributeValue_WalkSpeed; } }
    [JsonProperty]
    private float AttributeValue_WalkSpeed = 0;

    /// <summary>
    /// 奔跑速度
    /// </summary>
    public float RunSpeed { get { return DataTemp.listActorData[Level].RunSpeed + AttributeValue_RunSpeed; } }
    [JsonProperty]
    private float AttributeValue_RunSpeed = 0;

    /// <summary>
    /// 跑动消耗
    /// </summary>
    public int RunCost { get { int num= DataTemp.listActorData[Level].RunCost - AttributeValue_RunCost;  if(num<0)  num = 0;return num; } }
    [JsonProperty]
    private int AttributeValue_RunCost = 0;

    /// <summary>
    /// 攻击力
    /// </summary>
    public int Attack { get { return DataTemp.listActorData[Level].Attack + AttributeValue_Attack; } }
    [JsonProperty]
    private int AttributeValue_Attack = 0;

    /// <summary>
    /// 攻击范围
    /// </summary>
    public float AttackRange { get { return DataTemp.listActorData[Level].AttackRange + AttributeValue_AttackRange; } }
    [JsonProperty]
    private float AttributeValue_AttackRange = 0;

    /// <summary>
    /// 攻击消耗
    /// </summary>
    public int AttackCost { get { int num= DataTemp.listActorData[Level].AttackCost - AttributeValue_AttackCost;if(num<0)  num = 0; return num; } }
    [JsonProperty]
    private int AttributeValue_AttackCost = 0;

    /// <summary>
    /// 攻击速度
    /// </summary>
    public float AttackSpeed { get { return DataTemp.listActorData[Level].AttackSpeed + AttributeValue_AttackSpeed; } }
    [JsonProperty]
    private float AttributeValue_AttackSpeed = 0;

    /// <summary>
    /// 攻击角度
    /// </summary>
	public float AttackAngle { get { return DataTemp.listActorData[Level].AttackAngle + AttributeValue_AttackAngle; } }
	[JsonProperty]
	private float AttributeValue_AttackAngle = 0;

    [JsonProperty]
    private float AttributeValue_SpecialAttackCD = 0;

    /// <summary>
    /// 特殊攻击力
    /// </summary>
    public int SpecialAttack{get { float num = DataTemp.listActorData[Level].SpecialAttack + AttributeValue_Attack; int min=(int)(num *0.95f); int max = (int)(num * 1.05f);  return UnityEngine.Random.Range(min,max); } }
    /// <summary>
    /// 特殊攻击消耗
    /// </summary>
    public int SpecialAttackCost { get { int num = DataTemp.listActorData[Level].SpecialAttackCost - AttributeValue_AttackCost; if (num < 0) num = 0; return num; } }
    /// <summary>
    /// 特殊攻击范围
    /// </summary>
    public float SpecialAttackRange { get { return DataTemp.listActorData[Level].SpecialAttackRange + AttributeValue_AttackRange; } }
    /// <summary>
    /// 特殊攻击速度
    /// </summary>
    public float SpecialAttackSpeed { get { return DataTemp.listActorData[Level].SpecialAttackSpeed + AttributeValue_AttackSpeed; } }
    /// <summary>
    /// Cooldown comes from the table only. AttributeValue_SpecialAttackCD is not added here.
    /// </summary>
    public float SpecialAttackCD { get { return DataTemp.listActorData[Level].SpecialAttackCD; } }


    /// <summary>
    /// 当前能量
    /// </summary>
    public int CurEnergy { get { return curEnergy; } protected set {
            curEnergy = value;
            if (curEnergy < 0)
                curEnergy = 0;
            else if (curEnergy > MaxEnergy)
                curEnergy = MaxEnergy;
            ActionOnEnergyChangeEvent?.Invoke(curEnergy);
            // Regen starts only when no regen task is held. The coroutine clears the handle when
            // it ends, so each actor has at most one energy regen task.
            if (curEnergy < MaxEnergy && !IsDie && yieldRecoveryEnergy == null)
                yieldRecoveryEnergy = TaskManager.CreateTask(YieldRecoveryEnergy());
        }
    }
    private int curEnergy = 0;

    /// <summary>
    /// 当前血量
    /// </summary>
    public int CurHp {get{ return curHp; }
        protected set {
            curHp = value;
            if (curHp < 0)
                curHp = 0;
            else if (curHp > MaxHp)
                curHp = MaxHp;
            ActionOnHpChangeEvent?.Invoke(curHp);
            // At most one HP regen task is held per actor. It only starts while alive and below
            // MaxHp.
            if (curHp < MaxHp && !IsDie&&yieldRecoveryHp==null)
                yieldRecoveryHp = TaskManager.CreateTask(YieldRecoveryHp());
        }
    }
    private int curHp = 0;

    /// <summary>
    /// 是否死了
    /// </summary>
    public bool IsDie {get;protected set; } = false;

    /// <summary>
    /// 当前经验
    /// </summary>
    public int CurExp {
        get { return curExp; }
        protected set {
            curExp = value;
            // The level-up runs before the exp event, so listeners get the exp left after the
            // thresholds were spent, not the raw total.
            if (CheckLevelUp())
                OnLevelUp();
            ActionOnExpChangeEvent?.Invoke(curExp);
        }
    }
    [JsonProperty]
    private int curExp = 0;

    /// <summary>
    /// 当前已吞噬次数
    /// </summary>
    public int EatCount { get;protected set; }

    /// <summary>
    /// Actor类型
    /// </summary>
    public ActorType ActorType { get; protected set; }

    /// <summary>
    /// 数据样本
    /// </summary>
    public ActorDataItem DataTemp { get; protected set; }

    private IActor actorImplementation;
    /// <summary>
    /// The waits are cached so each yield does not allocate.
    /// </summary>
    private WaitForSeconds waitForSeconds=new WaitForSeconds(1);
    private WaitForSeconds waitFiveForSeconds = new WaitForSeconds(5);
    private WaitForSeconds waitThreeForSeconds = new WaitForSeconds(3);
    private TaskManager.TaskState yieldRecoveryHp;
    private TaskManager.TaskState yieldRecoveryEnergy;
    #endregion

    #region Event
    /// <summary>
    /// 受到攻击的方法
    /// </summary>
    public event Action<Actor> ActionOnHitEvent;
    
    /// <summary>
    /// 死亡的方法
    /// </summary>
    public event Action ActionOnDieEvent;

    /// <summary>
    /// 属性发生改变时调用的方法
    /// </summary>
    public event Action<AttributeType> ActionOnAttributeChangeEvent;

    /// <summary>
    /// 吞噬次数改变时调用的方法
    /// </summary>
    public event Action<int> ActionOnEatCountChangeEvent;

    /// <summary>
    /// 当前血量改变时发生的方法
    /// </summary>
    public event Action<int> ActionOnHpChangeEvent;

    /// <summary>
    /// 当前经验发生改变的方法
    /// </summary>
    public event Action<int> ActionOnExpChangeEvent;

    /// <summary>
    /// 当前能量改变时发生的方法
    /// </summary>
    public event Action<int> ActionOnEnergyChangeEvent;

    /// <summary>
    /// 升级时调用的方法
    /// </summary>
    public event Action<int> ActionOnLevelUpEvent;

    /// <summary>
    /// Tips事件
    /// </summary>
    public event Action<TipType,int> ActionOnTipEvent;

    #endregion

    #region Method
    /// <summary>
    /// 设置数据样本
    /// </summary>
    /// <param name="dataTemp"></param>
    /// <param name="actorType"></param>
    /// <param name="hpValue"></param>
    public virtual void SetDataTemp(ActorDataItem dataTemp,ActorType actorType,int hpValue = -1)
    {
        ActorType = actorType;
        DataTemp = dataTemp;
        // Enemies always use the level of the first entry in their table, whatever Level held
        // before.
        if (actorType == ActorType.Enemy)
            Level= DataTemp.listActorData.First().Value.Level;
        // -1 means start at full HP. Any other value is clamped to 0..MaxHp by the setter.
        // Alive before CurHp is set, so a partial HP starts the regen.
        IsDie = false;
        if(hpValue == -1)
            CurHp = MaxHp;
        else
            CurHp = hpValue;
        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    protected virtual void Init()
    {
        IsDie = false;
        EatCount = 0;
        // This setter fires the energy event, so the UI sees the refill.
        CurEnergy = MaxEnergy;
    }

    /// <summary>
    /// 受到物理攻击时调用的方法
    /// </summary>
    /// <param name="attacker"></param>
    /// <param name="attack"></param>
    public virtual void OnHit(Actor attacker,int attack)
    {
        if (IsDie)
            return;
        // Taking a hit cancels regen. Lowering CurHp in OnAddHp then starts a new task, so regen
        // waits its full initial delay again after every hit.
        if (yieldRecoveryHp != null&&yieldRecoveryHp.IsRuning) {
            yieldRecoveryHp.Stop();
            yieldRecoveryHp = null;
        }
        // The int overload of Random.Range excludes max, so the hit rolls between 95% and just
        // under 105% of the attack. For example, attack 100 gives min 95 and max 105, so 95 to 104
        // is dealt.
        int min = (int)(attack * 0.95f); int max = (int)(attack * 1.05f);
        attack = UnityEngine.Random.Range(min, max);
        OnAddHp(-attack, AddHpType.Hit);
        if (CurHp == 0)
        {
            OnDie();
            // Kill exp comes from the victim's table entry at its current level. It is granted
            // after the die event has fired.
            attacker.OnAddExp(DataTemp.listActorData[Level].DieExp, AddExpType.Kill);
        }
        else
            ActionOnHitEvent?.Invoke(attacker);
    }

    /// <summary>
    /// 受到技能攻击的方法
    /// </summary>
    /// <param name="attacker"></param>
    /// <param name="skill"></param>
    public virtual void OnHit(Actor attacker,SkillTreeDataItem skill)
    {
        // Only active skills deal damage. Other skill types are ignored here.
        if (skill.Type == SkillType.Attack)
        {
            // Skill damage is the attacker's Attack times SkillProperty, truncated to an int, and
            // then rolled again by the overload below.
            int attack=(int)(attacker.Attack* skill.DataTemp.SkillProperty);
            OnHit(attacker, attack);
        }
    }

    /// <summary>
    /// 恢复hp协程
    /// </summary>
    /// <returns></returns>
    private IEnumerator YieldRecoveryHp()
    {
        // This is the delay before HP regen begins. After it, HP is restored every 3 seconds until
        // full or dead.
        yield return waitFiveForSeconds;
        while (CurHp < MaxHp && !IsDie)
        {
            yield return waitThreeForSeconds;
            OnAddHp(DataTemp.listActorData[Level].RecoveryHpSpeed, AddHpType.Auto);
        }
        // Clearing the handle lets the CurHp setter start a new regen task later.
        yieldRecoveryHp = null;
    }

    /// <summary>
    /// 恢复能量协程
    /// </summary>
    /// <returns></returns>
    private IEnumerator YieldRecoveryEnergy()
    {
        while (CurEnergy < MaxEnergy && !IsDie)
        {
            yield return waitThreeForSeconds;
            OnAddEnergy(DataTemp.listActorData[Level].RecoveryEnergySpeed, AddEneryType.Auto);
        }
        // Clearing the handle lets the CurEnergy setter start a new regen task later.
        yieldRecoveryEnergy = null;
    }

    /// <summary>
    /// 增加属性的方法
    /// </summary>
    /// <param name="type"></param>
    /// <param name="value"></param>
    public void AddAttribute(AttributeType type,float value)
    {
        switch (type)
        {
            case AttributeType.AttackSpeed:
                AttributeValue_AttackSpeed += value;
                // Bonuses never go below 0, so a negative value can only remove bonus already
                // gained.
                if (AttributeValue_AttackSpeed < 0)
                    AttributeValue_AttackSpeed = 0;
                break;
            case AttributeType.RunSpeed:
                AttributeValue_RunSpeed += value;
                if (AttributeValue_RunSpeed < 0)
                    AttributeValue_RunSpeed = 0;
                break;
            case AttributeType.WalkSpeed:
                AttributeValue_WalkSpeed += value;
                if (AttributeValue_WalkSpeed < 0)
                    AttributeValue_WalkSpeed = 0;
                break;
            case AttributeType.AttackRange:
                AttributeValue_AttackRange += value;
                if (AttributeValue_AttackRange < 0)
                    AttributeValue_AttackRange = 0;
                break;
            case AttributeType.Attack:
                // Float amounts are truncated for integer stats, so 2.9 adds 2.
                AttributeValue_Attack += (int)value;
                if (AttributeValue_Attack < 0)
                    AttributeValue_Attack = 0;
                break;
            case AttributeType.AttackCost:
                AttributeValue_AttackCost += (int)value;
                if (AttributeValue_AttackCost < 0)
                    AttributeValue_AttackCost = 0;
                break;
            case AttributeType.MaxEnergy:
                AttributeValue_MaxEnergy += (int)value;
                if (AttributeValue_MaxEnergy < 0)
                    AttributeValue_MaxEnergy = 0;
                // Raising the bonus does not change CurEnergy. The setter fires the event again so
                // bars can redraw against the new maximum, and starts the regen up to it.
                CurEnergy = CurEnergy;
                break;
            case AttributeType.MaxHp:
                AttributeValue_MaxHp += (int)value;
                if (AttributeValue_MaxHp < 0)
                    AttributeValue_MaxHp = 0;
                // Raising the bonus does not change CurHp. The setter fires the event again so bars
                // can redraw against the new maximum, and starts the regen up to it.
                CurHp = CurHp;
                break;
            case AttributeType.RunCost:
                AttributeValue_RunCost += (int)value;
                if (AttributeValue_RunCost < 0)
                    AttributeValue_RunCost = 0;
                break;
        }
        // This fires for every type, including types that no case handles.
        ActionOnAttributeChangeEvent?.Invoke(type);
    }

    /// <summary>
    /// 增加Hp
    /// </summary>
    /// <param name="hp"></param>
    /// <param name="isFull">是否直接填满</param>
    public virtual void OnAddHp(int hp,AddHpType addHpType,bool isFull=false)
    {
        if (IsDie)
            return;
        // A zero change without isFull does nothing and shows no tip.
        if (hp == 0 && !isFull)
            return;
        int tipsValue = 0;
        if (isFull)
        {
            // For a full refill the tip shows the amount actually restored, not the value passed
            // in.
            tipsValue = MaxHp - CurHp;
            CurHp = MaxHp;
        }
        else
        {
            tipsValue = hp;
            CurHp += hp;
        }
        OnHpTip(addHpType, tipsValue);
    }

    /// <summary>
    /// 增加能量
    /// </summary>
    /// <param name="value"></param>
    /// <param name="isFull">是否直接填满</param>
    public virtual void OnAddEnergy(int value,AddEneryType addEneryType, bool isFull = false)
    {
        // Enemies never gain or spend energy through this method.
        if (ActorType == ActorType.Enemy)
            return;
        if (value == 0 && !isFull)
            return;
        int tipsValue = 0;
        if (isFull)
        {
            tipsValue = MaxEnergy-CurEnergy;
            CurEnergy = MaxEnergy;
        }
        else
        {
            // Spending energy restarts regen the same way a hit restarts HP regen. Energy regen
            // has no initial delay, only the 3-second tick.
            if (value < 0 && yieldRecoveryEnergy != null && yieldRecoveryEnergy.IsRuning)
            {
                yieldRecoveryEnergy.Stop();
                yieldRecoveryEnergy = null;
            }
            tipsValue = value;
            CurEnergy += value;
        }
        OnEnergyTip(addEneryType, tipsValue);
    }

    /// <summary>
    /// 增加经验
    /// </summary>
    /// <param name="value"></param>
    public virtual void OnAddExp(int value,AddExpType addExpType)
    {
        if (value == 0)
            return;
        // Only players gain exp. For other actors it is dropped.
        if (ActorType == ActorType.Player)
        {
            CurExp += value;
            OnExpTip(addExpType, value);
        }
    }

    /// <summary>
    /// 升级
    /// </summary>
    protected virtual void OnLevelUp()
    {
        int curExp = CurExp;
        // Each level's LevelUpExp is spent in turn, starting at the current level, until the
        // remaining exp is too small. For example, at Level 1 with 250 exp and thresholds 100 and
        // 120, this ends at level 3 with 30 exp left. Exp that clears every threshold reaches the
        // last level.
        int level = DataTemp.listActorData.Count;
        for (int i = Level; i < DataTemp.listActorData.Count; i++)
        {
            if (curExp >= DataTemp.listActorData[i].LevelUpExp)
                curExp -= DataTemp.listActorData[i].LevelUpExp;
            else
            {
                level = i;
                break;
            }
        }
        Level = level;
        // This writes the backing field and not CurExp, so the setter does not run its level-up
        // check and events again from inside OnLevelUp.
        this.curExp = curExp;
        // isFull refills to the new, larger maximums even though the amount is 0. Without it the
        // zero-amount early return would skip the refill.
        OnAddHp(0, AddHpType.LevelUp, true);
        OnAddEnergy(0, AddEneryType.LevelUp, true);
        ActionOnLevelUpEvent?.Invoke(level);
    }

    /// <summary>
    /// 检查是否升级
    /// </summary>
    /// <returns></returns>
    protected bool CheckLevelUp()
    {
        // The current level's LevelUpExp is the exp needed to leave that level.
        if (CurExp >= DataTemp.listActorData[Level].LevelUpExp)
            return true;
        return false;
    }

    /// <summary>
    /// 死亡
    /// </summary>
    protected virtual void OnDie()
    {
        IsDie = true;
        ActionOnDieEvent?.Invoke();
    }

    /// <summary>
    /// 受到吞噬
    /// </summary>
    public void OnHitEat()
    {
        // Once EatTotal is reached, further eats are ignored.
        if (EatCount >= DataTemp.listActorData[Level].EatTotal)
            return;
        EatCount+=1;
        ActionOnEatCountChangeEvent?.Invoke(EatCount);
    }

    /// <summary>
    /// 吞噬
    /// </summary>
    /// <param name="actor"></param>
    public void OnEat(Actor actor)
    {
        if (ActorType == ActorType.Player)
        {
            ActorDataTempBase dataTemp = actor.DataTemp.listActorData[actor.Level];
            // Rewards are only given while the target still has eats left, so each target pays out
            // at most EatTotal times.
            if (actor.EatCount < dataTemp.EatTotal)
            {
                actor.OnHitEat();
                OnAddHp(dataTemp.EatAddHp,AddHpType.Eat);
                OnAddEnergy(dataTemp.EatAddEnergy,AddEneryType.Eat);
                OnAddExp(dataTemp.EatAddExp,AddExpType.Eat);
            }
        }
    }

    /// <summary>
    /// 显示Hp Tip
    /// </summary>
    private void OnHpTip(AddHpType addHpType, int value)
    {
        // Passive regen shows no floating number.
        if (addHpType == AddHpType.Auto)
            return;
        ActionOnTipEvent?.Invoke(TipType.Hp, value);
    }

    /// <summary>
    /// 显示Exp Tip
    /// </summary>
    private void OnExpTip(AddExpType addExpType, int value)
    {
        ActionOnTipEvent?.Invoke(TipType.Exp, value);
    }

    /// <summary>
    /// 显示Energy Tip
    /// </summary>
    private void OnEnergyTip(AddEneryType addEneryType, int value)
    {
        // Regen and spending show no floating number.
        if (addEneryType == AddEneryType.Auto || addEneryType == AddEneryType.Cost)
            return;
        ActionOnTipEvent?.Invoke(TipType.Energy, value);
    }
    #endregion
}
