/*
 * Fades a tooltip panel in and out through its CanvasGroup; when opened with a network and
 * product, it also shows a buy button that buys that product for that network.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TooltipScript : MonoBehaviour
{
    public Text HeadText;
    public Text BodyText;
    public GameObject buyButton;

    private SocialNetworkScript socialNetwork;
    private StoreProductsTypes product;

    public void Appear()
    {
        buyButton.SetActive(false);
        Show();
    }

    public void Appear(SocialNetworkScript sn, StoreProductsTypes type)
    {
        socialNetwork = sn;
        product = type;
        buyButton.SetActive(true);
        Show();
    }

    void Show()
    {
        gameObject.SetActive(true);
        // Killing the running tween first stops a Disappear still in progress from deactivating
        // the panel after it has reappeared.
        GetComponent<CanvasGroup>().DOKill();
        GetComponent<CanvasGroup>().DOFade(1, 0.2f);
    }

    public void Disappear()
    {
        GetComponent<CanvasGroup>().DOKill();
        GetComponent<CanvasGroup>().DOFade(0, 0.2f).OnComplete(() => { gameObject.SetActive(false); });
    }

    public void BuyPremium()
    {
        // Uses the network and product from the last two-argument Appear; before one is made,
        // these are null and TapperBoost.
        ShopsAndMenus.Instance.purchaser.BuyConsumableUpdate(product, socialNetwork);
    }
}
