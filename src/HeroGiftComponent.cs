/*
 * One hero card in the hero gift panel. The constructor adds a "component_herogift" panel and
 * picks out its texture and labels. CreateAvatar loads a partner model into the texture through
 * AvatarLoading and fills the name, price and description from the player's static data. When
 * loading completes, AvatarLoadComplete adds a MuoseSpin component, scales the model, places it by
 * the card's index, and enables its CharacterController. Release frees the loader, and
 * CreateAvatar frees any earlier loader before it starts again.
 */
using UnityEngine;

public class HeroGiftComponent
{
    private CUITexture tex_hero;
    private CLabel lab_price;
    private CLabel lab_name;
    private CLabel lab_describe;
    private AvatarLoading avatarLoad;
    /// <summary>
    /// Chooses the model's position in AvatarLoadComplete. Only 0, 1 and 2 have a position set
    /// there.
    /// </summary>
    private int m_nIndex;
    public HeroGiftComponent(CDynamicComponent parent, int index)
    {
        m_nIndex = index;
        CPanel panel = parent.AddItem("component_herogift", true);
        tex_hero = panel.GetElementBase("(Texture)icon", true) as CUITexture;
        lab_price = panel.GetElementBase("(Label)price", true) as CLabel;
        lab_name = panel.GetElementBase("(Label)name", true) as CLabel;
        lab_describe = panel.GetElementBase("(Label)describe", true) as CLabel;
    }

    public void CreateAvatar(int uiPlayerID)
    {
        // A repeat call releases the previous loader first, so the old model is not left behind.
        if (avatarLoad != null)
        {
            avatarLoad.Release(eObjectDestroyType.Memory);
        }

        avatarLoad = new AvatarLoading(true, false);
        avatarLoad.Init();
        // The callback is set before CreatPartner, so the load's completion reaches
        // AvatarLoadComplete.
        avatarLoad.loadComplete = AvatarLoadComplete;
        avatarLoad.CameraTrans.localPosition = Vector3.zero;
        avatarLoad.CreatPartner(uiPlayerID);
        avatarLoad.SetUITexture = tex_hero;
        avatarLoad.Depth = 85;

        PlayerContent player = HolderManager.m_PlayerHolder.GetStaticInfo(uiPlayerID); 
        // With no static entry for the ID, the labels keep their previous text.
        if (player!=null)
        {
            lab_name.Text = Common.GetText(player.NpcName);
            lab_price.Text = Common.GetTextS(9000059, player.OrigionPrice);
            lab_describe.Text = Common.GetText(player.HeroPosition);
        }
    }

    private void AvatarLoadComplete()
    {
        // Once Release has cleared the loader, or if no model was made, the completion does
        // nothing.
        if (avatarLoad == null ||avatarLoad.avatarObj == null)
        {
            return;
        }

        //旋转效果
        MuoseSpin avatarSpin = avatarLoad.avatarObj.GetComponent<MuoseSpin>();
        if (null == avatarSpin)
        {
            // Speed and camera are only set when the component is added. An existing one is just
            // re-enabled.
            avatarSpin = avatarLoad.avatarObj.AddComponent<MuoseSpin>();
            avatarSpin.speed = 10;
            avatarSpin.mCamera = avatarLoad.GetCamera;
        }
        else
        {
            avatarSpin.enabled = true;
        }
        avatarLoad.avatarObj.transform.localScale = 1.2f * Vector3.one;
        if (m_nIndex == 0)
        {
            // Indices 0, 1 and 2 place the models at x -2.97, 0 and 3.23, each turned 180 degrees.
            // Any other index keeps the loader's default placement.
            avatarLoad.avatarObj.transform.localPosition = new Vector3(-2.97f, -1.5f, 9f);
            avatarLoad.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        }
        else if (m_nIndex == 1)
        {
            avatarLoad.avatarObj.transform.localPosition = new Vector3(0f, -1.57f, 9f);
            avatarLoad.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        }
        else if (m_nIndex == 2)
        {
            avatarLoad.avatarObj.transform.localPosition = new Vector3(3.23f, -1.37f, 9f);
            avatarLoad.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        }
       

        CharacterController cc = avatarLoad.avatarObj.GetComponent<CharacterController>();
        if (cc != null)
        {
            cc.enabled = true;
        }

        if (avatarSpin != null)
        {
            avatarSpin.enabled = true;
        }
        
    }

    public void Release()
    {
        if (avatarLoad != null)
        {
            avatarLoad.Release(eObjectDestroyType.Memory);
            avatarLoad = null;
        }
    }
}
