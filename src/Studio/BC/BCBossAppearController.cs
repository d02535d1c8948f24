/*
 * Shows a boss fish through a Fish-type BCDynamicImage, makes the root and fish images opaque, and
 * picks the title texture for the current language. SetData then restarts a one-second timer,
 * after which Update lowers both images' alpha by 0.05 each frame until the root is transparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UiParticles;
using Studio.BC;
using Studio;

namespace Studio.BC
{
    public class BCBossAppearController : MonoBehaviour
    {
        public Image RootImage;
        public Image FishImage;

        public Texture vnTexture;
        public Texture enTexture;
        public UiParticles.UiParticles TextBossMaterial;
        private bool isHiding = false;
        void Update()
        {
            if (isHiding)
            {
                // Only RootImage's alpha gates the fade. Both images were set to full opacity
                // together, so they fade in step, taking about 20 frames from 1.
                if (RootImage.color.a > 0)
                {
                    RootImage.color -= new Color(0, 0, 0, 0.05f);
                    FishImage.color -= new Color(0, 0, 0, 0.05f);
                }
            }
        }

        public void SetData(string asset)
        {
            isHiding = false;
            var fishTr = gameObject.transform.Find("Fish").gameObject.transform.GetChild(0);
            fishTr.GetComponent<BCDynamicImage>().Type = EnumDynamicImageType.Fish;
            // Loads the asset into the BCDynamicImage on the first child of the "Fish" object.
            fishTr.GetComponent<BCDynamicImage>().SetImage(asset);

            RootImage.color = new Color(1, 1, 1, 1);
            FishImage.color = new Color(1, 1, 1, 1);

            if (BCConfig.Api.M_Language == "vn")
            {
                TextBossMaterial.material.mainTexture = vnTexture;
            }
            else
            {
                TextBossMaterial.material.mainTexture = enTexture;
            }

            // Cancels a pending timer from an earlier call, so a repeated call gets a full second
            // before fading starts.
            StopAllCoroutines();
            StartCoroutine(HideFishImage());
        }

        IEnumerator HideFishImage()
        {
            yield return new WaitForSeconds(1);
            isHiding = true;
        }
    }
}
