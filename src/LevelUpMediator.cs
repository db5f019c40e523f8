/*
 * Shows a level-up popup. ShowLevelUp opens the panel unless it is already open, draws the avatar
 * level as one to three digit sprites, and starts particle 10001503 on the first digit. When the
 * particle is ready, CreateParticleFinsih places it and schedules two callbacks from the effect's
 * configured Time. ShowLevel plays a sound and reveals the "levelup" object. PlayParticleFinsih
 * closes the panel. Each callback removes itself using its stored index, and Close releases the
 * particle.
 */
using System;
using UnityEngine;

public class LevelUpMediator: BaseMediator
{
    #region Member
    private CSprite[] mLevel = new CSprite[ 3 ];
    private GameObject mLevelUp;

    /// <summary>
    /// Indexes returned by AddCallBack. The scheduled callbacks use them to unregister themselves
    /// when they fire.
    /// </summary>
    private uint callBackIndex1; 
    private uint callBackIndex2; 
    #endregion Member

    public LevelUpMediator()
        : base( "panel_ui_levelup", null )
	{
	}

	protected override void AddEvent()
	{
		base.AddEvent();

        mLevel[0] = panel.GetElementBase("(Sprite)num1", true) as CSprite;
        mLevel[1] = panel.GetElementBase("(Sprite)num2", true) as CSprite;
        mLevel[2] = panel.GetElementBase("(Sprite)num3", true) as CSprite;
        mLevelUp = panel.FindChild( "levelup");
    }

	private void OnClose(CButton source)
	{
		Close(source);
	}

	public override void Close(CButton source = null)
	{
		base.Close(source);
        // The particle is released from the first digit, because CreateParticle attached it there.
        mLevel[0].ReleaceParticle(eObjectDestroyType.Memory);
    }
	
	public override void Update()
	{
		base.Update();
	}

    private void CreateParticleFinsih(params object[] args)
    {
        if (mLevel[0].EffectObj != null && null != mLevel[0].EffectObj.EffectObj)
        {
            // The effect's local position is set to the negative of the first digit's position.
            // For a digit at (-40,225,0), the effect goes to (40,-225,0).
            mLevel[0].EffectObj.EffectObj.transform.localPosition = Vector3.zero - mLevel[0].LocalPosition;
            UIParticleRenderQuquq renderQuque = mLevel[0].EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();  
            if(renderQuque == null)  
            {  
                renderQuque = mLevel[0].EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();  
            }  
            renderQuque.Depth = 5;  
        }

        var effect = HolderManager.m_UIEffectHolder.GetStaticInfo( 10001503 );
        if ( effect != null )
        {
            // With an effect Time of 7, ShowLevel fires at (7-2)/5 = 1 and the close fires at 6.
            // If no effect info is found, neither is scheduled and the panel stays open until
            // closed elsewhere.
            callBackIndex1 = SingletonObject<UnityCallBackManager>.GetInst().AddCallBack( (effect.Time - 2) / 5.0f, ShowLevel );
            callBackIndex2 = SingletonObject<UnityCallBackManager>.GetInst().AddCallBack( effect.Time - 1, PlayParticleFinsih );
        }
    }  

    private void ShowLevel( params object[] args )
    {
        SingletonObject<CMusicManager>.GetInst().CreateUISound(1142);
        SingletonObject<UnityCallBackManager>.GetInst().RemoveCallBack(callBackIndex1);
        mLevelUp.SetActive( true );
    }

    private void PlayParticleFinsih( params object[] args )
    {
        SingletonObject<UnityCallBackManager>.GetInst().RemoveCallBack(callBackIndex2);
        Close();
    }

    public void ShowLevelUp()
    {
        // A call while the panel is already open is ignored, so overlapping level-ups do not
        // restart the sequence.
        if ( IsOpen )
        {
            return;
        }
        Open( () =>
        {
            // The "levelup" object stays hidden until ShowLevel fires.
            mLevelUp.SetActive( false );

            string level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level.ToString();
            
            // The digit count picks the layout, all at y 225: one digit at x 0, two at ±40, three
            // at -80, 0 and 80. Level "27" loads number_level_2 and number_level_7. A level with
            // four or more digits matches no branch, and the sprites keep their earlier state.
            if ( level.Length == 1 )
            {
                mLevel[0].SetActive( true );
                mLevel[1].SetActive( false );
                mLevel[2].SetActive( false );
                UITool.LoadSprite( mLevel[0], "atlas_ui_singlegame", "number_level_" + level[0] );
                mLevel[0].LocalPosition = new Vector3( 0, 225, 0 );
            }
            else if ( level.Length == 2 )
            {
                mLevel[0].SetActive( true );
                mLevel[1].SetActive( true );
                mLevel[2].SetActive( false );
                UITool.LoadSprite( mLevel[0], "atlas_ui_singlegame", "number_level_" + level[0] );
                UITool.LoadSprite( mLevel[1], "atlas_ui_singlegame", "number_level_" + level[1] );
                mLevel[0].LocalPosition = new Vector3( -40, 225, 0 );
                mLevel[1].LocalPosition = new Vector3( 40, 225, 0 );
            }
            else if ( level.Length == 3 )
            {
                mLevel[0].SetActive( true );
                mLevel[1].SetActive( true );
                mLevel[2].SetActive( true );
                UITool.LoadSprite( mLevel[0], "atlas_ui_singlegame", "number_level_" + level[0] );
                UITool.LoadSprite( mLevel[1], "atlas_ui_singlegame", "number_level_" + level[1] );
                UITool.LoadSprite( mLevel[2], "atlas_ui_singlegame", "number_level_" + level[2] );
                mLevel[0].LocalPosition = new Vector3( -80, 225, 0 );
                mLevel[1].LocalPosition = new Vector3( 0, 225, 0 );
                mLevel[2].LocalPosition = new Vector3( 80, 225, 0 );
            }

            mLevel[0].CreateParticle( 10001503, CreateParticleFinsih );
        } );
    }
}
