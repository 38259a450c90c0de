// Scene 0 of the game, built in code: the objects, components and field values that Unity would load
// from the scene file. Art is blank placeholder sprites; one-character sprite names show in the camera's
// text view.
using BelreZa.Animation;
using BelreZa.Board;
using BelreZa.Board.Border;
using BelreZa.Controllers;
using BelreZa.Controllers.Dialogs;
using BelreZa.Effect;
using BelreZa.Model.Settings;
using BelreZa.UI;
using BelreZa.UI.Header;
using BelreZa.UI.SelectLevel;
using BelreZa.Utils;
using BelreZa.Utils.i18n;
using System.Collections.Generic;
using UnityEngine;

namespace BelreZa.Example
{
    /// <summary>
    /// Builds scene 0: a phone's portrait screen (720 x 1280, a 5.625 x 10 world view) with the main menu
    /// at Y 0 (off-screen at 11), level selection off-screen at Y -11 (on-screen at 0), the board at the
    /// centre, and the df GUI under one root. The scene file's event bindings are the Click += lines.
    /// </summary>
    public static class Scene0
    {
        /// <summary>
        /// Ten digit sprites, where index i is the sprite named by digit i. Every NumberDrawer made
        /// by Digits gets a reference to this array, so Build fills it before any Digits call.
        /// </summary>
        private static Sprite[] digitSprites;

        /// <summary>
        /// The one font every Label gets. It is set at the start of Build so that each label made
        /// later receives it.
        /// </summary>
        private static dfFont font;

        /// <summary>
        /// Holds the logo entries. AtlasItem adds to it, so it must be created before those calls.
        /// </summary>
        private static dfAtlas atlas;

        /// <summary>
        /// Build's order matters: the shared statics come first, then the camera, the analytics
        /// object that the menu's Start uses, and the menu before the game. Wiring happens only
        /// once both the controller and its objects exist. The analytics check shows that Build can
        /// run again on a scene reload.
        /// </summary>
        public static void Build()
        {
            // Each digit sprite is 0.25 x 0.4 world units.
            digitSprites = new Sprite[10];
            for (int i = 0; i < 10; i++)
            {
                digitSprites[i] = new Sprite(i.ToString(), new Vector2(0.25f, 0.4f));
            }
            font = new dfFont();
            font.CharWidth = 16;
            atlas = new dfAtlas();
            // Two entries of the same height, 400 x 120 and 460 x 120. The logo control below
            // starts on "logo" with a matching 400 x 120 size.
            AtlasItem("logo", 400, 120);
            AtlasItem("logo_ru", 460, 120);

            // The MainCamera tag is what lets Camera.main find this camera. At z -10 it sits in
            // front of everything built at z 0.
            GameObject cameraObject = Obj("Main Camera", null, 0, 0);
            cameraObject.tag = "MainCamera";
            cameraObject.transform.position = new Vector3(0, 0, -10);
            Camera camera = cameraObject.AddComponent<Camera>();
            // An orthographic size of 5 shows 10 world units of height. At 720 x 1280 the width is
            // 10 * 720 / 1280 = 5.625, the size given to the background fader. In the console that
            // width gives 5 * 2 * 0.5625 / 0.25 = 22.5, truncated to a 22-column frame.
            camera.orthographicSize = 5;

            // Kept across reloads by DontDestroyOnLoad: made only when the scene is first loaded, so one
            // session spans the reloads. Made before the menu, whose Start logs through it.
            if (GameObject.FindGameObjectWithTag(Tags.GOOGLE_ANALYTICS_TAG) == null)
            {
                // Tagged places the object at the world origin with the analytics tag, which the
                // check above looks for on the next load.
                GameObject analytics = Tagged("Analytics", Tags.GOOGLE_ANALYTICS_TAG);
                analytics.AddComponent<GoogleAnalyticsV3>();
                analytics.AddComponent<AnalyticsController>();
            }

            // The sound controller gets its click and swipe clips here. Its AudioSource is added
            // first, on the same object.
            GameObject sound = Obj("Sound", null, 0, 0);
            sound.AddComponent<AudioSource>();
            SoundController soundController = sound.AddComponent<SoundController>();
            soundController.clickSound = new AudioClip("click");
            soundController.swipeSound = new AudioClip("swipe");

            GameObject music = Obj("Music", null, 0, 0);
            music.AddComponent<AudioSource>();
            music.AddComponent<MusicController>();

            // These two carry no fields, only their tags from Tags.
            Tagged("Ads", Tags.ADS_CONTROLLER_TAG).AddComponent<AdsController>();
            Tagged("SwipeRecognizer", Tags.SWIPE_RECOGNIZER_TAG).AddComponent<SwipeRecognizer>();

            // The menu updates before the game, so that Android's back key on the menu quits before
            // the game's own back check reloads the scene.
            MainMenuController mainMenu = Tagged("MainMenuController", Tags.MAIN_MENU_CONTROLLER_TAG).AddComponent<MainMenuController>();
            // The store controller's dialog fields are filled at the end of Build, once the df
            // panels exist.
            GameController game = Tagged("GameController", Tags.GAME_CONTROLLER_TAG).AddComponent<GameController>();
            StoreController store = Tagged("Store", Tags.STORE_CONTROLLER_TAG).AddComponent<StoreController>();

            // The win dialog's controller gets this effects controller later.
            EffectsController effects = Obj("Effects", null, 0, 0).AddComponent<EffectsController>();
            GameObject winEffect = Tagged("WinEffect", Tags.EFFECT_WIN_TAG);
            WinEffectBehaviour winEffectBehaviour = winEffect.AddComponent<WinEffectBehaviour>();
            winEffectBehaviour.particleSystems = new ParticleSystem[2];
            for (int i = 0; i < 2; i++)
            {
                // The two particle children sit at x = i * 2 - 1, so at -1 and 1, both 2 units
                // above the win effect.
                GameObject particles = Obj("Particles" + (i + 1), winEffect.transform, i * 2 - 1, 2);
                winEffectBehaviour.particleSystems[i] = particles.AddComponent<ParticleSystem>();
                particles.AddComponent<ParticleSystemRenderer>();
                particles.AddComponent<ParticleLayerController>();
            }

            // Main menu: its sprites scroll with it.
            GameObject menu = Obj("MainMenu", null, 0, 0);
            // Play is 2 x 1 at 0, -1.5 under the menu, with a collider of the same size. A tap at
            // its centre therefore lands inside the collider.
            SpriteRenderer play = SpriteObj("Play", menu.transform, 0, -1.5f, new Sprite("P", new Vector2(2, 1)), 1);
            play.gameObject.tag = Tags.UI_PLAY_BUTTON_TAG;
            play.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
            // The cat sits 1.5 above the menu's centre. Its eyelash animators are children at plus
            // and minus 0.4, 0.3 from the cat.
            SpriteRenderer cat = SpriteObj("Cat", menu.transform, 0, 1.5f, new Sprite("C", new Vector2(2, 2)), 1);
            cat.gameObject.AddComponent<Animator>();
            MainMenuCatAnimationControllerAnim catAnimation = cat.gameObject.AddComponent<MainMenuCatAnimationControllerAnim>();
            catAnimation.eyelashesAnimators = new Animator[]
            {
                Obj("EyelashLeft", cat.transform, -0.4f, 0.3f).AddComponent<Animator>(),
                Obj("EyelashRight", cat.transform, 0.4f, 0.3f).AddComponent<Animator>()
            };

            // Level selection: SelectLevelController builds its pages when Play enables it.
            GameObject selectLevel = Obj("SelectLevel", null, 0, -11);
            // The controller sits 0.5 above the SelectLevel root and is disabled here. Its pages
            // are therefore not built while the menu is showing.
            GameObject selectLevelObject = Obj("SelectLevelController", selectLevel.transform, 0, 0.5f);
            selectLevelObject.tag = Tags.SELECT_LEVEL_CONTROLLER_TAG;
            SelectLevelController selectLevelController = selectLevelObject.AddComponent<SelectLevelController>();
            selectLevelController.enabled = false;
            selectLevelController.pageCount = 9;
            selectLevelController.pagePaddings = 0.5f;
            selectLevelController.gridSize = new IntVector2(3, 4);
            // The page prefab starts with an empty item list and 0.25 paddings.
            GameObject pagePrefab = EngineHost.CreatePrefab("LevelPage");
            SelectLevelPage page = pagePrefab.AddComponent<SelectLevelPage>();
            page.items = new List<SelectLevelItem>();
            page.paddings = new Vector2(0.25f, 0.25f);
            selectLevelController.levelPagePref = pagePrefab;
            selectLevelController.levelItemPref = LevelItemPrefab();
            // The page indicator sits 3.75 below the level selection's centre and uses the "-" and
            // "o" sprites.
            PageIndicatorController pageIndicator = Obj("PageIndicator", selectLevel.transform, 0, -3.75f).AddComponent<PageIndicatorController>();
            pageIndicator.indicatorBackgroundSrpite = new Sprite("-", new Vector2(0.25f, 0.25f));
            pageIndicator.activeIndicatorSrpite = new Sprite("o", new Vector2(0.25f, 0.25f));
            pageIndicator.padding = 0.25f;
            selectLevelController.pageIndicatorController = pageIndicator;

            // The fader covers the whole 5.625 x 10 view. Its sorting order of -1 puts it behind
            // every other sprite here, which use 0 or more.
            SpriteRenderer fader = SpriteObj("BackgroundFader", null, 0, 0, new Sprite("background", new Vector2(5.625f, 10)), -1);
            SceneScrollerController sceneScroller = Tagged("SceneScroller", Tags.SCENE_SCROLLER_CONTROLLER_TAG).AddComponent<SceneScrollerController>();
            sceneScroller.mainMenu = menu;
            sceneScroller.mainMenuStatePositions = new Vector2(0, 11);
            sceneScroller.selectLevel = selectLevel;
            sceneScroller.selectLevelStatePositions = new Vector2(0, -11);
            sceneScroller.backgroundFader = fader.gameObject;
            // The scroll takes 0.8 s. That is well within the two seconds (60 frames at 1/30 s)
            // the console runs after each command, so the new screen is settled when it is
            // printed.
            sceneScroller.scrollTime = 0.8f;

            // The board: cells under objectives under pieces; a 7 x 7 board (any board) is 3.5 wide, so that
            // a win shows its dialog within the two seconds after the swipe.
            GameObject board = Tagged("Board", Tags.BOARD_TAG);
            BoardDrawer boardDrawer = board.AddComponent<BoardDrawer>();
            BorderDrawer borderDrawer = board.AddComponent<BorderDrawer>();
            // With 0.5 cells and no paddings, 7 cells span 7 * 0.5 = 3.5 units, inside the
            // 5.625-wide view.
            boardDrawer.maxBoardSize = new IntVector2(7, 7);
            boardDrawer.paddings = Vector2.zero;
            Vector2 cellSize = new Vector2(0.5f, 0.5f);
            // Sorting orders stack the board: cells and borders at 0, objectives, obstacles and
            // holes at 1, pieces at 2.
            boardDrawer.cellPrefabs = new GameObject[] { Prefab("Cell", new Sprite(".", cellSize), 0) };
            // Unlike the other board sprites, the objective sprite takes a third vector argument.
            GameObject objective = Prefab("Objective", new Sprite("F", cellSize, new Vector2(0.5f, 0)), 1);
            objective.AddComponent<Animator>();
            objective.AddComponent<ObjectiveBehavior>();
            boardDrawer.objectivePrefabs = new GameObject[] { objective };
            GameObject piece = Prefab("Piece", new Sprite("S", cellSize), 2);
            piece.AddComponent<Animator>();
            piece.AddComponent<TargetBehavior>();
            boardDrawer.targetPrefabs = new GameObject[] { piece };
            boardDrawer.obstaclePrefabs = new GameObject[] { Prefab("Obstacle", new Sprite("#", cellSize), 1) };
            boardDrawer.holePrefabs = new GameObject[] { Prefab("Hole", new Sprite("O", cellSize), 1) };
            // There are six border prefabs, "border_0" to "border_5", all at cell size and order
            // 0.
            borderDrawer.borderPrefabs = new GameObject[6];
            for (int i = 0; i < 6; i++)
            {
                borderDrawer.borderPrefabs[i] = Prefab("Border" + i, new Sprite("border_" + i, cellSize), 0);
            }

            SwipeTutorialController tutorial = Tagged("SwipeTutorial", Tags.SWIPE_TUTORIAL_CONTROLLER_TAG).AddComponent<SwipeTutorialController>();
            // The cursor's order of 5 draws it above the pieces at 2.
            tutorial.cursorPrefab = Prefab("Cursor", new Sprite("@", new Vector2(0.5f, 0.5f)), 5);

            // Tips: the arrows in a row at the bottom, the highlight just below the arrow, the button
            // at the bottom right with its count.
            TipsController tips = Tagged("Tips", Tags.TIPS_CONTROLLER_TAG).AddComponent<TipsController>();
            // At 1.9, -4.6 the button lies inside the view's half-width of 2.8125 and half-height
            // of 5, near the bottom right corner. Its 1 x 0.8 collider is larger than the 0.5
            // sprite.
            SpriteRenderer tipsButton = SpriteObj("TipsButton", null, 1.9f, -4.6f, new Sprite("?", new Vector2(0.5f, 0.5f)), 1);
            tipsButton.gameObject.tag = Tags.UI_TIPS_BUTTON_TAG;
            tipsButton.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1, 0.8f);
            tips.tipsButton = tipsButton.gameObject;
            // The count digits sit 0.35 to the right of the button's centre, as its child.
            tips.tipsCountLabel = Digits("TipsCount", tipsButton.transform, 0.35f, 0, 1);
            // The panel starts at -2.5, -3.5. Its maximum width of 5 stays under the view's 5.625.
            tips.tipsPanel = Obj("TipsPanel", null, -2.5f, -3.5f);
            GameObject arrow = Prefab("Arrow", new Sprite(">", new Vector2(1, 1)), 0);
            // The highlight is an inactive child one unit below the arrow prefab's centre. It is
            // cloned with each arrow.
            SpriteObj("Highlight", arrow.transform, 0, -1, new Sprite("*", new Vector2(0.5f, 0.5f)), 1).gameObject.SetActive(false);
            tips.arrowPrefab = arrow;
            tips.maxTipPanelWidth = 5;

            // The df GUI.
            Transform ui = Obj("UI Root", null, 0, 0).transform;

            // Only the logo and hint get their own Size here. Every other df control keeps Df's or
            // Label's size.
            dfSprite logo = Df<dfSprite>("Logo", ui, 1);
            logo.SpriteName = "logo";
            logo.Atlas = atlas;
            logo.Size = new Vector2(400, 120);
            logo.gameObject.AddComponent<SpriteLocalizer>();
            // The hint's 240 x 40 size replaces the 400 x 40 size that Label gives.
            dfLabel hint = Label("HintLabel", ui, "Tap Play", "Нажмите «Играть», чтобы начать");
            hint.Size = new Vector2(240, 40);
            hint.gameObject.AddComponent<dfAutoScaleText>();
            dfButton achievements = Button("AchievementsButton", ui, "mm_achievements", "");
            achievements.Click += mainMenu.OnAchievementsClick;
            dfButton rating = Button("RatingButton", ui, "mm_rating", "");
            rating.Click += mainMenu.OnRatingClick;
            dfButton musicButton = Button("MusicButton", ui, "mm_music", "");
            // The music and sound buttons each handle their own click through a behaviour added to
            // themselves, not through the menu.
            musicButton.Click += musicButton.gameObject.AddComponent<MusicSettingsButtonBehavior>().OnChangeState;
            dfButton soundButton = Button("SoundButton", ui, "mm_sound", "");
            soundButton.Click += soundButton.gameObject.AddComponent<SoundSettingsButtonBehavior>().OnChangeState;
            // Both menu arrays share one array, so a change to one changes the other. Fades with 1
            // starts each element visible.
            mainMenu.animatableElementsForSelectLevel = new dfControl[] { logo, hint, achievements, rating, musicButton, soundButton };
            mainMenu.animatableElementsForGame = mainMenu.animatableElementsForSelectLevel;
            foreach (dfControl element in mainMenu.animatableElementsForSelectLevel)
            {
                Fades(element, 1);
            }
            // The loading panel starts inactive, so neither it nor its label is listed or
            // clickable.
            dfPanel loading = Df<dfPanel>("LoadingPanel", ui, 1);
            Label("LoadingLabel", loading.transform, "Loading...", "Загрузка...");
            loading.gameObject.SetActive(false);
            mainMenu.loadingPanel = loading.gameObject;

            dfLabel selectLevelLabel = Label("SelectLevelLabel", ui, "Select a level", "Выберите уровень");
            dfButton back = Button("BackButton", ui, "back", "");
            back.Click += selectLevelController.OnMainMenu;
            // The shows and hides arrays are also one shared array.
            selectLevelController.showsAnimatableElements = new dfControl[] { selectLevelLabel, back };
            selectLevelController.hidesAnimatableElements = selectLevelController.showsAnimatableElements;
            // At opacity 0 the label and back button fail IsSeen in the console. "click
            // BackButton" reports nothing on screen until a "show" tween raises their opacity.
            Fades(selectLevelLabel, 0);
            Fades(back, 0);

            // The header: the level, the swipes left on the energy bar, the stars along it.
            dfPanel header = Df<dfPanel>("Header", ui, 0);
            HeaderPanelController headerPanel = header.gameObject.AddComponent<HeaderPanelController>();
            // A null Russian text means the level label gets no LabelLocalizer.
            headerPanel.levelIdLabel = Label("LevelLabel", header.transform, "", null);
            headerPanel.swipesCounterLabel = Label("SwipesLabel", header.transform, "Swipes", "Ходы");
            dfProgressBar energy = Df<dfProgressBar>("EnergyBar", header.transform, 1);
            // The bar is 300 x 30, and its stars controller reads from this same bar.
            energy.Size = new Vector2(300, 30);
            StarsController stars = energy.gameObject.AddComponent<StarsController>();
            stars.energyProgressBar = energy;
            stars.stars = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                dfSprite star = Df<dfSprite>("Star" + (i + 1), energy.transform, 1);
                star.SpriteName = "star";
                stars.stars[i] = star.gameObject;
            }
            headerPanel.starsController = stars;
            // The pause button hangs off the UI root, not the header, so it needs its own Fades
            // call.
            dfButton pause = Button("PauseButton", ui, "pause", "");
            pause.Click += game.OnPauseGame;
            Fades(header, 0);
            Fades(pause, 0);
            game.headerPanel = headerPanel;
            game.animatableElements = new dfControl[] { header, pause };

            // The dialogs, inactive until the game shows them.
            dfPanel pauseDialog = Dialog("PauseDialog", ui, "show", 0, 1);
            Label("PauseLabel", pauseDialog.transform, "Pause", "Пауза");
            // Resume shares OnPauseGame with the header's pause button.
            Button("ResumeButton", pauseDialog.transform, "play", "").Click += game.OnPauseGame;
            GameButtons(pauseDialog, game, false);
            game.uiPauseDialog = pauseDialog.gameObject;

            // The win dialog's stars are df sprites in the dialog. The header's stars are separate
            // df sprites under the energy bar.
            dfPanel winDialog = Dialog("WinDialog", ui, "show", 0, 1);
            Label("WinLabel", winDialog.transform, "Level complete!", "Уровень пройден!");
            WinDialogController win = winDialog.gameObject.AddComponent<WinDialogController>();
            win.stars = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                dfSprite star = Df<dfSprite>("WinStar" + (i + 1), winDialog.transform, 1);
                star.SpriteName = "star";
                win.stars[i] = star.gameObject;
            }
            win.effectsController = effects;
            GameButtons(winDialog, game, true);
            game.uiWinDialog = winDialog.gameObject;

            dfPanel loseDialog = Dialog("LoseDialog", ui, "show", 0, 1);
            Label("LoseLabel", loseDialog.transform, "Level failed", "Уровень не пройден");
            GameButtons(loseDialog, game, false);
            game.uiLoseDialog = loseDialog.gameObject;

            // The tutorial dialogs use "hide" from 1 to 0, so they start fully opaque though
            // inactive.
            dfPanel tutorialDialog = Dialog("TutorialDialog", ui, "hide", 1, 0);
            Label("TutorialLabel", tutorialDialog.transform, "Swipe: every piece slides until it stops", "Проведите пальцем: все фигурки скользят до упора");
            Button("TutorialButton", tutorialDialog.transform, "ok", "").Click += game.OnTutorialClick;
            game.uiTutorialDialog = tutorialDialog.gameObject;

            dfPanel tipsTutorialDialog = Dialog("TipsTutorialDialog", ui, "hide", 1, 0);
            Label("TipsTutorialLabel", tipsTutorialDialog.transform, "Stuck? Tap ? for the way", "Не выходит? Нажмите ? и узнайте путь");
            Button("TipsTutorialButton", tipsTutorialDialog.transform, "ok", "").Click += game.OnTipsTutorialClick;
            game.uiTipsTutorialDialog = tipsTutorialDialog.gameObject;

            // The store and the dialog that shows what was received.
            dfPanel storeDialog = Df<dfPanel>("StoreDialog", ui, 1);
            Label("StoreLabel", storeDialog.transform, "Get tips", "Подсказки");
            Button("StoreBackButton", storeDialog.transform, "back", "").Click += store.OnBackButtonClick;
            // All three pack buttons share the "store_pack" sprite and differ only in their text
            // and handler.
            Button("Buy10Button", storeDialog.transform, "store_pack", "10").Click += store.OnBuyTenTipsButtonClick;
            Button("Buy25Button", storeDialog.transform, "store_pack", "25").Click += store.OnBuyTwentyFiveTipsButtonClick;
            Button("Buy80Button", storeDialog.transform, "store_pack", "80").Click += store.OnBuyEightyTipsButtonClick;
            Button("VideoButton", storeDialog.transform, "store_video", "+1").Click += store.OnTapJoyTipsButtonClick;
            storeDialog.gameObject.SetActive(false);
            store.storeDialog = storeDialog;
            dfPanel received = Df<dfPanel>("ReceivedDialog", ui, 1);
            // The received message label is handed to the store, together with its starting text.
            store.receiveTipsMessage = Label("ReceivedMessage", received.transform, "You got 0 tips", "Получено подсказок: 0");
            Button("ReceivedBackButton", received.transform, "ok", "").Click += store.OnReceiveTipsDialogBackButtonClick;
            received.gameObject.SetActive(false);
            store.receiveTipsDialog = received;
        }

        /// <summary>
        /// The tile prefab: a collider, the background (a locked tile shows "X"), the number and, below it,
        /// the stars ("1" to "3"; none for 0).
        /// </summary>
        private static GameObject LevelItemPrefab()
        {
            // The collider and background are both 1.5 x 1.5.
            Vector2 size = new Vector2(1.5f, 1.5f);
            GameObject item = EngineHost.CreatePrefab("LevelItem");
            item.AddComponent<BoxCollider2D>().size = size;
            SelectLevelItem levelItem = item.AddComponent<SelectLevelItem>();
            levelItem.defaultBackgroundSprite = new Sprite("tile", size);
            levelItem.lockBackgroundSprite = new Sprite("X", size);
            levelItem.background = SpriteObj("Background", item.transform, 0, 0, levelItem.defaultBackgroundSprite, 0);
            // Four star sprites: index 0 is "stars_0", and indices 1 to 3 are named by their
            // digit. The star object starts on index 0.
            levelItem.starSprites = new Sprite[4];
            levelItem.starSprites[0] = new Sprite("stars_0", new Vector2(1, 0.4f));
            for (int i = 1; i < 4; i++)
            {
                levelItem.starSprites[i] = new Sprite(i.ToString(), new Vector2(1, 0.4f));
            }
            levelItem.star = SpriteObj("Star", item.transform, 0, -0.5f, levelItem.starSprites[0], 1);
            // The number at the tile centre has order 2, above the star at 1 and the background at
            // 0.
            levelItem.levelNumberDrawer = Digits("Number", item.transform, 0, 0, 2);
            return item;
        }

        /// <summary>
        /// The Replay, Levels and Home buttons of a game dialog (and Next in the win dialog).
        /// </summary>
        private static void GameButtons(dfPanel dialog, GameController game, bool next)
        {
            // Only the win dialog gets Next, and it becomes the dialog's first button child.
            if (next)
            {
                Button("NextButton", dialog.transform, "next", "").Click += game.OnNextLevel;
            }
            Button("ReplayButton", dialog.transform, "replay", "").Click += game.OnReplay;
            Button("LevelsButton", dialog.transform, "levels", "").Click += game.OnLevels;
            Button("HomeButton", dialog.transform, "home", "").Click += game.OnHome;
        }

        /// <summary>
        /// Parenting comes before localPosition, so x and y are relative to the parent, or to the
        /// world when parent is null. z is always 0.
        /// </summary>
        private static GameObject Obj(string name, Transform parent, float x, float y)
        {
            GameObject gameObject = new GameObject(name);
            if (parent != null)
            {
                gameObject.transform.parent = parent;
            }
            gameObject.transform.localPosition = new Vector3(x, y, 0);
            return gameObject;
        }

        /// <summary>
        /// Every tagged object sits at the world origin with no parent.
        /// </summary>
        private static GameObject Tagged(string name, string tag)
        {
            GameObject gameObject = Obj(name, null, 0, 0);
            gameObject.tag = tag;
            return gameObject;
        }

        /// <summary>
        /// The sprite's name and size come from the caller. Only the sorting order is set here.
        /// </summary>
        private static SpriteRenderer SpriteObj(string name, Transform parent, float x, float y, Sprite sprite, int order)
        {
            SpriteRenderer renderer = Obj(name, parent, x, y).AddComponent<SpriteRenderer>();
            renderer.sprite = sprite;
            renderer.sortingOrder = order;
            return renderer;
        }

        /// <summary>
        /// Prefabs come from EngineHost.CreatePrefab, unlike scene objects made with new
        /// GameObject.
        /// </summary>
        private static GameObject Prefab(string name, Sprite sprite, int order)
        {
            GameObject prefab = EngineHost.CreatePrefab(name);
            SpriteRenderer renderer = prefab.AddComponent<SpriteRenderer>();
            renderer.sprite = sprite;
            renderer.sortingOrder = order;
            return prefab;
        }

        /// <summary>
        /// The drawer gets the shared digit array, the "UI" sorting layer and the given order.
        /// </summary>
        private static NumberDrawer Digits(string name, Transform parent, float x, float y, int order)
        {
            NumberDrawer number = Obj(name, parent, x, y).AddComponent<NumberDrawer>();
            number.digitSprites = digitSprites;
            number.sortingLayer = "UI";
            number.sortingOrder = order;
            return number;
        }

        /// <summary>
        /// Each entry records only a name and a pixel size.
        /// </summary>
        private static void AtlasItem(string name, float width, float height)
        {
            dfAtlas.ItemInfo item = new dfAtlas.ItemInfo();
            item.name = name;
            item.sizeInPixels = new Vector2(width, height);
            atlas.Items.Add(item);
        }

        /// <summary>
        /// Opacity is set right after the component is added. Callers such as Fades and Dialog may
        /// set it again.
        /// </summary>
        private static T Df<T>(string name, Transform parent, float opacity) where T : dfControl
        {
            T control = Obj(name, parent, 0, 0).AddComponent<T>();
            control.Opacity = opacity;
            return control;
        }

        /// <summary>
        /// Buttons always start at opacity 1.
        /// </summary>
        private static dfButton Button(string name, Transform parent, string sprite, string text)
        {
            dfButton button = Df<dfButton>(name, parent, 1);
            button.BackgroundSprite = sprite;
            button.Text = text;
            return button;
        }

        /// <summary>
        /// A label in the one font; with a Russian text it also gets a LabelLocalizer.
        /// </summary>
        private static dfLabel Label(string name, Transform parent, string text, string ruText)
        {
            // Every label gets the shared font and a 400 x 40 size, which callers may override
            // afterwards.
            dfLabel label = Df<dfLabel>(name, parent, 1);
            label.Font = font;
            label.Text = text;
            label.Size = new Vector2(400, 40);
            if (ruText != null)
            {
                label.gameObject.AddComponent<LabelLocalizer>().ruText = ruText;
            }
            return label;
        }

        /// <summary>
        /// Each tween lasts 0.5 s and targets the control it is added to.
        /// </summary>
        private static dfTweenFloat AddTween(dfControl control, string name, float from, float to)
        {
            dfTweenFloat tween = control.gameObject.AddComponent<dfTweenFloat>();
            tween.TweenName = name;
            tween.StartValue = from;
            tween.EndValue = to;
            tween.Length = 0.5f;
            tween.Target = control;
            return tween;
        }

        /// <summary>
        /// The "hide" and "show" tweens that the controllers play; the control starts at the given
        /// opacity.
        /// </summary>
        private static void Fades(dfControl control, float opacity)
        {
            // Each control gets two tweens, "hide" from 1 to 0 and "show" from 0 to 1. The opacity
            // is set after both, so the starting value is independent of either tween.
            AddTween(control, "hide", 1, 0);
            AddTween(control, "show", 0, 1);
            control.Opacity = opacity;
        }

        /// <summary>
        /// A dialog panel, inactive, with the one tween that shows or hides it.
        /// </summary>
        private static dfPanel Dialog(string name, Transform parent, string tweenName, float from, float to)
        {
            // The starting opacity is the tween's start value. For a "show" dialog that is 0, for
            // a "hide" dialog 1.
            dfPanel dialog = Df<dfPanel>(name, parent, from);
            AddTween(dialog, tweenName, from, to);
            dialog.gameObject.SetActive(false);
            return dialog;
        }
    }
}
