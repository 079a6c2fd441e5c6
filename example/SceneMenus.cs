// The scene's menus and rewards (part of the scene, see Scene.cs): ship-select screen and its coin
// store, achievements banner, daily quests, options and credits, tutorial, and the billing manager.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public static partial class Scene
{
    /// <summary>
    /// Build calls this after BuildCanvas and before WireGameController. It hangs panels on
    /// mainCanvas and reads coinText, the eject and weapon buttons, the turn markers, rocketMaster,
    /// deathBox and GameCoinPurchaseMenu. It also sets the statics WireGameController reads.
    /// </summary>
    internal static void BuildMenus()
    {
        // Stretches a UI object over its parent.
        GameObject Full(GameObject go)
        {
            // Anchors at the parent's corners with a zero sizeDelta make the rect exactly the
            // parent's, overriding whatever size Ui gave it.
            var rt = (RectTransform)go.transform;
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.sizeDelta = Vector2.zero;
            rt.anchoredPosition = Vector2.zero;
            return go;
        }

        // Ship-select screen: its own canvas, since ShipSelect hides the main canvas.
        GameObject shipSelect = Full(Ui("ShipSelectUI", null, active: false));
        Add<Canvas>(shipSelect);
        shipSelectUI = shipSelect;
        shipSelectCoinText = Label("ShipSelectCoinText", shipSelect.transform, "0", 0f, 900f);
        GameObject shipCoinMenu = Ui("ShipSelectCoinPurchaseMenu", shipSelect.transform, 0f, 0f, 1000f, 1400f);
        // This menu's SelectorManager is given the ship-select coin label; the billing manager
        // gets the same menu further down.
        Add<SelectorManager>(shipCoinMenu).coinText = shipSelectCoinText;
        // Starts hidden. Its close button reaches GameController through
        // closeNoConnectionShipSelect.
        noConnectionShipSelect = Ui("NoConnectionShipSelect", shipSelect.transform, 0f, 0f, 900f, 600f, false);
        Add<Image>(noConnectionShipSelect).sprite = Art("NoConnectionShipSelect");
        Label("NoConnectionShipSelectText", noConnectionShipSelect.transform, "NO CONNECTION", 0f, 100f);
        closeNoConnectionShipSelect = Btn("NoConnectionShipSelectCloseButton", noConnectionShipSelect.transform, 0f, -200f, "CLOSE");

        // Achievement banner: its own canvas, so it plays over the game and the ship-select screen.
        GameObject achVideo = Full(Ui("AchievementVideo", null));
        // Sorting order 10 draws this canvas over canvases with a lower order.
        Add<Canvas>(achVideo).sortingOrder = 10;
        ScriptVideoOnRawImage achScript = Add<ScriptVideoOnRawImage>(achVideo);
        Add<VideoPlayer>(achVideo);
        // The root stays active while each banner part starts hidden.
        achScript.image = Add<RawImage>(Ui("AchievementVideoImage", achVideo.transform, 0f, 600f, 512f, 512f, false));
        achScript.achievementUI = Img("AchievementBanner", achVideo.transform, 0f, 300f, 1000f, 240f, false).gameObject;
        achScript.achievementTextUI = Label("AchievementText", achVideo.transform, "", 60f, 320f, false).gameObject;
        achScript.coinIcon = Img("AchievementCoinIcon", achVideo.transform, 300f, 260f, 60f, 60f, false).gameObject;
        achScript.rewardValue = Label("AchievementRewardValue", achVideo.transform, "", 400f, 260f, false).gameObject;
        achScript.achievementImageObject = Img("AchievementIcon", achVideo.transform, -380f, 300f, 160f, 160f, false).gameObject;
        achScript.achievementIcons = new Sprite[16];
        // Sixteen icons named with two digits from 01 to 16: i 0 gives AchievementIcon01 and i 15
        // gives AchievementIcon16.
        for (int i = 0; i < 16; i++)
        {
            achScript.achievementIcons[i] = Art("AchievementIcon" + (i + 1).ToString("00"));
        }
        achScript.coinText_mainGame = coinText;
        achScript.coinText_shipSelect = shipSelectCoinText;
        Add<AchievementController>(Obj("AchievementManager"));

        // Options menu (also the pause menu), with credits.
        GameObject options = Full(Ui("OptionsMenu", mainCanvas));
        Add<Image>(options).sprite = Art("OptionsMenu");
        OptionsMenu opts = Add<OptionsMenu>(options);
        opts.masterMusicMixer = musicMixer;
        opts.gameController = gameControllerObject;
        opts.settingsHeaderText = Label("SettingsHeaderText", options.transform, "SETTINGS", 0f, 800f);
        opts.masterVolume = Add<Slider>(Ui("MasterVolumeSlider", options.transform, 0f, 500f, 700f, 60f));
        // Each percent label is a child of its slider at x 450, beyond the slider's right edge at
        // 350, since the slider is 700 wide.
        opts.masterSliderPercent = Label("MasterVolumePercent", opts.masterVolume.transform, "", 450f, 0f);
        opts.musicVolume = Add<Slider>(Ui("MusicVolumeSlider", options.transform, 0f, 300f, 700f, 60f));
        opts.musicSliderPercent = Label("MusicVolumePercent", opts.musicVolume.transform, "", 450f, 0f);
        opts.sfxVolume = Add<Slider>(Ui("SFXVolumeSlider", options.transform, 0f, 100f, 700f, 60f));
        opts.sfxSliderPercent = Label("SFXVolumePercent", opts.sfxVolume.transform, "", 450f, 0f);
        opts.tutorialEnable = Btn("TutorialEnableButton", options.transform, 0f, -100f, "TUTORIAL");
        // The check mark is a child of the tutorial button, 150 to the right of its centre.
        opts.tutorialCheck = Img("TutorialCheck", opts.tutorialEnable.transform, 150f, 0f, 60f, 60f).gameObject;
        opts.OptionsMenuCloseButton = Btn("OptionsMenuCloseButton", options.transform, 0f, -700f, "CLOSE").gameObject;
        opts.OptionsMenuCreditsButton = Btn("OptionsMenuCreditsButton", options.transform, 0f, -400f, "CREDITS").gameObject;
        // The credits back button starts hidden, as does CreditsUI below.
        opts.OptionsMenuCreditsCloseButton = Btn("OptionsMenuCreditsCloseButton", options.transform, 0f, -700f, "BACK", false).gameObject;
        GameObject credits = Ui("CreditsUI", options.transform, 0f, 0f, 900f, 1200f, false);
        Add<Image>(credits).sprite = Art("CreditsUI");
        // The container is 2400 high inside the 1200-high credits frame, and CreditsScroller is
        // handed its RectTransform.
        GameObject creditsContainer = Ui("CreditsContainer", credits.transform, 0f, 274f, 900f, 2400f);
        Label("CreditsText", creditsContainer.transform, "CREDITS");
        Add<CreditsScroller>(credits).creditsContainer = (RectTransform)creditsContainer.transform;
        opts.CreditsUI = credits;

        // Daily quests: the panel with three rows (row [2] is the completed background).
        GameObject questUI = Full(Ui("DailyQuestUI", mainCanvas));
        Add<Image>(questUI).sprite = Art("DailyQuestUI");
        Label("DailyQuestHeaderText", questUI.transform, "DAILY QUESTS", 0f, 800f);
        var titles = new Text[3];
        var descs = new Text[3];
        var rewards = new Text[3];
        var progress = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            // Rows are DailyQuest00 to DailyQuest02 at y 400, 50 and -300. Each row's children are
            // RowBG, CoinIcon and a hidden CompletedBG, then the four labels, which keeps
            // CompletedBG at index 2.
            string n = "DailyQuest0" + i;
            GameObject row = Ui(n + "Row", questUI.transform, 0f, 400f - i * 350f, 1000f, 300f);
            Img(n + "RowBG", row.transform, 0f, 0f, 1000f, 300f);
            Img(n + "CoinIcon", row.transform, 300f, -80f, 60f, 60f);
            Img(n + "CompletedBG", row.transform, 0f, 0f, 1000f, 300f, false);
            titles[i] = Label(n + "TitleText", row.transform, "", 0f, 100f);
            descs[i] = Label(n + "DescriptionText", row.transform, "", 0f, 20f);
            rewards[i] = Label(n + "RewardText", row.transform, "", 400f, -80f);
            progress[i] = Label(n + "ProgressText", row.transform, "", -300f, -80f);
        }
        // Kept in a static because WireGameController hands it to GameController.
        closeDailyQuestButton = Btn("DailyQuestCloseButton", questUI.transform, 0f, -700f, "CLOSE");

        // Quest completion screen, child order fixed by DailyQuestController.
        GameObject questDone = Full(Ui("DailyQuestCompleteUI", mainCanvas, active: false));
        Img("DailyQuestCompleteDarken", questDone.transform, 0f, 0f, Screen.width, Screen.height);
        Img("DailyQuestCompleteFrame", questDone.transform, 0f, 0f, 1000f, 1200f);
        Img("DailyQuestCompleteHeader", questDone.transform, 0f, 500f, 1000f, 200f);
        Label("DailyQuestCompleteHeaderText", questDone.transform, "QUEST COMPLETE", 0f, 500f);
        Btn("DailyQuestCompleteCloseButton", questDone.transform, 0f, -500f, "CLOSE", false);
        GameObject questDonePanel = Ui("DailyQuestCompletePanel", questDone.transform, 0f, 0f, 900f, 800f);
        // The panel carries the VideoPlayer, and its video image also becomes the controller's
        // questCompleteImage.
        Add<VideoPlayer>(questDonePanel);
        Img("DailyQuestCompleteStamp", questDonePanel.transform, 300f, 250f, 200f, 200f, false);
        RawImage questVideoImage = Add<RawImage>(Ui("DailyQuestCompleteVideoImage", questDonePanel.transform, 0f, 150f, 512f, 512f, false));
        Label("DailyQuestCompleteTitleText", questDonePanel.transform, "", 0f, 100f, false);
        Label("DailyQuestCompleteDescriptionText", questDonePanel.transform, "", 0f, 0f, false);
        Label("DailyQuestCompleteRewardText", questDonePanel.transform, "", 0f, -100f, false);
        Label("DailyQuestCompleteProgressText", questDonePanel.transform, "", 0f, -200f, false);

        // The controller sits on its own root object and gets each row's four labels through
        // separate fields.
        DailyQuestController quests = Add<DailyQuestController>(Obj("DailyQuestManager"));
        quests.questCompleteImage = questVideoImage;
        quests.mainDailyQuestUI = questUI;
        quests.dailyQuest00TitleText = titles[0];
        quests.dailyQuest00DescriptionText = descs[0];
        quests.dailyQuest00RewardText = rewards[0];
        quests.dailyQuest00ProgressText = progress[0];
        quests.dailyQuest01TitleText = titles[1];
        quests.dailyQuest01DescriptionText = descs[1];
        quests.dailyQuest01RewardText = rewards[1];
        quests.dailyQuest01ProgressText = progress[1];
        quests.dailyQuest02TitleText = titles[2];
        quests.dailyQuest02DescriptionText = descs[2];
        quests.dailyQuest02RewardText = rewards[2];
        quests.dailyQuest02ProgressText = progress[2];
        quests.dailyQuestCompleteUI = questDone;
        quests.coinText = coinText;

        // Tutorial, inactive until Play opens it; [0] is the darken overlay.
        GameObject tutorial = Full(Ui("TutorialUI", mainCanvas, active: false));
        tutorialUI = tutorial;
        // The darken overlay is the first child: 80 percent opaque black, hidden at first.
        Img("TutorialDarken", tutorial.transform, 0f, 0f, Screen.width, Screen.height, false).color = new Color(0f, 0f, 0f, 0.8f);
        TutorialController tut = Add<TutorialController>(tutorial);
        tut.rocketMaster = rocketMaster;
        tut.deathbox = deathBox.gameObject;
        // A fully stretched image with alpha 0 is invisible, but its Image still gives touches a
        // target.
        tut.clickInterrupt = Full(Img("TutorialClickInterrupt", tutorial.transform).gameObject);
        tut.clickInterrupt.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
        tut.tutorialFinger = Img("TutorialFinger", tutorial.transform, 450f, -230f, 120f, 160f).gameObject;
        // The text background and the text itself start hidden.
        tut.tutorialTextBG = Img("TutorialTextBG", tutorial.transform, 0f, 600f, 1000f, 300f, false);
        tut.tutorialText = Label("TutorialText", tutorial.transform, "", 0f, 600f, false);
        tut.ejectButton = ejectButton;
        tut.attackButton = weaponButton;
        tut.uiTurnAnchor = uiTurnAnchor;
        tut.uiShipRotate = uiShipRotate;
        // The resume countdown starts hidden and holds a filled circle and a "3" label.
        tut.resumeCountdownUI = Ui("TutorialResumeCountdown", tutorial.transform, 0f, 0f, 300f, 300f, false);
        Image tutCircle = Img("TutorialCountdownCircle", tut.resumeCountdownUI.transform, 0f, 0f, 300f, 300f);
        tutCircle.type = Image.Type.Filled;
        Label("TutorialCountdownText", tut.resumeCountdownUI.transform, "3");
        // Hidden at first. Anchoring both corners at (0.5, 0) makes its anchoredPosition of (0,
        // 120) count from the bottom centre of the tutorial panel rather than from its centre.
        Button endTut = Btn("TutorialEndButton", tutorial.transform, 0f, 120f, "SKIP TUTORIAL", false);
        ((RectTransform)endTut.transform).anchorMin = new Vector2(0.5f, 0f);
        ((RectTransform)endTut.transform).anchorMax = new Vector2(0.5f, 0f);
        tut.endTutorialButton = endTut.gameObject;

        // Billing manager: routes purchases to the open coin store.
        IAPManager iap = Add<IAPManager>(Obj("IAPManager"));
        iap.gameController = gameControllerObject;
        iap.shipSelectCoinPurchaseMenu = shipCoinMenu;
        iap.inGameCoinPurchaseMenu = Objects["GameCoinPurchaseMenu"];
    }
}
