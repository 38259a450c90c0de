/*
 * Drives one level button on the level-select screen: SetLevelId stores and draws the level
 * number, and LockLevel or UnlockLevel switch between a locked look, with star and number hidden,
 * and an open look whose star sprite shows the earned count.
 */
using UnityEngine;

namespace BelreZa.UI.SelectLevel
{
    public class SelectLevelItem : MonoBehaviour
    {
        public SpriteRenderer star;

        public SpriteRenderer background;

        public NumberDrawer levelNumberDrawer;

        public Sprite[] starSprites;

        public Sprite defaultBackgroundSprite;

        public Sprite lockBackgroundSprite;

        public int levelId = 0;

        public bool locked = false;

        private SelectLevelController selectLevelController;

        void Awake()
        {
            // Needs an object with the select-level controller tag to exist when Awake runs;
            // otherwise FindGameObjectWithTag returns null and the GetComponent call throws.
            selectLevelController = GameObject
                    .FindGameObjectWithTag(Tags.SELECT_LEVEL_CONTROLLER_TAG)
                    .GetComponent<SelectLevelController>();

           
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void SetStars(int starsCount)
        {
            // starsCount is used directly as an array index, so it must lie in
            // 0..starSprites.Length-1; for example, showing 3 stars needs at least four sprites.
            this.star.sprite = this.starSprites[starsCount];
        }

        public void SetLevelId(int levelId)
        {
            this.levelId = levelId;
            this.levelNumberDrawer.SetNumber(levelId);
        }

        public void LockLevel()
        {
            this.locked = true;
            this.star.gameObject.SetActive(false);
            this.levelNumberDrawer.gameObject.SetActive(false);
            this.star.sprite = this.starSprites[0];
            this.background.sprite = this.lockBackgroundSprite;
        }

        public void UnlockLevel(int starsCount)
        {
            this.locked = false;
            this.star.gameObject.SetActive(true);
            this.levelNumberDrawer.gameObject.SetActive(true);
            this.SetStars(starsCount);
            this.background.sprite = this.defaultBackgroundSprite;
        }
    }

}
