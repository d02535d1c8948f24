using System;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// The black hole a black hole fish leaves. OnUpdateBlackHoldFx runs when it pulls in the fish
    /// within Data.EffectValue of its centre, OnCompleteFx when it is gone.
    /// </summary>
    public class BCBlackHoleFishFxView : MonoBehaviour
    {
        public SpecialFishFxData Data;
        public Action<BCBlackHoleFishFxView> OnUpdateBlackHoldFx;
        public Action<BCBlackHoleFishFxView> OnCompleteFx;

        public void Init(SpecialFishFxData data)
        {
            Data = data;
            // The callbacks are set after Init returns: the pull ends a second later.
            LeanTween.delayedCall(1f, () =>
            {
                OnUpdateBlackHoldFx(this);
                OnCompleteFx(this);
                BCObjectPool.Api.PushEffect(gameObject.name, gameObject);
            });
        }
    }
}
