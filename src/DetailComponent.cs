/*
 * Builds one row of a character attribute list: a localized attribute name, its formatted value,
 * and an optional colored "(max)" marker. The constructor adds the row to a dynamic component,
 * fills both labels according to the attribute type, and wires the row's button so that drags
 * scroll the given scroll view. Holding the button opens the attribute tooltip with the formatted
 * cap value, and releasing it closes the tooltip. SetScale resizes the whole row uniformly.
 */
using UnityEngine;

	public class DetailComponent
	{
		private CPanel m_panel;
		private CLabel m_attr_key, m_attr_value;
		private EnumAttr m_attrType;
		private CButton btn_detail;
		/// <summary>
		/// Cap value in the same format as the displayed value, handed to the tooltip on press; it
		/// stays null when the constructor receives a maxValue of 0.
		/// </summary>
		private string m_arg;

		public DetailComponent(UIScrollView scrollview,CDynamicComponent detailComponent,EnumAttr attrType,double value, double maxValue = 0)
		{
			// Each instance creates its own new row in the dynamic component, and the labels and
			// button below are looked up inside that row.
			m_panel = detailComponent.AddItem("(Button)detailattr",true);
			m_attr_key = m_panel.GetElementBase("(Label)attr_key",true) as CLabel;
			m_attr_value = m_panel.GetElementBase("(Label)attr_value",true) as CLabel;
			btn_detail = m_panel.GetElementBase("(Button)detailattr",true) as CButton;
			btn_detail.SetDurationPressDelegate( OnAttrPress );
			btn_detail.IntervalTime = 10000f;
			btn_detail.PressTime = 0.2f;
			// When the row carries a drag-scroll component, pointing it at the caller's scroll
			// view lets a drag that starts on this button still scroll the list.
			UIDragScrollView dsv = btn_detail.ElementObj.GetComponent<UIDragScrollView>();
			if(dsv != null)
			{
				dsv.scrollView = scrollview;
			}
			m_attrType = attrType;
			// Records whether the value was shown as a percentage, so the cap below is formatted
			// the same way.
			bool isPercentage = false;
			// Count-style attributes are truncated by the int cast (12.9 shows "12"). Ratio
			// attributes are multiplied by 100 and printed with at most one decimal (0.255 shows
			// "25.5%", 0.2 shows "20%"). A type with no case leaves both labels unchanged, and
			// isPercentage stays false.
			switch(attrType)
			{
			case EnumAttr.ATTR_STRENGTH:
				m_attr_key.Text = Common.GetText(2000048);
				m_attr_value.Text = ((int)value).ToString();
				break;
			case EnumAttr.ATTR_AGILITY:
				m_attr_key.Text = Common.GetText(2000049);
				m_attr_value.Text = ((int)value).ToString();
				break;
			case EnumAttr.ATTR_INTELLIGENCE:
				m_attr_key.Text = Common.GetText(2000050);
				m_attr_value.Text = ((int)value).ToString();
				break;
			case EnumAttr.ATTR_MAXHP:
				m_attr_key.Text = Common.GetText(2000051);
				m_attr_value.Text = ((int)value).ToString();
				break;
			case EnumAttr.ATTR_MAXMP:
				m_attr_key.Text = Common.GetText(2000052);
				m_attr_value.Text = ((int)value).ToString();
				break;
			case EnumAttr.ATTR_ATTACK:
				m_attr_key.Text = Common.GetText(2000053);
				m_attr_value.Text = ((int)value).ToString();
				break;
			case EnumAttr.ATTR_DEFENSE:
				m_attr_key.Text = Common.GetText(2000054);
				m_attr_value.Text = ((int)value).ToString();
				break;
			case EnumAttr.ATTR_CRITRATE:
				m_attr_key.Text = Common.GetText(2000055);
				m_attr_value.Text = (value * 100).ToString("0.#") + "%";
				isPercentage = true;
				break;
			case EnumAttr.ATTR_CRITHURT:
				m_attr_key.Text = Common.GetText(2000056);
				m_attr_value.Text = (value * 100).ToString("0.#") + "%";
				isPercentage = true;
				break;
			case EnumAttr.ATTR_DODGERATE:
				m_attr_key.Text = Common.GetText(2000057);
				m_attr_value.Text = (value * 100).ToString("0.#") + "%";
				isPercentage = true;
				break;
			case EnumAttr.ATTR_SPEED:
				m_attr_key.Text = Common.GetText(2000058);
				m_attr_value.Text = (value * 100).ToString("0.#") + "%";
				isPercentage = true;
				break;
			case EnumAttr.ATTR_ATTACKSPEED:
				m_attr_key.Text = Common.GetText(2000059);
				m_attr_value.Text = (value * 100).ToString("0.#") + "%";
				isPercentage = true;
				break;
			case EnumAttr.ATTR_HPRECOVER_VALUE:
				m_attr_key.Text = Common.GetText(2000060);
				m_attr_value.Text = ((int)value).ToString();
				break;
			case EnumAttr.ATTR_MPRECOVER_VALUE:
				m_attr_key.Text = Common.GetText(2000061);
				m_attr_value.Text = ((int)value).ToString();
				break;
			case EnumAttr.ATTR_HURTREDUCE:
				m_attr_key.Text = Common.GetText(2000062);
				m_attr_value.Text = (value * 100).ToString("0.#") + "%";
				isPercentage = true;
				break;
			case EnumAttr.ATTR_HURTADD:
				m_attr_key.Text = Common.GetText(2000063);
				m_attr_value.Text = (value * 100).ToString("0.#") + "%";
				isPercentage = true;
				break;
			case EnumAttr.ATTR_DAMAGERETURN:
				m_attr_key.Text = Common.GetText(2000064);
				m_attr_value.Text = (value * 100).ToString("0.#") + "%";
				isPercentage = true;
				break;
			case EnumAttr.ATTR_SUCKBLOOD:
				m_attr_key.Text = Common.GetText(2000065);
				m_attr_value.Text = (value * 100).ToString("0.#") + "%";
				isPercentage = true;
				break;
			case EnumAttr.ATTR_CD_REDUCE:
				m_attr_key.Text = Common.GetText(2000066);
				m_attr_value.Text = (value * 100).ToString("0.#") + "%";
				isPercentage = true;
				break;
			case EnumAttr.ATTR_LUCK:
				m_attr_key.Text = Common.GetText(2000067);
				m_attr_value.Text = ((int)value).ToString();
				break;
			case EnumAttr.ATTR_GETGOLD:
				// This key label is built by concatenating two localized texts, unlike the
				// single-text keys in the other cases.
				m_attr_key.Text = Common.GetText(1110105) + Common.GetText(2500018);
				m_attr_value.Text = (value * 100).ToString("0.#") + "%";
				isPercentage = true;
				break;
			case EnumAttr.ATTR_GETEXP:
				m_attr_key.Text = Common.GetText(2000076) + Common.GetText(2500018);
				m_attr_value.Text = (value * 100).ToString("0.#") + "%";
				isPercentage = true;
				break;
			case EnumAttr.ATTR_EXTRA_LEVEL:
				m_attr_key.Text = Common.GetText(2800022);
				m_attr_value.Text = ((int)value).ToString();
				break;
			case EnumAttr.ATTR_EXTRA_SKILL_LEVEL:
				m_attr_key.Text = Common.GetText(2800023);
				m_attr_value.Text = ((int)value).ToString();
				break;
			case EnumAttr.ATTR_STRENGTH_USE_NUM:
				m_attr_key.Text = Common.GetText(2800025);
				m_attr_value.Text = ((int)value).ToString();
				break;
			case EnumAttr.ATTR_AGILITY_USE_NUM:
				m_attr_key.Text = Common.GetText(2800026);
				m_attr_value.Text = ((int)value).ToString();
				break;
			case EnumAttr.ATTR_INTELLIGENCE_USE_NUM:
				m_attr_key.Text = Common.GetText(2800027);
				m_attr_value.Text = ((int)value).ToString();
				break;
			case EnumAttr.ATTR_CHICKEN_STRENGTH:
				m_attr_key.Text = Common.GetText(2800031);
				m_attr_value.Text = ((int)value).ToString();
				break;
			case EnumAttr.ATTR_CHICKEN_AGILITY:
				m_attr_key.Text = Common.GetText(2800032);
				m_attr_value.Text = ((int)value).ToString();
				break;
			case EnumAttr.ATTR_CHICKEN_INTELLIGENCE:
				m_attr_key.Text = Common.GetText(2800033);
				m_attr_value.Text = ((int)value).ToString();
				break;
			case EnumAttr.ATTR_DROGRAN_BLOOD:
				m_attr_key.Text = Common.GetText(2800034);
				m_attr_value.Text = ((int)value).ToString();
				break;
			case EnumAttr.ATTR_LUCKY_FRUIT:
				m_attr_key.Text = Common.GetText(2800035);
				m_attr_value.Text = ((int)value).ToString();
				break;
			}
			// A percentage cap is formatted like the value (0.5 gives "50%"). Any other cap uses
			// the default double string and is not truncated (150.0 gives "150").
			if (maxValue != 0)
			{
				if (isPercentage)
				{
					m_arg = (maxValue * 100).ToString("0.#") + "%";
				}
				else
				{
					m_arg = maxValue.ToString();
				}
			}
			// A maxValue of 0 means no cap, so the marker is added only when a nonzero cap is
			// reached or exceeded; value 0.5 with cap 0.5 shows "50%" followed by the color-tagged
			// "(max)".
			if (value >= maxValue && maxValue != 0)
			{
				m_attr_value.Text = m_attr_value.Text + "[22ff22](max)[-]";
			}
		}

		/// <summary>
		/// The press delegate reports true when the press starts and false when it ends, so the
		/// shared tooltip is shown for this attribute only while the button is held.
		/// </summary>
		void OnAttrPress(CButton button,bool pressed)
		{
			if (pressed)
			{
				SingletonObject<AttrTipMediator>.GetInst().SetAttrInfo(m_attrType,m_arg);
			}
			else
			{
				SingletonObject<AttrTipMediator>.GetInst().Close();
			}
		}
		/// <summary>
		/// Scales the row's root object equally on all three axes; 0.5 halves its size.
		/// </summary>
		public void SetScale(float scale)
		{
			m_panel.ElementObj.transform.localScale = scale * Vector3.one;
		}
	}
