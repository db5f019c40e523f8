/*
 * Home subclass of RoleMediator that adds no behavior of its own.
 */
using UnityEngine;

/// <summary>
/// 角色界面
/// </summary>
public class HomeRoleMediaror:RoleMediator
{

	public HomeRoleMediaror():base()
	{
	}
}
