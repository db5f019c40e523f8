/*
 * A monster record: name text id, boss flag, model record key, weapon, the drop table, exp and
 * gold a kill gives, and its fighting stats (hp, attack, defence as [base, growth per level], run
 * speed, skills, AI, scale); ModelLoader fetches the model record on first use.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MonsterContent : BaseContent
{
    public int NpcName;
    public bool IsBoss;
    public int ModelLoaderKey;
    public int WeaponID;
    public int DropID;
    public int Exp;
    public int Gold;
    public List<int> Hp;
    public List<int> Attack;
    public List<int> Defence;
    public float MoveSpeed;
    public int NormalAttack;
    public List<int> SkillList;
    public int BaseAI;
    public float Size;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        NpcName = element.intList[1];
        IsBoss = element.boolList[0];
        ModelLoaderKey = element.intList[2];
        WeaponID = element.intList[3];
        DropID = element.intList[4];
        Exp = element.intList[5];
        Gold = element.intList[6];
        Hp = element.intContentList[0].list;
        Attack = element.intContentList[1].list;
        Defence = element.intContentList[2].list;
        MoveSpeed = element.floatList[0];
        NormalAttack = element.intList[7];
        SkillList = element.intContentList[3].list;
        BaseAI = element.intList[8];
        Size = element.floatList[1];
    }

    /// <summary> The model record, looked up by ModelLoaderKey on first use. </summary>
    private MonsterModelContent m_modelLoader = null;
    public MonsterModelContent ModelLoader
    {
        get
        {
            if (m_modelLoader == null)
            {
                m_modelLoader = HolderManager.m_MonsterModelHolder.GetStaticInfo(ModelLoaderKey);
            }
            return m_modelLoader;
        }
    }
}
