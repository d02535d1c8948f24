/*
 * Fills in the fish's id and its item and mini-game flags from the server info, then runs the base
 * fish setup.
 */
using UnityEngine;

namespace Studio.BC
{
  public class BCNFish : BCFish
  {
    private FishInfo _fishInfo;

    public void Init(FishInfo fishInfo, float speed, bool isScaleDistance)
    {
      FishId = fishInfo.FishId;
      HasItem = fishInfo.ItemId > 0;
      HasFishGame = fishInfo.FishGameId > 0;
      Init(fishInfo.FishKind, speed, isScaleDistance);
      _fishInfo = fishInfo;
    }
  }
}
