/*
 * Battle variant of RoleMediator that adds nothing to its base.
 */
using UnityEngine;

public class BattleRoleMediator: RoleMediator
{
	public BattleRoleMediator():base()
	{
	}
}
