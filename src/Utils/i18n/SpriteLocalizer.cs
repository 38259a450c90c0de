/*
 * On a system whose language name begins with "ru", switches the dfSprite on this object to the
 * atlas entry named like its current sprite plus "_ru", then resizes it to that entry's pixel
 * size.
 */
using UnityEngine;

namespace BelreZa.Utils.i18n
{
    public class SpriteLocalizer :MonoBehaviour
    {

        void Awake()
        {
            if (!Application.systemLanguage.ToString().ToLower().StartsWith("ru"))
            {
                return;
            }

            dfSprite sprite = GetComponent<dfSprite>();
            string spriteName = sprite.SpriteName;
            string localizableSpriteName= spriteName + "_ru";

            sprite.SpriteName = localizableSpriteName;

            dfAtlas atlas = sprite.Atlas;

            // If no atlas item has that name, the sprite name is still changed but Size keeps its
            // old value.
            foreach (dfAtlas.ItemInfo item in atlas.Items)
            {
                if (item.name.Equals(localizableSpriteName))
                {
                    sprite.Size = item.sizeInPixels;

                    break;
                }
            }
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }

}
