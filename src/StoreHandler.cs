/*
 * Adds or removes saved coins through MyPlayerPrefsHandler.Instance.
 */
using UnityEngine;

public class StoreHandler : MonoBehaviour
{
    
    void SetCoins(int coins)
    {
        MyPlayerPrefsHandler.Instance.SetPlayerCoins(coins);
    }

    public int GetCoins()
    {
        return MyPlayerPrefsHandler.Instance.GetPlayerCoins();
    }

    /// <summary>
    /// A status of true adds the coins. False subtracts them but clamps at zero, so 30 coins minus
    /// 50 saves 0 rather than -20.
    /// </summary>
    public void UpdateCoins(int coins,bool status)
    {
        int playerCoins = GetCoins();
        if (status)
        {
            SetCoins(playerCoins + coins);
        }
        else
        {
            if (playerCoins >= coins)
            {
                SetCoins(playerCoins - coins);
            }
            else
            {
                SetCoins(0);
            }
        }
    }
}
