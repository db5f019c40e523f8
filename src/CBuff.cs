/*
 * One buff on a battle NPC (BuffHolder row): it lasts LastTime seconds from when it was added
 * (0 = for good), and a buff put on by another NPC also ends when that caster dies. It changes
 * the NPC's card: each AttrType entry gets its AttrValue added, or with IsPercent that many
 * ten-thousandths of the origin value.
 */
using UnityEngine;

public class CBuff
{
    private BuffContent m_pContent;
    private CBaseNpc m_pCaster;
    private float m_fStartTime;

    public CBuff(BuffContent content, CBaseNpc pCaster)
    {
        m_pContent = content;
        Restart(pCaster);
    }

    public uint BuffID
    {
        get { return (uint)m_pContent.Key; }
    }

    public void Restart(CBaseNpc pCaster)
    {
        m_pCaster = pCaster;
        m_fStartTime = Time.time;
    }

    public bool IsExpired()
    {
        if (m_pCaster != null && m_pCaster.IsDead())
        {
            return true;
        }
        return m_pContent.LastTime > 0f && Time.time - m_fStartTime >= m_pContent.LastTime;
    }

    public void ApplyTo(ref stCharacterCard card, stCharacterCard originCard)
    {
        if (m_pContent.AttrType == null || m_pContent.AttrValue == null)
        {
            return;
        }
        for (int i = 0, count = Mathf.Min(m_pContent.AttrType.Count, m_pContent.AttrValue.Count); i < count; i++)
        {
            EnumAttr attr = (EnumAttr)m_pContent.AttrType[i];
            double value = m_pContent.AttrValue[i];
            if (m_pContent.IsPercent)
            {
                // 1000 on an origin attack of 200 adds 20.
                value = (double)originCard.GetAttr(attr) * value / 10000.0;
            }
            card.SetAttr(attr, (double)card.GetAttr(attr) + value);
        }
    }
}
