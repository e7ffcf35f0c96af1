/*
 * Name, description, rarity, boosted status and panel color for one item, kept on a component.
 */
using UnityEngine;

public class ItemData : MonoBehaviour
{
    public string name;

    public string info;

    public GameDataParams.Rarity rarity;

    public StatusType status;

    public Color panelColor;
}
