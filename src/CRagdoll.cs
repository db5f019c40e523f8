/*
 * The ragdoll of a battle NPC's body: Init collects the body's child rigidbodies and keeps them
 * kinematic with collisions off while the NPC is alive; SetRagdoll(true) hands the bones to
 * physics when the NPC is knocked dead, SetRagdoll(false) takes them back.
 */
using System.Collections.Generic;
using UnityEngine;

public class CRagdoll
{
    private List<Rigidbody> m_rigidbodyList = new List<Rigidbody>();

    public CRagdoll()
    {
    }

    public void Init(CBaseNpc pNpc)
    {
        m_rigidbodyList.Clear();
        Transform root = pNpc.GetTransform();
        if (root == null)
        {
            return;
        }
        foreach (Rigidbody rigidbody in root.GetComponentsInChildren<Rigidbody>(true))
        {
            // The root body and the trigger objects are not part of the skeleton.
            string name = rigidbody.transform.name;
            if (rigidbody.transform == root || name.Equals("TriggerObject") || name.Equals("TriggerRange"))
            {
                continue;
            }
            m_rigidbodyList.Add(rigidbody);
        }
        SetRagdoll(false);
    }

    public void SetRagdoll(bool bActive)
    {
        foreach (Rigidbody rigidbody in m_rigidbodyList)
        {
            if (rigidbody == null)
            {
                continue;
            }
            rigidbody.isKinematic = !bActive;
            rigidbody.detectCollisions = bActive;
        }
    }
}
