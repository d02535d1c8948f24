/*
 * Fills one dropdown with fish IDs from the cached config and another with fish path keys, then
 * spawns the chosen fish on the chosen path through the battle controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
  public class BCFishTesting : MonoBehaviour
  {
    public Dropdown FishDropDown;
    public Dropdown FishPathDropDown;
    void Start()
    {
      if (_listFish == null)
      {
        _listFish = new List<string>();
      }
      _listFish.Clear();
      FishDropDown.ClearOptions();
      foreach (var id in BCCache.Api.DataConfig.M_ListFishID)
      {
        _listFish.Add($"Fish {id}");
      }
      FishDropDown.AddOptions(_listFish);

      if (_listPath == null)
      {
        _listPath = new List<string>();
      }
      _listPath.Clear();
      FishPathDropDown.ClearOptions();
      foreach (var fishPath in BCConfig.Api.M_FishPathData.Data)
      {
        _listPath.Add($"FishPath {fishPath.Key}");
      }
      FishPathDropDown.AddOptions(_listPath);
    }

    public void InstanceFish()
    {
      // Remove(0, 5) strips the "Fish " prefix added in Start, and Remove(0, 9) strips "FishPath
      // ". For example, "Fish 12" becomes "12".
      var fishKind = FishDropDown.options[FishDropDown.value].text.Remove(0, 5);
      var pathKind = FishPathDropDown.options[FishPathDropDown.value].text.Remove(0, 9);
      DebugX.Log(fishKind + "; " + pathKind);
      // Path keys above 500 use the parade spawn, which takes the fish as a number. Other keys
      // pass the fish ID text unchanged.
      if (pathKind.ToInt(0) > 500)
      {
        BCBattleController.Api.SpawnParadeFishTesting(fishKind.ToInt(), pathKind.ToInt());
      }
      else
      {
        BCBattleController.Api.SpawnFishTesting(fishKind, pathKind.ToInt());
      }
    }

    /// <summary>
    /// Leaves the test screen by hiding the "BattleTest" view and showing "Central".
    /// </summary>
    public void Back()
    {
      BCViewHelper.Api.Battle.Hide("BattleTest", false);
      BCViewHelper.Api.Main.Show("Central", null, true);
    }

    List<string> _listFish;
    List<string> _listPath;
  }
}
