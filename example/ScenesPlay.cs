// The play scenes: the story stages (time attack and break-the-door), the stage list, and the parts the
// challenge shares with them (MainManager, controls, skills, pets).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static WallBreaker.Example.Host;

namespace WallBreaker.Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Main builds one attack object named "Attack_" + code for each entry, with its skillname
        /// set to the code. It then looks up "Attack_onepunch" and "Attack_daggerstorm" by name, so
        /// removing or renaming either code makes Find return null and the GetComponent call throw.
        /// </summary>
        public static readonly string[] SkillCodes = { "downattack", "dash", "step", "split", "tornado", "deathmark", "daggerstorm", "rift", "golem", "blackhole", "onepunch", "laser", "skyfall", "poisoncloud", "baldo", "firewalk", "hellhound" };

        /// <summary>
        /// Both Timeattack and BreakDoor go to StoryPlay, and the flag picks the mode. The Story
        /// name reuses the Menu builder.
        /// </summary>
        public static void RegisterPlay()
        {
            Engine.RegisterScene("Stage", Stage);
            Engine.RegisterScene("Story", Menu);
            Engine.RegisterScene("Timeattack", () => StoryPlay(true));
            Engine.RegisterScene("BreakDoor", () => StoryPlay(false));
            Engine.RegisterScene("Challenge", Challenge);
            Engine.RegisterScene("MainChallenge", MainChallenge);
        }

        // A numbered list (stages, challenge levels) with its item template and the go button.
        private static TManager Levels<TManager, TItem>(string scene, string itemName, out Transform canvas) where TManager : SwiperManagerBase where TItem : SwiperListBase
        {
            // A Menu component on the canvas gives the back button its GoScene call.
            canvas = Obj(scene + "Canvas").transform;
            Menu menu = canvas.gameObject.AddComponent<Menu>();
            // The manager's GameObject takes the type's name, for example "StageManager" when
            // Stage calls this.
            TManager manager = Add<TManager>(typeof(TManager).Name, canvas);
            Row(manager.transform);
            // The item template is built once, and it gets a RectTransform and a Text before the
            // TItem component is added to it.
            Set(manager, "swiperListBase", Engine.BuildAsset(() =>
            {
                GameObject item = Obj(itemName);
                item.AddComponent<RectTransform>();
                item.AddComponent<Text>();
                return item.AddComponent<TItem>();
            }));
            Button go = Button("btnGo", canvas);
            Set(manager, "btnGo", go);
            Set(manager, "btnGoText", Label("btnGoText", go.transform, "GO"));
            // The back button of every list goes to the "Menu" scene.
            Button("BtnBack", canvas, () => menu.GoScene("Menu"));
            // The manager is returned unfinished, so a caller can hand it more members before
            // calling Blanks. Stage passes it on at once, while Challenge first adds a title and a
            // warning panel.
            return manager;
        }

        public static void Stage()
        {
            Blanks(Levels<StageManager, StageList>("Stage", "StageItem", out Transform canvas));
        }

        // The part of a play scene that MainManager drives: character, attacks, keys, skill effects, panels.
        public static MainManager Main(Transform canvas)
        {
            // This Menu is what the clear, fail and pause buttons below use to change scene.
            Menu menu = canvas.gameObject.AddComponent<Menu>();
            // Every attack, key and skill-effect object below is parented under this root object,
            // beside the MainManager that receives them.
            GameObject root = Obj("Main");
            root.AddComponent<Animator>();
            MainManager main = root.AddComponent<MainManager>();
            GameObject character = Obj("Character", root.transform);
            character.AddComponent<Rigidbody2D>();
            character.AddComponent<SpriteRenderer>();
            character.AddComponent<Char>();
            // Fragments is a child of the character, so it moves with it.
            Obj("Fragments", character.transform).AddComponent<GenFragment>();
            Set(main, "mask", Add<SpriteRenderer>("mask", character.transform));
            // The normal attack gets an empty skill name; each skill attack gets its code.
            Attack("NormalAttack", root.transform, string.Empty);
            // For example, "dash" gives an object named "Attack_dash" whose skillname is "dash".
            foreach (string code in SkillCodes) Attack("Attack_" + code, root.transform, code);
            // These lookups depend on the loop above having created the named children first. The
            // dagger member receives a one-element array.
            Set(main, "onepun", root.transform.Find("Attack_onepunch").GetComponent<Attack>());
            Set(main, "dagger", new[] { root.transform.Find("Attack_daggerstorm").GetComponent<Attack>() });

            GameObject keys = Obj("keyWrap", root.transform, false);
            Set(main, "keyWrap", keys);
            // The dir values -1 and 1 are stored on each key's BtnMove, one for left and one for
            // right.
            Set(main, "keyLeft", Key("keyLeft", keys.transform, -1));
            Set(main, "keyRight", Key("keyRight", keys.transform, 1));
            // The skill button is built once as a template with a 1.5 by 1.5 collider, an inner
            // sprite and two cooldown children.
            Set(main, "btnSkill", Engine.BuildAsset(() =>
            {
                GameObject button = Obj("btnSkill");
                button.AddComponent<SpriteRenderer>();
                button.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
                BtnSkill skill = button.AddComponent<BtnSkill>();
                skill.inner = Add<SpriteRenderer>("inner", button.transform);
                Set(skill, "cooldown", Obj("cooldown", button.transform, false));
                Set(skill, "cooldown_in", Obj("cooldown_in", button.transform));
                return skill;
            }));
            Set(main, "tornado", Engine.BuildAsset(Prefabs.Tornado));
            Set(main, "boom", Engine.BuildAsset(Prefabs.Boom));
            Set(main, "fireWalkUnit", Engine.BuildAsset(Prefabs.FireWalkUnit));

            PosionCloud cloud = Add<PosionCloud>("poisonCloud", root.transform);
            // This makes four child clouds, named cloud0 to cloud3, each with an Animator and a
            // CloudUnit.
            for (int i = 0; i < 4; i++) Obj("cloud" + i, cloud.transform, false).AddComponent<Animator>().gameObject.AddComponent<CloudUnit>();
            Set(main, "poisonCloud", cloud);
            GameObject hound = Obj("hellHoundObj", root.transform, false);
            // MainManager receives the hound's Animator component, not its GameObject; the
            // HellHound component and an AudioSource child sit on the same object.
            Set(main, "hellHoundObj", hound.AddComponent<Animator>());
            hound.AddComponent<HellHound>();
            Add<AudioSource>("waguwagu", hound.transform);
            Set(main, "baldoEffectAnim", Add<Animator>("baldoEffectAnim", root.transform, false));
            GameObject hole = Obj("blackhole", root.transform, false);
            hole.AddComponent<Blackhole>();
            Set(main, "blackhole", hole);

            GameObject ready = Obj("ReadyPanel", canvas);
            Set(main, "uiStartTitle", Label("uiStartTitle", ready.transform));
            Set(main, "uiStartText", Label("uiStartText", ready.transform));
            // The ready button hides its panel before calling OnClickReady.
            Button("BtnReady", ready.transform, () => { ready.SetActive(false); main.OnClickReady(); });
            Set(main, "uiTitle", Label("uiTitle", canvas));

            // Story clear panel: its back button goes to Stage, its skill button goes to the Skill
            // scene, and next and retry call into MainManager.
            GameObject clear = Obj("uiClearStory", canvas, false);
            Set(main, "uiClearStory", clear);
            Set(main, "uiClearStoryTitle", Label("uiClearStoryTitle", clear.transform));
            Set(main, "uiClearStoryGetCoinText", Label("uiClearStoryGetCoinText", clear.transform));
            // The cash label starts its text at "0".
            Set(main, "uiClearStoryGetCashText", Label("uiClearStoryGetCashText", clear.transform, "0"));
            Set(main, "uiClearStoryBtnBack", Button("BtnClearBack", clear.transform, () => menu.GoScene("Stage")).gameObject);
            Set(main, "uiClearStoryBtnCharactor", Button("BtnClearSkill", clear.transform, () => menu.GoScene("Skill")).gameObject);
            Button("BtnNext", clear.transform, main.OnClickNextGameStory);
            Button("BtnClearRetry", clear.transform, main.OnClickRetry);

            // Story fail panel: retry restarts the stage, and back returns to the Stage list.
            GameObject fail = Obj("uiFailStory", canvas, false);
            Set(main, "uiFailStory", fail);
            Set(main, "uiFailStoryTitle", Label("uiFailStoryTitle", fail.transform));
            Button("BtnFailRetry", fail.transform, main.OnClickRetry);
            Button("BtnFailBack", fail.transform, () => menu.GoScene("Stage"));

            // Challenge clear panel: two sub-panels, for a box obtained or not, each with its own
            // next button calling OnClickNextChallenge. Its menu button goes to "Menu" rather than
            // to Stage.
            GameObject clearChallenge = Obj("uiClearChallenge", canvas, false);
            Set(main, "uiClearChallenge", clearChallenge);
            Set(main, "uiClearChallengeTitle", Label("uiClearChallengeTitle", clearChallenge.transform));
            GameObject withBox = Obj("uiClearChallengeWhenObtainBox", clearChallenge.transform, false);
            Set(main, "uiClearChallengeWhenObtainBox", withBox);
            Set(main, "uiClearChallengeBoxName", Label("uiClearChallengeBoxName", withBox.transform));
            Set(main, "uiClearChallengeBoxInfo", Label("uiClearChallengeBoxInfo", withBox.transform));
            Set(main, "uiClearChallengeBoxIcon", Add<Image>("uiClearChallengeBoxIcon", withBox.transform));
            Set(main, "uiClearChallengeWhenObtainBoxNextBtn", Button("BtnNextChallenge", withBox.transform, main.OnClickNextChallenge).gameObject);
            GameObject noBox = Obj("uiClearChallengeWhenNoneObtainBox", clearChallenge.transform, false);
            Set(main, "uiClearChallengeWhenNoneObtainBox", noBox);
            Set(main, "uiClearChallengeWhenNoneObtainBoxNextBtn", Button("BtnNextChallengeNoBox", noBox.transform, main.OnClickNextChallenge).gameObject);
            Button("BtnChallengeMenu", clearChallenge.transform, () => menu.GoScene("Menu"));

            // Challenge fail panel: unlike the story fail panel, its back button goes to "Menu".
            GameObject failChallenge = Obj("uiFailChallenge", canvas, false);
            Set(main, "uiFailChallenge", failChallenge);
            Set(main, "uiFailChallengeTitle", Label("uiFailChallengeTitle", failChallenge.transform));
            Button("BtnChallengeRetry", failChallenge.transform, main.OnClickRetry);
            Button("BtnChallengeBack", failChallenge.transform, () => menu.GoScene("Menu"));

            // Pause panel: play resumes through OnClickPlay, and give-up calls the Menu's
            // BackInMain.
            GameObject pause = Obj("uiBackMenu", canvas, false);
            Set(main, "uiBackMenu", pause);
            Button("BtnPlay", pause.transform, main.OnClickPlay);
            Button("BtnGiveUp", pause.transform, menu.BackInMain);
            // Called only after every member of main above has been handed over.
            Blanks(main);

            PetIngameManager pets = Add<PetIngameManager>("Pets");
            // The order of the pets fixes their indices: 0 is Bocksu, 1 is Gamegi and 2 is Muckbo.
            // The lines below rely on these indices.
            pets.petObjs = new[] { Pet<Pet_Bocksu>("Bocksu", pets.transform), Pet<Pet_Gamegi>("Gamegi", pets.transform), Pet<Pet_Muckbo>("Muckbo", pets.transform) };
            Pet_Muckbo muckbo = pets.petObjs[2].GetComponent<Pet_Muckbo>();
            muckbo.eatRange = Obj("eatRange", muckbo.transform);
            // Muckbo's eat attack carries no skill name.
            muckbo.eatAttack = Attack("eatAttack", muckbo.transform, string.Empty);
            pets.petObjs[1].AddComponent<StateEventClip>().Init("Action", "RandomAction");
            // Bocksu's punch attack starts inactive and is handed to a PartClip as its part.
            Attack punch = Attack("punchAttack", pets.petObjs[0].transform, string.Empty);
            punch.gameObject.SetActive(false);
            PartClip punchClip = pets.petObjs[0].AddComponent<PartClip>();
            punchClip.Init("Dampsirol", "Hide");
            punchClip.part = punch.gameObject;
            Obj("ExitCatcher").AddComponent<CatchExitBox>();
            // Both play scenes call Main and build their mode object on top of what it made.
            return main;
        }

        /// <summary>
        /// Builds an attack with a zero-size BoxCollider2D and the given skill name. It is used for
        /// the normal attack, the skill attacks and the pet attacks.
        /// </summary>
        public static Attack Attack(string name, Transform parent, string skill)
        {
            GameObject go = Obj(name, parent);
            go.AddComponent<BoxCollider2D>().size = Vector2.zero;
            Attack attack = go.AddComponent<Attack>();
            attack.skillname = skill;
            return attack;
        }

        /// <summary>
        /// Builds a move key with a 1.5 by 1.5 collider and a BtnMove that holds its direction.
        /// </summary>
        private static GameObject Key(string name, Transform parent, int dir)
        {
            GameObject key = Obj(name, parent);
            key.AddComponent<SpriteRenderer>();
            key.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
            Set(key.AddComponent<BtnMove>(), "dir", dir);
            return key;
        }

        /// <summary>
        /// Builds a pet with an Animator, a SpriteRenderer, a Rigidbody2D and the PetAction subtype
        /// T.
        /// </summary>
        private static GameObject Pet<T>(string name, Transform parent) where T : PetAction
        {
            GameObject pet = Obj(name, parent, false);
            pet.AddComponent<Animator>();
            pet.AddComponent<SpriteRenderer>();
            pet.AddComponent<Rigidbody2D>();
            pet.AddComponent<T>();
            return pet;
        }

        public static void Challenge()
        {
            ChallengeManager manager = Levels<ChallengeManager, ChallengeList>("Challenge", "LevelItem", out Transform canvas);
            // The title text is fetched from the LocalizeManager by its numeric key.
            Set(manager, "title", Label("title", canvas, LocalizeManager.instance.GetString(3)));
            GameObject warning = Obj("warning", canvas, false);
            Set(manager, "warning", warning);
            Label("warningText", warning.transform, "The box storage is full");
            // The OK button only hides the warning panel.
            Button("WarningOk", warning.transform, () => warning.SetActive(false));
            Blanks(manager);
        }

        /// <summary>
        /// Builds the challenge play scene: first the shared part through Main, then a mode object
        /// whose MainChallengeManager gets the three boss assets 0 to 2 and a score label.
        /// </summary>
        public static void MainChallenge()
        {
            GameObject canvas = Obj("PlayCanvas");
            Main(canvas.transform);
            GameObject mode = Obj("MainChallenge");
            mode.AddComponent<OnEventAudio>();
            mode.AddComponent<Animator>();
            MainChallengeManager manager = mode.AddComponent<MainChallengeManager>();
            Set(manager, "bossArray", new[] { Prefabs.BossAsset(0), Prefabs.BossAsset(1), Prefabs.BossAsset(2) });
            // Unlike the other members, scoretext is assigned directly as a field.
            manager.scoretext = Label("scoretext", mode.transform);
            Blanks(manager);
            mode.AddComponent<DangerClip>();
        }

        /// <summary>
        /// Builds both story modes on top of Main, with a mode object named after the flag. Time
        /// attack disables the mode object's Animator and adds TimeattackManager and TimerClip.
        /// Break-door adds BreakDoorBoxManager, a hintDoor child and DangerClip.
        /// </summary>
        public static void StoryPlay(bool timeattack)
        {
            GameObject canvas = Obj("PlayCanvas");
            Main(canvas.transform);
            GameObject mode = Obj(timeattack ? "Timeattack" : "BreakDoor");
            mode.AddComponent<OnEventAudio>();
            Animator animator = mode.AddComponent<Animator>();
            if (timeattack)
            {
                animator.enabled = false;
                Blanks(mode.AddComponent<TimeattackManager>());
                mode.AddComponent<TimerClip>();
            }
            else
            {
                BreakDoorBoxManager manager = mode.AddComponent<BreakDoorBoxManager>();
                Set(manager, "hintDoor", Obj("hintDoor", mode.transform, false));
                Blanks(manager);
                mode.AddComponent<DangerClip>();
            }
        }
    }
}
