/*
 * Home variant of RoleMediator that adds nothing to its base.
 */
using UnityEngine;

public class HomeRoleMediator: RoleMediator
{
	public HomeRoleMediator():base()
	{
	}
}
