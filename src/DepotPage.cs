/// <summary>
/// One numbered page button of the depot screen together with its lock sprite. The 0-based page
/// index picks the 1-based element names and the button text. A click on an unlocked page asks
/// DepotMediator to show that page. A click on a locked page offers to buy one more page for
/// diamonds and then refreshes every button's state. Buying raises the avatar's unlocked page count
/// by one no matter which locked button was clicked.
/// </summary>
public class DepotPage
{
    private CButton btn_page;
    private CSprite spr_lock;
    private bool m_bLock;
    DepotMediator m_parentmediator;

    private int m_nPage;
    public DepotPage(int page, CPanel panel, DepotMediator mediator)
    {
        m_parentmediator = mediator;
        m_nPage = page;
        btn_page = panel.GetElementBase("(Button)page" + (page + 1)) as CButton;
        btn_page.SetClickDelegate(OnClickPage);
        btn_page.Text = (page + 1).ToString();
        spr_lock = panel.GetElementBase("(Sprite)lock" + (page + 1)) as CSprite;
    }

    private void OnClickPage(CButton button)
    {
        if (m_bLock)
        {
            //点击了未开放的仓库界面
            int price = SingletonObject<ItemManager>.GetInst().GetDepotPagePrice();
            // The price comes from ItemManager and is placed into the confirmation text.
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(2950006, price),
                (PopFrameMediator.ClickType mClickType) =>
                {
                    if (mClickType == PopFrameMediator.ClickType.clickOk)
                    {
                        // Diamonds are taken only when CheckDiamond accepts the amount. Otherwise
                        // the page count stays the same.
                        if (SingletonObject<AvatarDataManager>.GetInst().CheckDiamond(-price,m_parentmediator))
                        {
                            SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-price);

                            // DepotPage is the highest unlocked page index, and RefreshPageState
                            // unlocks every page up to it.
                            SingletonObject<AvatarDataManager>.GetInst().ForverData.DepotPage++;

                            if (m_parentmediator != null)
                            {
                                m_parentmediator.RefreshPageState();
                            }
                        }
                    }
                });
            return;
        }

        if (m_parentmediator != null)
        {
            m_parentmediator.RefreshPage(m_nPage, true);
        }
    }

    public void SetPageSprite(bool bSelect)
    {
        if (bSelect)
        {
            btn_page.MySprite.spriteName = "floor_cardclass_gold";
        }
        else
        {
            btn_page.MySprite.spriteName = "floor_cardclass_silve";
        }
    }

    public void SetLock(bool bLock)
    {
        m_bLock = bLock;
        if (bLock)
        {
            btn_page.SetGrayscale(true);
            spr_lock.SetActive(true);
            // A locked button hides its number label so that the lock sprite stands alone.
            btn_page.MyLabel.gameObject.SetActive(false);
        }
        else
        {
            btn_page.SetGrayscale(false);
            spr_lock.SetActive(false);
            btn_page.MyLabel.gameObject.SetActive(true);
        }
    }
}
