using Studio.BC;
using UnityEngine;

/// <summary>
/// The lobby screen ("Central"): the player's info and the buttons to the lobby features.
/// </summary>
public class BCCentralView : MonoBehaviour
{
    public BCAvatarView PlayerInfo;

    public void ShowCardPuzzleButton(bool isShow)
    {
        // TODO: lobby
    }

    public void ShowTreasureWheelButton(bool isShow)
    {
        // TODO: lobby
    }

    public void ShowLixiButton(bool isShow)
    {
        // TODO: lobby
    }
}
