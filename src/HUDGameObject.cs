/*
 * Animates stacked reward rows. Add wraps each row in an Entry stamped with its creation time,
 * keeps at most 20, and sorts the entries by when their movement starts. Every frame, Update sets
 * each row's scale from its age, and its rise and fade from the time since movement started. Rows
 * past the longest curve are deleted, then the rest are stacked upward from newest to oldest.
 * Deleted Entry objects go to a pool that Create reuses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HUDGameObject : MonoBehaviour
{

	protected class Entry
	{		
		public int	  index;
		public float  time;			//被创建的时间
		public float  stay;			//停留时间
		public float  offset;
        public float  val;
		public HUDAwardComponent award;
        public float size;
		/// <summary>
		/// With a stay of 0, as passed by HUDAwardMediator, movement timing starts at creation.
		/// </summary>
		public float movementStart { get { return time + stay; } }
	}

	/// <summary>
	/// Sorts in ascending order of movementStart, so the oldest is first and the newest last.
	/// </summary>
	static int Comparison (Entry a, Entry b)
	{
		if (a.movementStart < b.movementStart) return -1;
		if (a.movementStart > b.movementStart) return 1;
		return 0;
	}

	public CDynamicComponent ItemCDynamicComponent;
	
	int counter = 0;

	/// <summary>
	/// Offset rises from 0 at 0.3 s to 60 at 3 s. Alpha holds 1 until 1 s, then fades to 0 by 3 s.
	/// Scale pops from 0 to 1.3 in 0.15 s, then holds its last key value.
	/// </summary>
	public AnimationCurve offsetCurve = new AnimationCurve(
		new Keyframe( 0.3f, 0f ),
		new Keyframe( 3, 60 ) );
	public AnimationCurve alphaCurve = new AnimationCurve(
		new Keyframe( 1f, 1f ),
		new Keyframe( 3f, 0 ) );
	public AnimationCurve scaleCurve = new AnimationCurve(
		new Keyframe( 0f, 0f ),
		new Keyframe( 0.15f, 1.3f ) );


	List<Entry> mList = new List<Entry>();
	List<Entry> mUnused = new List<Entry>();

	public bool isVisible { get { return mList.Count != 0; } }

	/// <summary>
	/// Reuses the last pooled Entry, resetting its time and offset, or allocates a new one. Either
	/// way it is appended to mList.
	/// </summary>
	Entry Create ()
	{
		if (mUnused.Count > 0)
		{
			Entry e = mUnused[mUnused.Count - 1];
            mUnused.RemoveAt(mUnused.Count - 1);
			e.time = Time.realtimeSinceStartup;
			e.offset = 0f;
			mList.Add(e);
			return e;
		}

		Entry ent = new Entry();
		ent.time = Time.realtimeSinceStartup;
		mList.Add(ent);
		counter++;		
		return ent;
	}

	/// <summary>
	/// Moves the entry to the pool and removes its row panel from the shared container.
	/// </summary>
	void Delete (Entry ent)
	{
		mList.Remove(ent);
        mUnused.Add(ent);

        ItemCDynamicComponent.RemoveItem(ent.award.GetPanel());
	}

	public void Add (HUDAwardComponent obj,float stayDuration)
	{
		if (!enabled)return;
		// At 20 rows the first entry, the one with the earliest movementStart, is dropped before
		// the new one is added.
		if (mList.Count >= 20)
		{
			Delete ( mList[0] );
		}

        float val = 0f;

		Entry e = Create();
		e.stay = stayDuration;
        e.award = obj;
		e.size = 50f;
		e.val = val;
        // Starts almost invisible so the scale curve can pop the row in. Update also keeps the
        // scale at or above 0.001.
        e.award.gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		mList.Sort ( Comparison );
	}

	/// <summary>
	/// Hides and deletes every row whose award is set and drops entries that have none.
	/// </summary>
	void OnDisable ()
	{
		int i = mList.Count;
		while (i > 0)
		{
			Entry ent = mList[--i];
			if (ent.award != null)
			{
				ent.award.gameObject.SetActive(false);
				Delete(ent);
			}
			else
			{
				mList.RemoveAt(i);
			}
		}
	}

	void Update ()
	{


		float time = RealTime.time;

		// Rows live until the latest last key of the three curves, which is 3 s with the defaults.
		// A row created at t = 10 with no stay is deleted at the first frame after t = 13.
		var offsetMax = offsetCurve.keys[offsetCurve.keys.Length - 1].time;
		var alphaMax = alphaCurve.keys[alphaCurve.keys.Length - 1].time;
		var scaleMax = scaleCurve.keys[scaleCurve.keys.Length - 1].time;
		var max = Mathf.Max ( scaleMax, Mathf.Max ( offsetMax, alphaMax ) );

		int i = mList.Count;
		while (i > 0)
		{
			Entry ent = mList[--i];

			if (ent.award.gameObject.activeSelf)
			{
				float offsetTime = (time - ent.movementStart);
				ent.offset = offsetCurve.Evaluate ( offsetTime );
                ent.award.PanelAlpha = alphaCurve.Evaluate(offsetTime);
                float scale = scaleCurve.Evaluate(time - ent.time);
                if (scale < 0.001f)
                {
                    scale = 0.001f;
                }
                ent.award.ElementObj.transform.localScale = new Vector3(scale, scale, scale);
				if (offsetTime > max)
				{
					Delete ( ent );
				}
				else
				{
                    ent.award.SetActive(true);
				}
			}	
			
		}

        // Walks from the newest entry to the oldest. Each row sits at the larger of the running
        // height and its own offset, then adds its rounded scaled height, 50 × scale. At full
        // scale 1.3 each row takes 65 units, so an older row sits at least 65 above the newer one
        // below it.
        float val = 0f;
		i = mList.Count;
		while (i > 0)
		{
			Entry ent = mList[--i];
            val = Mathf.Max(val, ent.offset);
            ent.award.ElementObj.transform.localPosition = new Vector3(0f, val, 0f);
            val += Mathf.Round(ent.award.ElementObj.transform.localScale.y * ent.size);
		}
	}
}
