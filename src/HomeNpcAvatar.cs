/*
 * Spawns one home-area NPC from its HomeNPCContent entry in two asynchronous steps. InitAvatar
 * starts the model load. LoadNpcCompleted places, turns, scales and layers the model. When an
 * animator path is set, the model stays hidden until LoadAcnimatorCtrl copies the loaded
 * controller onto it and starts the idle animation.
 */
using System;
using UnityEngine;

public class HomeNpcAvatar : CHomeBaseNpc
{
    public HomeNpcAvatar(HomeNPCContent loader)
    {
        m_pNpcLoader = loader;
    }

    public void InitAvatar(uint id)
    {
        m_npcCObj = new CObject(m_pNpcLoader.ResPath);
        // The NPC's numeric id becomes the object name; the click code in CPlayer parses this name
        // back to find the NPC's configuration.
        m_npcCObj.Name = id.ToString();
        m_npcCObj.CallBack = LoadNpcCompleted;
        m_npcCObj.IsMemoryFactory = true;
        m_npcCObj.ObjectType = eObjectType.Monster;
        m_npcCObj.BornPosition = m_pNpcLoader.Position;
        m_npcPostion = m_pNpcLoader.Position;
        m_npcCObj.LoadObject();
    }

    private void LoadNpcCompleted(GameObject o, params object[] args)
    {
        if (null != o)
        {
            m_npcTrans = o.transform;
            npcposition = m_npcTrans.position;
            m_npcGameObj = o;
            o.transform.eulerAngles = m_pNpcLoader.Direction;
            float size = m_pNpcLoader.Size;
            o.transform.localScale = new Vector3(size, size, size);
        }

        if (null == o)
            return;

        Common.SetObjectAlllayer(o, 14);

        CharacterController ctrl = m_npcTrans.GetComponent<CharacterController>();
        if (ctrl != null)
        {
            ctrl.enabled = true;
            // A capsule this tall or taller is replaced by a fixed, smaller one; shorter capsules
            // keep their own size.
            if (ctrl.height >= 5f)
            {
                ctrl.center = new Vector3(0, 2.22f, 0);
                ctrl.height = 3.18f;
                ctrl.radius = 2.0f;
            }

            string path = m_pNpcLoader.AnimatorPath;
            // An empty path or "0" means there is no separate controller, so the model is shown at
            // once.
            if (!string.IsNullOrEmpty(path) && !path.Equals("0"))
            {
                // The model stays hidden until the controller arrives; if the loaded asset has no
                // Animator, it stays hidden.
                o.SetActive(false);
                LoadHelp.LoadObject(string.Empty, path, ThreadPriority.High, LoadAcnimatorCtrl);
            }
            else
            {
                o.SetActive(true);
            }
        }
    }

    private void LoadAcnimatorCtrl(string interim, UnityEngine.Object asset)
    {
        // The controller load can finish after the model failed or is gone, and then nothing is
        // applied.
        if (null == m_npcTrans)
            return;
        
        GameObject go = (GameObject)asset;
        if (go != null)
        {
            Animator goAnimator = go.GetComponent<Animator>();
            if (goAnimator == null)
                return;

            Animator animator = m_npcTrans.GetComponent<Animator>();
            animator.runtimeAnimatorController = goAnimator.runtimeAnimatorController;
            animator.applyRootMotion = false;

            m_npcGameObj.SetActive(true);
            m_animationState = eActionState.Idle;
            animator.Play(stStateData.GetActionName(m_animationState));

            m_animator = new CAnimator(animator);
        }
    }
}
