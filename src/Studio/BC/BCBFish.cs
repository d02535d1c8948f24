/*
 * Boss fish set up from a BossFishInfo.
 */
namespace Studio.BC
{
    /// <summary>
    /// A boss fish.
    /// </summary>
    public class BCBFish : BCFish
    {
        public void Init(BossFishInfo bossFishInfo, float speed, bool isSpecial)
        {
            // FishId and IsBoss are set before the inner Init runs, and HasItem after it; HasItem
            // is true only for a positive ItemId.
            FishId = bossFishInfo.FishId;
            IsBoss = true;
            Init(bossFishInfo.FishKind, speed, false);
            HasItem = bossFishInfo.ItemId > 0;
        }
    }
}
