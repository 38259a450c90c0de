using System;
using UnityEngine;

namespace BelreZa.Utils
{
    /// <summary>
    /// Stateless singleton; reach it through Instance only.
    /// </summary>
    public class UIUtils
    {
        private UIUtils()
        {

        }

        private static readonly UIUtils instance = new UIUtils();

        public static UIUtils Instance { get{ return instance; } }

        
        /**
         * Запустить  встроенную tween-анимацию по ее имени на объекте.
         * Tween-анимация - анимация, созданная с помощью библиотеки dftweenlite
         * Перед этим проинициализировав их компонентом dfTweenComponent
         * 
         * 
         */
        public  void PlayTweenAnimationByName(GameObject gameObject, string tweenName)
        {
            // Only components on this object are searched, not its children.
            dfTweenPlayableBase[] components = gameObject.GetComponents<dfTweenPlayableBase>();
            if (components != null)
            {
                foreach (dfTweenPlayableBase c in components)
                {
                    // Exact, case-sensitive match. Every matching component plays, and an unknown
                    // name does nothing.
                    if (c.TweenName.Equals(tweenName))
                    {
                        c.Play();

                    }
                }
            }
        }

    }

}
