/*
 * Sets the particle material's texture when the object starts: "vn" gets vnTexture, and every
 * other language gets enTexture.
 */
using UnityEngine;
using UnityEngine.UI;
using UiParticles;
using Studio.BC;
using Studio;

namespace Studio.BC
{
    public class BCFishParadeController : MonoBehaviour
    {
        public Texture vnTexture;
        public Texture enTexture;
        public UiParticles.UiParticles materials;

        void Start()
        {
            if(BCConfig.Api.M_Language == "vn")
            {
                materials.material.mainTexture = vnTexture;
            }
            else
            {
                materials.material.mainTexture = enTexture;
            }
        }
    }
}
