/*
 * Gives the sound manager one lazily created instance. The first Api read builds a "_SoundManager"
 * GameObject carrying this component and marks it DontDestroyOnLoad, so later reads and scene
 * loads reuse it.
 */
using UnityEngine;

namespace Studio.BC
{
    public class BCSound : Studio.Sound.SSoundManager
    {
        private static BCSound _api;
        public BCSound()
        {

        }
        public static BCSound Api
        {
            get
            {
                if (_api == null)
                {
                    GameObject go = new GameObject("_SoundManager");
                    _api = go.AddComponent<BCSound>();
                    GameObject.DontDestroyOnLoad(go);
                }
                return _api;
            }
        }
    }
}
