/*
 * Loads a sprite by asset name into the attached Image and shows a pooled loading indicator while
 * the load is pending. It can also fit the Image to the sprite's aspect ratio. Awake requests the
 * indicator asynchronously, and _isloaded records whether a load is pending so the indicator gets
 * the right visibility whenever it arrives. SetImage and SetFacebookAvatar make the Image
 * transparent, start an asynchronous load, and restore opacity in the callback, disabling the
 * Image when no sprite comes back. CheckAspectRatio is separate and only acts once a sprite is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;
using Studio.BC;
using Studio;

public class BCDynamicImage : MonoBehaviour
{
    public EnumDynamicImageType Type = EnumDynamicImageType.Background;
    public bool IsForceAspecRatio;
    public string AssetName;

    /// <summary>
    /// True when no image load is pending. The indicator callback and the Enable/Disable helpers
    /// read and write it.
    /// </summary>
    private bool _isloaded;
    private GameObject _loadingObject;

    void Awake()
    {
        AddLoadingObject();
    }

    public void SetImage(string assetName, bool isHideOnloading = false, Color? customColor = null, bool _isSetNativeSize = false)
    {
        if (!gameObject.activeSelf) {
            return;
        }

        this.AssetName = assetName;

        // In English, listed titles load a localized variant: asset "x" becomes "x_eng", and the
        // callback's name check compares against that suffixed name.
        if (BCConfig.Api.M_Language == "en" && BCConfig.Api.DynamicImageTitles.Contains(assetName)) {
            this.AssetName += "_eng";
        }

        EnableLoadingObject();
        Image img = this.GetComponent<Image>();
        if (img != null) {
            img.color = new Color(1, 1, 1, 0);
            // The assignment sits inside the condition, so the Image is enabled only for a
            // non-empty name. An empty name ends the call with the indicator hidden.
            if (!(img.enabled = !string.IsNullOrEmpty(AssetName))) {
                DisableLoadingObject();
                DebugX.LogError(this + ":SetImage: asset2d is null or empty !");
                return;
            }

            BCResource.Api.LoadAsset2d(this.Type, this.AssetName, (sprite) => {
                // Drops the result of an earlier SetImage call whose sprite name no longer matches
                // the current AssetName. A null sprite passes this check and reaches the not-found
                // branch below.
                if (sprite != null && AssetName != sprite.name) {
                    return;
                }
                DisableLoadingObject();

                if (img != null) {
                    // customColor, when given, replaces the opaque white used otherwise.
                    img.color = customColor.HasValue ? customColor.Value : new Color(1, 1, 1, 1);
                    if (sprite == null) {
                        img.enabled = false;
                        DebugX.LogError(this + ":SetImage: not found asset2d <" + AssetName + ">");
                        return;
                    }

                    img.sprite = sprite;

                    if (_isSetNativeSize) {
                        img.SetNativeSize();
                    }
                }
            });
        }
    }

    public void SetFacebookAvatar(string assetName)
    {
        if (!gameObject.activeSelf) {
            return;
        }

        this.AssetName = assetName;
        Image img = this.GetComponent<Image>();
        if (img != null) {

            if (!(img.enabled = !string.IsNullOrEmpty(AssetName))) {
                DebugX.LogError(this + ":SetFacebookAvatar: asset2d is null or empty !");
                return;
            }

            img.color = new Color(1, 1, 1, 0);
            BCFacebook.Api.GetAvatar(assetName, (sprite) => {
                // Unity's == reports destroyed objects as null, so a callback that arrives after
                // destruction does nothing.
                if (this == null || img == null) {
                    return;
                }

                img.color = new Color(1, 1, 1, 1);
                if (sprite == null) {
                    img.enabled = false;
                    DebugX.LogError(this + ":SetImage: not found asset2d <" + AssetName + ">");
                    return;
                }

                img.sprite = sprite;
            });
        }
    }

    public void CheckAspectRatio()
    {
        if (!this.IsForceAspecRatio) {
            return;
        }

        Image img = this.GetComponent<Image>();
        if (img != null && img.sprite != null) {
            img.SetNativeSize();
            AspectRatioFitter aspectRatio = this.GetComponent<AspectRatioFitter>();
            if (aspectRatio == null) {
                aspectRatio = this.gameObject.AddComponent<AspectRatioFitter>();
            }
            aspectRatio.aspectMode = AspectRatioFitter.AspectMode.HeightControlsWidth;
            // For example, a 300×150 sprite gives 2, so the width is held at twice the height.
            aspectRatio.aspectRatio = img.sprite.rect.width / img.sprite.rect.height;
        }
    }

    private void AddLoadingObject()
    {
        // Nothing is pending yet, so an indicator that arrives before any SetImage starts hidden.
        _isloaded = true;

        Image img = this.GetComponent<Image>();
        if (img != null) {
            img.color = new Color(1, 1, 1, 0);
        }

        if (_loadingObject == null) {
            // The pooled indicator arrives later. It is parented without keeping world position
            // and placed at the parent's origin with zero size delta.
            BCObjectPool.Api.GetEffectAsync("LoadingImage", (go) => {
                _loadingObject = go;
                _loadingObject.name = "LoadingImage";
                _loadingObject.transform.SetParent(transform, false);
                var rtf = _loadingObject.transform.GetComponent<RectTransform>();
                rtf.sizeDelta = Vector3.zero;
                rtf.anchoredPosition = Vector3.zero;
                rtf.localPosition = Vector3.zero;

                // A SetImage issued before the indicator arrived has cleared _isloaded, so the
                // indicator is shown; otherwise it is hidden and the Image made opaque again.
                if (_isloaded) {
                    _loadingObject.SetActive(false);
                    img.color = new Color(1, 1, 1, 1);
                } else {
                    _loadingObject.SetActive(true);
                }
            });
        }
    }

    private void EnableLoadingObject()
    {
        // The flag is set even if the indicator has not arrived yet, so the Awake callback can
        // apply the state later.
        _isloaded = false;
        if (_loadingObject != null) {
            _loadingObject.SetActive(!_isloaded);
        }
    }

    private void DisableLoadingObject()
    {
        _isloaded = true;
        if (_loadingObject != null) {
            _loadingObject.SetActive(!_isloaded);
        }
    }
}
