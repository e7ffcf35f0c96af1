/*
 * Holds a formation's name, info, rarity and per-player swim type and position; GetPos mirrors a
 * position vertically when not defending.
 */
using UnityEngine;

[System.Serializable]
public struct PlayerData
{
    public GameDataParams.SwimType swimType;

    public Vector2 pos;

    public Vector2 GetPos(bool _deffense = true)
    {
        if (_deffense)
            return pos;
        else
        {
            var _pos = this.pos;
            // Mirrored y on a copy, so the stored pos is unchanged; for example 0.2 becomes 0.8.
            _pos.y = 1f - _pos.y;
            return _pos;
        }
    }
}

public class FormationData : MonoBehaviour
{
    public string name;

    public string info;

    public GameDataParams.Rarity rarity;

    public PlayerData[] playerData = new PlayerData[4];
}
