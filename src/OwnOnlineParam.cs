/*
 * Plain containers for online parameters. OwnOnlineParam groups a state string, two
 * CombineGameMenuItem icon lists and a ClodeController array, and OnlineString holds one
 * ad-parameter string.
 */
using UnityEngine;

class OwnOnlineParam
{
    public string gameState;

    public CombineGameMenuItem[] bigIcon;
    public CombineGameMenuItem[] smallIcon;

    public ClodeController[] waterpark;
};

class CombineGameMenuItem
{

    public string id { get; set; }
    public string name { get; set; }
    public string type { get; set; }
    public string state { get; set; }
    public string sort { get; set; }
    public string tag { get; set; }
    public string des { get; set; }
    public string icon { get; set; }
}

class OnlineString
{
    public string insertADParam;
}  
