/*
 * Types a holder to particle records for lookup; it adds no members.
 */
using UnityEngine;

public class ParticleHolder : BaseHolder<ParticleContent>
{
}
