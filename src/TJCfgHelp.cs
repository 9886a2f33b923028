/*
 * Static checks on whether ads or payment may be shown, based on the TJAds tag set, the TJCfg ad
 * switch and the app channel.
 */
using UnityEngine;

public class TJCfgHelp : MonoBehaviour
{
    public static bool TJCfgCanShowAD()
    {
        Debug.Log("TJCfg" + TJCfg.adOpen);
        Debug.Log("TJAds.tags count"+TJAds.tags.Count);

        // A channel tag allows ads outright; any other non-empty tag set defers to TJCfg.adOpen,
        // and an empty set disallows them.
        if (TJAds.tags.Contains(TJAds.Tag.channel))
        {
            Debug.Log("-----------------Tag.channel----------------------");

            return true;
        }
        else if(TJAds.tags.Count >= 1 && !TJAds.tags.Contains(TJAds.Tag.channel))
        {
            Debug.Log("------Tag.no.channel-tags.Count >= 1---------------");
            if (TJCfg.adOpen)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if( TJAds.tags.Count <= 0)
        {
            Debug.Log("------------------tags.Count<=0-------------------");
            return false;
        }
        else
        {
           return false;
        }

    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public static bool TJCfgCanShowPay()
    {
        // Payment is allowed only on the huawei channel.
        if (TJApp.channel.Equals("huawei"))
        {
            return true;
        }
        return false;
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
