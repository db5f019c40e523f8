/*
 * A character's computed attributes: one value per EnumAttr. The card behaves as a value: a copy
 * keeps its own values when the original changes (SetAttr writes into a fresh array), so a card
 * handed to an NPC or scaled for a clone does not change the card it came from. A default card
 * reads 0 for every attribute.
 */
using System;

public struct stCharacterCard
{
	private static readonly int m_attrCount = Enum.GetValues(typeof(EnumAttr)).Length;

	private double[] m_attrs;

	public stCharacterCard(bool bInit)
	{
		m_attrs = bInit ? new double[m_attrCount] : null;
	}

	public double GetAttr(EnumAttr attrType)
	{
		if (m_attrs == null)
		{
			return 0;
		}
		return m_attrs[(int)attrType];
	}

	public void SetAttr(EnumAttr attrType, double value)
	{
		double[] attrs = new double[m_attrCount];
		if (m_attrs != null)
		{
			Array.Copy(m_attrs, attrs, m_attrCount);
		}
		attrs[(int)attrType] = value;
		m_attrs = attrs;
	}
}
