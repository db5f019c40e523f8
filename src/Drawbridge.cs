/*
 * Start takes the length of the first animation state as DelayTime, and turns off the component
 * and Enable when there is no state. SetNavMeshAgent sets or clears the bridge's area bit on
 * agents.
 */
using UnityEngine;

public class Drawbridge : MonoBehaviour
{
	public float DelayTime { get { return this.m_delayTime; } }
	public bool Enable { get { return this.m_enable; } }
	
	void Start()
	{
		AnimationState animationState = null;
		
		// アニメーションが設定されていないブリッジは、アニメーションしない
		if (this.animation == null)
		{
			this.m_enable = false;
			this.enabled = false;
			return;
		}
		
		// Only the first state counts, since the loop breaks at once.
		foreach (AnimationState a in this.animation)
		{
			animationState = a;
			break;
		}
		
		if (animationState == null)
		{
			this.m_enable = false;
			this.enabled = false;
			return;
		}
		this.m_delayTime = animationState.length;
		this.m_enable = true;
	}
	
	public void SetNavMeshAgent(GameObject o, bool active)
	{
		NavMeshAgent[] agents = o.GetComponentsInChildren<NavMeshAgent>();
		for (int i = 0, idx_max = agents.Length; i < idx_max; i++)
		{
			// The & 31 keeps the shift within 0..31. With layer 5 the bit is 1<<5 = 32: setting it
			// lets agents walk there, and clearing it blocks them.
			if (active)
				agents[i].walkableMask |= 1<<(this.DRAWBRIDGE_LAYER & 31);
			else
				agents[i].walkableMask &= ~(1<<(this.DRAWBRIDGE_LAYER & 31));
		}
	}
	
	private int DRAWBRIDGE_LAYER		= 5;
	private float m_delayTime;			// 遅れた時間
	private bool m_enable;				// 有効
}
