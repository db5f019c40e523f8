/*
 * Runs two startup steps for the client. SplashedCompleted runs once the splash finishes: it
 * schedules material loading through the callback manager, loads shaders, opens the main mediator,
 * and tells the init loading screen that the splash is done. StartDownload switches the game state
 * from None to Login. Inside that transition's callback, it requests one static-data bundle per
 * HolderManager.AssetDict entry plus the single-game UI atlas, between StartLoading and
 * EndLoading. Each static-data bundle reports back to LoadStaticDataCompleted, which hands the
 * bundle's content to the matching HolderManager table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager: SingletonObject<ResourceManager>
{
	public ResourceManager()
	{
	}

	/// <summary>
	/// The material load is only queued, with 0.3f passed as the delay, so the shader load and the
	/// main mediator open are issued before DynamicShader.LoadAllMaterials runs. The delegate
	/// passed to Open calls ShowMainMenu(false).
	/// </summary>
	public void SplashedCompleted()
	{
		SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(0.3f, new RegisterEvent(LoadDyncMat), new object[0]);
		SingletonObject<ShaderConfigManager>.GetInst().LoadShader();
		SingletonObject<MainMediator>.GetInst().Open(delegate()
		{
			SingletonObject<MainMediator>.GetInst().ShowMainMenu(false);
		});
		SingletonObject<CClientInitLoading>.GetInst().SplashCompleted();
	}

	/// <summary>
	/// Takes the RegisterEvent shape so it can be queued as a callback; the args array, empty when
	/// queued above, is not read.
	/// </summary>
	private void LoadDyncMat(params object[] args)
	{
		DynamicShader.LoadAllMaterials();
	}

	/// <summary>
	/// All loading is started inside the JumpTo callback rather than when StartDownload returns;
	/// false and "0" go to JumpTo unchanged.
	/// </summary>
	public void StartDownload()
	{
		SingletonObject<CLoadingManager>.GetInst().JumpTo(eGameState.None, eGameState.Login, delegate()
		{
			SingletonObject<CClientInitLoading>.GetInst().StartLoading();
			// For each entry, the key names the bundle file, so a key K loads
			// resources/staticdata/K.unity3d. The value is passed as LoadObject's first argument,
			// LoadStaticDataCompleted is the completion callback, and every such request uses high
			// thread priority.
			foreach (KeyValuePair<string, string> current in HolderManager.AssetDict)
			{
				LoadHelp.LoadObject(current.Value, "resources/staticdata/" + current.Key + ".unity3d", UnityEngine.ThreadPriority.High, new LoadDelegate(this.LoadStaticDataCompleted), false, false);
			}
			// The atlas request passes an empty name and no callback, so nothing is routed to
			// LoadStaticDataCompleted for it. Its last flag is true, where the static-data
			// requests pass false.
			LoadHelp.LoadObject(string.Empty, "resources/uiresources/atlas/atlas_ui_singlegame.x", UnityEngine.ThreadPriority.Normal, null, false, true);
			// EndLoading follows the requests directly; nothing in this method waits for their
			// callbacks first.
			SingletonObject<CClientInitLoading>.GetInst().EndLoading();
		}, false, "0");
	}

	/// <summary>
	/// interim selects the table: a string equal to a case label fills that HolderManager field
	/// from the bundle's content, and any other string is ignored without an error. The asset must
	/// be a FileStreamHolder; for anything else the as-cast gives null and reading content throws a
	/// NullReferenceException. A new static table is only filled if a case with its name is added
	/// here.
	/// </summary>
	private void LoadStaticDataCompleted(string interim, UnityEngine.Object asset)
	{
		FileStreamHolder fileStreamHolder = asset as FileStreamHolder;
		switch (interim)
		{
		// Each case pairs a label with the HolderManager field of the same name prefixed with m_,
		// and calls Init once per delivered bundle. A second delivery under the same name calls
		// Init again on the same holder.
		case "GUITextHolder":
			HolderManager.m_GUITextHolder.Init(fileStreamHolder.content);
			break;
		case "AudioHolder":
			HolderManager.m_AudioHolder.Init(fileStreamHolder.content);
			break;
		case "ParticleHolder":
			HolderManager.m_ParticleHolder.Init(fileStreamHolder.content);
			break;
		case "PanelHolder":
			HolderManager.m_PanelHolder.Init(fileStreamHolder.content);
			break;
		case "SceneHolder":
			HolderManager.m_SceneHolder.Init(fileStreamHolder.content);
			break;
		case "SceneInfoHolder":
			HolderManager.m_SceneInfoHolder.Init(fileStreamHolder.content);
			break;
		case "PlayerHolder":
			HolderManager.m_PlayerHolder.Init(fileStreamHolder.content);
			break;
		case "MonsterModelHolder":
			HolderManager.m_MonsterModelHolder.Init(fileStreamHolder.content);
			break;
		case "MonsterHolder":
			HolderManager.m_MonsterHolder.Init(fileStreamHolder.content);
			break;
		case "ItemHolder":
			HolderManager.m_ItemHolder.Init(fileStreamHolder.content);
			break;
		case "PetHolder":
			HolderManager.m_PetHolder.Init(fileStreamHolder.content);
			break;
		case "PetModelHolder":
			HolderManager.m_PetModelHolder.Init(fileStreamHolder.content);
			break;
		case "SkillHolder":
			HolderManager.m_SkillHolder.Init(fileStreamHolder.content);
			break;
		case "ActionHolder":
			HolderManager.m_ActionHolder.Init(fileStreamHolder.content);
			break;
		case "BuffHolder":
			HolderManager.m_BuffHolder.Init(fileStreamHolder.content);
			break;
		case "AttrHolder":
			HolderManager.m_AttrHolder.Init(fileStreamHolder.content);
			break;
		case "BaseAIHolder":
			HolderManager.m_BaseAIHolder.Init(fileStreamHolder.content);
			break;
		case "ExtraAIHolder":
			HolderManager.m_ExtraAIHolder.Init(fileStreamHolder.content);
			break;
		case "CameraHolder":
			HolderManager.m_CameraHolder.Init(fileStreamHolder.content);
			break;
		case "DropObjectHolder":
			HolderManager.m_DropObjectHolder.Init(fileStreamHolder.content);
			break;
		case "ScriptHolder":
			HolderManager.m_ScriptHolder.Init(fileStreamHolder.content);
			break;
		case "EquipHolder":
			HolderManager.m_EquipHolder.Init(fileStreamHolder.content);
			break;
		case "EquipModelHolder":
			HolderManager.m_EquipModelHolder.Init(fileStreamHolder.content);
			break;
		case "PetSkillHolder":
			HolderManager.m_PetSkillHolder.Init(fileStreamHolder.content);
			break;
		case "TechHolder":
			HolderManager.m_TechHolder.Init(fileStreamHolder.content);
			break;
		case "SkillUpHolder":
			HolderManager.m_SkillUpHolder.Init(fileStreamHolder.content);
			break;
		case "SkillEffectHolder":
			HolderManager.m_SkillEffectHolder.Init(fileStreamHolder.content);
			break;
		case "AuraHolder":
			HolderManager.m_AuraHolder.Init(fileStreamHolder.content);
			break;
		case "UIEffectHolder":
			HolderManager.m_UIEffectHolder.Init(fileStreamHolder.content);
			break;
		case "UISceneHolder":
			HolderManager.m_UISceneHolder.Init(fileStreamHolder.content);
			break;
		case "TipsHolder":
			HolderManager.m_TipsHolder.Init(fileStreamHolder.content);
			break;
		case "ExtraSkillHolder":
			HolderManager.m_ExtraSkillHolder.Init(fileStreamHolder.content);
			break;
		case "HomeNPCHolder":
			HolderManager.m_HomeNPCHolder.Init(fileStreamHolder.content);
			break;
		case "ChallengeHolder":
			HolderManager.m_ChallengeHolder.Init(fileStreamHolder.content);
			break;
		case "AchieveHolder":
			HolderManager.m_AchieveHolder.Init(fileStreamHolder.content);
			break;
		case "TarotHolder":
			HolderManager.m_TarotHolder.Init(fileStreamHolder.content);
			break;
		case "ShopHolder":
			HolderManager.m_ShopHolder.Init(fileStreamHolder.content);
			break;
		case "MissionHolder":
			HolderManager.m_MissionHolder.Init(fileStreamHolder.content);
			break;
		case "ForverFightHolder":
			HolderManager.m_ForverFightHolder.Init(fileStreamHolder.content);
			break;
		case "DropItemHolder":
			HolderManager.m_DropItemHolder.Init(fileStreamHolder.content);
			break;
		case "LotteryHolder":
			HolderManager.m_LotteryHolder.Init(fileStreamHolder.content);
			break;
		case "EquipSpecialHolder":
			HolderManager.m_EquipSpecialHolder.Init(fileStreamHolder.content);
			break;
		case "XilianHolder":
			HolderManager.m_XilianHolder.Init(fileStreamHolder.content);
			break;
		case "JewelHolder":
			HolderManager.m_JewelHolder.Init(fileStreamHolder.content);
			break;
		case "MercenaryHolder":
			HolderManager.m_MercenaryHolder.Init(fileStreamHolder.content);
			break;
		case "GodRoadHolder":
			HolderManager.m_GodRoadHolder.Init(fileStreamHolder.content);
			break;
		case "ReliceHolder":
			HolderManager.m_ReliceHolder.Init(fileStreamHolder.content);
			break;
		case "ReliceTechHolder":
			HolderManager.m_ReliceTechHolder.Init(fileStreamHolder.content);
			break;
		case "SceneStoryHolder":
			HolderManager.m_SceneStoryHolder.Init(fileStreamHolder.content);
			break;
		case "TalkHolder":
			HolderManager.m_TalkHolder.Init(fileStreamHolder.content);
			break;
		case "OpenHolder":
			HolderManager.m_OpenHolder.Init(fileStreamHolder.content);
			break;
		case "RandomEventHolder":
			HolderManager.m_RandomEventHolder.Init(fileStreamHolder.content);
			break;
		case "SecretShopHolder":
			HolderManager.m_SecretShopHolder.Init(fileStreamHolder.content);
			break;
		case "TanxianHolder":
			HolderManager.m_TanxianHolder.Init(fileStreamHolder.content);
			break;
		case "MainStoryHolder":
			HolderManager.m_MainStoryHolder.Init(fileStreamHolder.content);
			break;
		case "FirstRechargeHolder":
			HolderManager.m_FirstRechargeHolder.Init(fileStreamHolder.content);
			break;
		case "SignInHolder":
			HolderManager.m_SignInHolder.Init(fileStreamHolder.content);
			break;
		case "SuitHolder":
			HolderManager.m_SuitHolder.Init(fileStreamHolder.content);
			break;
		case "CollectHolder":
			HolderManager.m_CollectHolder.Init(fileStreamHolder.content);
			break;
		case "CollectLockHolder":
			HolderManager.m_CollectLockHolder.Init(fileStreamHolder.content);
			break;
		case "MapBuffHolder":
			HolderManager.m_MapBuffHolder.Init(fileStreamHolder.content);
			break;
		case "FuwenHolder":
			HolderManager.m_FuwenHolder.Init(fileStreamHolder.content);
			break;
		case "TransformHolder":
			HolderManager.m_TransformHolder.Init(fileStreamHolder.content);
			break;
		case "SpecialWeaponHolder":
			HolderManager.m_SpecialWeaponHolder.Init(fileStreamHolder.content);
			break;
		case "WeaponAttrHolder":
			HolderManager.m_WeaponAttrHolder.Init(fileStreamHolder.content);
			break;
		case "SponsorShopHolder":
			HolderManager.m_SponsorShopHolder.Init(fileStreamHolder.content);
			break;
		case "GiftHolder":
			HolderManager.m_GiftHolder.Init(fileStreamHolder.content);
			break;
		case "GuideHolder":
			HolderManager.m_GuideHolder.Init(fileStreamHolder.content);
			break;
		}
	}
}
