/*
 * UI stage for the hero's special weapon: InitEquip loads the left and right weapon models of an
 * equip model record (EquipModelHolder) at their offsets under one weapon node, plus an empty
 * "EquipBind" point (at m_bindPosOffset) where effects such as the evolve effect are bound.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 武器模型加载
/// </summary>
public class EquipLoading : StageLoading
{
    /// <summary>
    /// The bind offset is read in PreloadCompleted; the left and right offsets are read only when
    /// each weapon finishes loading, so they must be set before those points.
    /// </summary>
    public Vector3 m_bindPosOffset = Vector3.zero;
    public Vector3 m_leftPosOffset = Vector3.zero;
    public Vector3 m_rightPosOffset = Vector3.zero;
    public Vector3 m_leftRotationOffset = Vector3.zero;
    public Vector3 m_rightRotationOffset = Vector3.zero;

    /// <summary>
    /// Empty means no weapon on that side; LoadWeapon then loads nothing.
    /// </summary>
    private string m_leftWeaponPath = string.Empty;
    private string m_rightWeaponPath = string.Empty;
    private GameObject m_weaponRoot;
    private GameObject m_equipBind;
    private CObject m_leftWeapon;
    private CObject m_rightWeapon;

    public EquipLoading(bool bLoop)
        : base(bLoop, true)
    {
    }

    /// <summary>
    /// 特效挂点
    /// </summary>
    public GameObject EquipBind
    {
        get { return m_equipBind; }
    }

    /// <summary>
    /// The first ModelPath entry is the left weapon and the second the right; further entries are
    /// ignored, and a missing record leaves both empty.
    /// </summary>
    public void InitEquip(int modelID)
    {
        // Reset first so a second call for a model with one path does not keep the previous right
        // weapon.
        m_leftWeaponPath = string.Empty;
        m_rightWeaponPath = string.Empty;
        EquipModelContent content = HolderManager.m_EquipModelHolder.GetStaticInfo(modelID);
        if (content != null && content.ModelPath != null)
        {
            List<string> paths = content.ModelPath;
            if (paths.Count > 0)
            {
                m_leftWeaponPath = paths[0];
            }
            if (paths.Count > 1)
            {
                m_rightWeaponPath = paths[1];
            }
        }

        // Queues the stage steps in order: start, left load, right load, over.
        AddStart();
        AddLoadState(m_leftWeaponPath);
        AddLoadState(m_rightWeaponPath);
        AddOver();
    }

    public override void PreloadCompleted()
    {
        // The root is built before the weapons are loaded so PlaceWeapon has a parent to attach
        // them to; the same layer number is given to both new objects and to each CObject.
        m_weaponRoot = new GameObject("weapon");
        m_weaponRoot.layer = 11;
        m_weaponRoot.transform.parent = GetParent;
        m_weaponRoot.transform.localPosition = Vector3.zero;
        m_weaponRoot.transform.localRotation = Quaternion.identity;

        m_equipBind = new GameObject("EquipBind");
        m_equipBind.layer = 11;
        m_equipBind.transform.parent = m_weaponRoot.transform;
        m_equipBind.transform.localPosition = m_bindPosOffset;

        m_leftWeapon = LoadWeapon(m_leftWeaponPath, LoadLeftCompleted);
        m_rightWeapon = LoadWeapon(m_rightWeaponPath, LoadRightCompleted);

        // Given the root, which holds both weapons and the bind point.
        AddSpinMouse(m_weaponRoot);
    }

    private CObject LoadWeapon(string path, ObjectCallback callback)
    {
        // "0" is treated like an empty path, and the null result makes Release skip that side.
        if (string.IsNullOrEmpty(path) || path.Equals("0"))
        {
            return null;
        }
        CObject weapon = new CObject(path, eObjectType.Weapon, callback, 11);
        weapon.LoadObject();
        return weapon;
    }

    private void LoadLeftCompleted(GameObject o, params object[] args)
    {
        PlaceWeapon(o, m_leftPosOffset, m_leftRotationOffset);
    }

    private void LoadRightCompleted(GameObject o, params object[] args)
    {
        PlaceWeapon(o, m_rightPosOffset, m_rightRotationOffset);
    }

    private void PlaceWeapon(GameObject o, Vector3 position, Vector3 rotation)
    {
        // If a load finishes after Release has cleared the root, the object is left where it is.
        if (o == null || m_weaponRoot == null)
        {
            return;
        }
        o.transform.parent = m_weaponRoot.transform;
        o.transform.localPosition = position;
        o.transform.localEulerAngles = rotation;
        // Scale is reset to one whatever the loaded object carried, then its materials are rebound
        // to local shaders.
        o.transform.localScale = Vector3.one;
        DynamicShader.ReplaceUnSupportShader(o);
    }

    public override void Release(eObjectDestroyType destroyType = eObjectDestroyType.Memory)
    {
        // Each weapon is destroyed through its CObject with the given destroy type before the base
        // release runs.
        if (m_leftWeapon != null)
        {
            m_leftWeapon.DestroyGameObject(destroyType);
            m_leftWeapon = null;
        }
        if (m_rightWeapon != null)
        {
            m_rightWeapon.DestroyGameObject(destroyType);
            m_rightWeapon = null;
        }
        m_weaponRoot = null;
        m_equipBind = null;
        base.Release(destroyType);
    }
}
