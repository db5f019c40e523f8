/*
 * Parents a loaded effect to the game camera at its local origin and scales it by the screen
 * aspect.
 */
using UnityEngine;
public class CCameraParticle : CParticle  
{
	public CCameraParticle(uint uiParticleIndex, uint uiParticleType):base(uiParticleIndex, uiParticleType, false)
	{
	}
	protected override void LoadParticleCompleted(GameObject o, params object[] args)
	{
		base.LoadParticleCompleted (o, args);
        if (null == o)
        {
            return;
        }
        
		GameObject cameraObj = SingletonObject<CCamera>.GetInst().GetCameraObj();
		MyTrans.parent = cameraObj.transform;
		MyTrans.localPosition = Vector3.zero;
		MyTrans.localRotation =  Quaternion.identity;
		//计算屏幕缩放比
		float scale = SingletonObject<CCamera>.GetInst().GetCamera().aspect / 1.7066667f;
		float scaleX = scale;
		float scaleY = scale;
		if(SingletonObject<CCamera>.GetInst().GetCamera().aspect < 1.6f)
		{
			scaleY = 1;
		}
		MyTrans.localScale = new Vector3(scaleX, scaleY, 1);
        SetActive(o, true);
	}
}
