/*
 * One ranking row: position and name texts, plus an optional border object UIRank toggles.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRankItem : MonoBehaviour
{
    public Text TextSort;
    public Text TextName;

    [Header("外边框")]
    public GameObject OutImage;
}
