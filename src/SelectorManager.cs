using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ship-select screen's coin store. IAPManager hands it a confirmed purchase while the ship-select
/// coin menu is open; it grants the coins as GameController does in game (keychain, cloud variable,
/// cloud save), plays the purchase sound and counts the ship-select coin text up.
/// </summary>
public class SelectorManager : MonoBehaviour
{
    public Text coinText;

    private int fromCoins;
    private int toCoins;
    private bool coinStream = false;
    private float streamStartTime = 0;

    void Update()
    {
        if (coinStream)
        {
            float t = (Time.unscaledTime - streamStartTime) / 1.5f;
            coinText.text = Mathf.RoundToInt(Mathf.Lerp(fromCoins, toCoins, t)).ToString();
            if (t >= 1f)
            {
                coinStream = false;
                coinText.text = MetaPlayerVaribles.metaCoins.ToString();
            }
        }
    }

    public void PurchaseConfirmed_A_Coins()
    {
        GrantCoins(150);
    }

    public void PurchaseConfirmed_B_Coins()
    {
        GrantCoins(750);
    }

    public void PurchaseConfirmed_C_Coins()
    {
        GrantCoins(1800);
    }

    public void PurchaseConfirmed_D_Coins()
    {
        GrantCoins(6200);
    }

    public void PurchaseConfirmed_E_Coins()
    {
        GrantCoins(13000);
    }

    private void GrantCoins(int amount)
    {
        SFXController.sfxManager.GetComponent<SFXController>().PlayCoinPurchase();
        fromCoins = MetaPlayerVaribles.metaCoins;
        MetaPlayerVaribles.metaCoins += amount;
        DataManagementScript.DMS_Instance.SetKeychainValue("CoinValue", MetaPlayerVaribles.metaCoins.ToString());
        CloudOnce.CloudVariables.CoinValue = MetaPlayerVaribles.metaCoins;
        toCoins = MetaPlayerVaribles.metaCoins;
        CloudOnce.Cloud.Storage.Save();

        coinStream = true;
        streamStartTime = Time.unscaledTime;
    }
}
