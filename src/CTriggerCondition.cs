/*
 * Holds one trigger condition with its string arguments and integer copies of them, and a NONE
 * condition starts out already completed.
 */
using System.Collections.Generic;

public class CTriggerCondition
{
    public eTriggerCondition m_eCondition;
    public List<string> m_sArg;
    public int[] m_nArg;

    public bool m_bCompleted;

    public CTriggerCondition(eTriggerCondition condition, List<string> arg)
    {
        m_eCondition = condition;
        m_sArg = arg;
        m_nArg = new int[m_sArg.Count];
        if (m_eCondition == eTriggerCondition.NONE)
        {
            m_bCompleted = true;
        }
        else
        {
            m_bCompleted = false;
        }
        // For EnterRegion and ExitRegion the arguments stay strings only and every m_nArg entry
        // stays 0; every other condition parses each argument.
        if (condition != eTriggerCondition.EnterRegion &&
            condition != eTriggerCondition.ExitRegion)
        {
            for (int i = 0, icount = m_sArg.Count; i < icount; i++)
            {
                m_nArg[i] = MyConvert_Convert.ToInt32(m_sArg[i]);
            }
        }
    }
}
