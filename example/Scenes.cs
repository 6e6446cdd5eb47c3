// The scenes: for each scene name the scripts load, a builder that creates the objects, with the
// components and children that the scripts look up, as the game's scene files would.
using System;
using UnityEngine;
using UnityEngine.UI;
using static WallBreaker.Example.Host;

namespace WallBreaker.Example
{
    public static partial class Scenes
    {
        public static readonly string[] MenuScenes = { "Skill", "Point", "Mask", "Pet", "Shop", "CashShop", "Box", "Setting", "Coupon" };

        public static void Register()
        {
            Prefabs.Register();
            RegisterPlay();
            RegisterGrowth();
            RegisterSettings();
            Engine.RegisterScene("Loading", Loading);
            Engine.RegisterScene("Menu", Menu);
            Engine.RegisterScene("Ban", Ban);
            Engine.RegisterScene("ForceUpdate", () => Obj("ForceUpdate").AddComponent<ForceUpdate>());
            // Cartoon0 before the first map, then one after each map: the shipped map table has three.
            for (int i = 0; i <= 3; i++) Engine.RegisterScene("Cartoon" + i, Cartoon);
        }

        public static void Loading()
        {
            LocalizeManager localize = Add<LocalizeManager>("LocalizeManager");
            LoadingManager loading = Blanks(Add<LoadingManager>("LoadingManager"));
            loading.localizeManager = localize;

            GameManager game = Add<GameManager>("GameManager");
            game.loadingManager = loading;
            GameObject alert = Obj("_alert", game.transform, false);
            Set(game, "_alert", alert);
            Set(game, "_alertMsg", Label("_alertMsg", alert.transform));
            Button("AlertOk", alert.transform, () => { alert.SetActive(false); game.AlertEnd(); });
            GameObject error = Obj("errorAlert", game.transform, false);
            Set(game, "errorAlert", error);
            Set(game, "errorAlertLoading", Label("errorAlertLoading", error.transform));
            game.tutorialGetSkill = Obj("tutorialGetSkill", game.transform, false);
            game.tutorialGetSkill.AddComponent<Animator>();
            game.tutorialGetSkillCoinText = Label("tutorialGetSkillCoinText", game.tutorialGetSkill.transform).gameObject;
            game.tutorialGetPoint = Obj("tutorialGetPoint", game.transform, false);
            game.tutorialGetPoint.AddComponent<Animator>();
            Blanks(game);
            // Each hint's button goes on with the step that GameManager gives that hint.
            GameObject[] hints = { game.tutorialGetSkill, game.tutorialGetSkill, game.tutorialUpgradeSkill, game.tutorialMenuHelp, game.tutorialMainHelp, game.tutorialUpgradePoint };
            for (int i = 0; i < hints.Length; i++)
            {
                int step = i;
                Button("TutorialNext" + step, hints[step].transform, () => game.TutorialGetSkillNext(step));
            }

            Add<LastLoadingManager>("LastLoadingManager").Manager = loading;
            Add<ObjectPoolManager>("ObjectPoolManager");
            Add<GooglePlayManager>("GooglePlayManager");
            Add<LanguageManager>("LanguageManager");
        }

        public static void Menu()
        {
            GameObject canvas = Obj("MenuCanvas");
            Menu menu = canvas.AddComponent<Menu>();
            MenuManager manager = Add<MenuManager>("MenuManager", canvas.transform);
            GameObject swiper = Row(manager.transform);
            for (int i = 0; i < Map.TotalMaps; i++)
            {
                Button item = Button("Map" + i, swiper.transform);
                item.gameObject.AddComponent<RectTransform>();
                StoryList list = item.gameObject.AddComponent<StoryList>();
                Set(list, "MapIndex", i);
                Blanks(list);
            }
            for (int i = 0; i < 2; i++)
            {
                Button item = Button("More" + i, swiper.transform);
                item.gameObject.AddComponent<RectTransform>();
                item.gameObject.AddComponent<MenuList>();
            }
            Set(manager, "btnLeft", Button("BtnLeft", canvas.transform, manager.GoLeft));
            Set(manager, "btnRight", Button("BtnRight", canvas.transform, manager.GoRight));
            GameObject exit = Obj("exitAlert", canvas.transform, false);
            Set(manager, "exitAlert", exit);
            Button("ExitOk", exit.transform, manager.Exit);
            Button("ExitCancel", exit.transform, () => exit.SetActive(false));
            Blanks(manager);
            Label("ChallengeLabel", Button("BtnChallenge", canvas.transform, manager.GoChallenge).transform).gameObject.AddComponent<LocalizeString>().index = 3;
            LocalizeImage logo = Add<LocalizeImage>("Logo", canvas.transform);
            logo.gameObject.AddComponent<Image>();
            logo.sprites = Array.ConvertAll(Languages, l => Sprite.Create("logo_" + l));
            foreach (string scene in MenuScenes) Button("Btn" + scene, canvas.transform, () => menu.GoScene(scene));
        }

        public static void Ban()
        {
            Text label = Label("BanDeviceId", Obj("BanCanvas").transform);
            label.gameObject.AddComponent<BanDeviceId>();
            GoLoadingSceneBtn retry = Add<GoLoadingSceneBtn>("Retry", label.transform.parent);
            retry.gameObject.AddComponent<Image>();
            retry.gameObject.AddComponent<Button>().onClick.AddListener(retry.GoLoadingScene);
        }

        // The pages of a map's story: each page's button shows the next; the last leads to "Stage".
        public static void Cartoon()
        {
            GameObject cartoon = Obj("Cartoon");
            for (int i = 0; i < 3; i++) Button("Page" + i, cartoon.transform);
            cartoon.AddComponent<Cartoon>();
        }
    }
}
