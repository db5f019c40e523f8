/*
 * Waiting panel that only sets its info label from text 9000013.
 */
using UnityEngine;


public class WaitingMediator : BaseMediator
{
	public WaitingMediator()
		: base("panel_ui_waiting")
	{
		// empty
	}

	protected override void ResetLabelLanguage()
	{
		base.ResetLabelLanguage ();
		
		Common.SetStaticLabel(panel, "(Label)info", 9000013); //拼命加载>.<中...
	}
}
