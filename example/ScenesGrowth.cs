// The growth screens the menu opens: skills, points, masks, pets, the box storage and the shops.
using System;
using UnityEngine;
using UnityEngine.UI;
using static WallBreaker.Example.Host;

namespace WallBreaker.Example
{
    public static partial class Scenes
    {
        public static void RegisterGrowth()
        {
            Engine.RegisterScene("Skill", SkillScene);
            Engine.RegisterScene("Point", PointScene);
            Engine.RegisterScene("Mask", MaskScene);
            Engine.RegisterScene("Pet", PetScene);
            Engine.RegisterScene("Box", BoxScene);
            Engine.RegisterScene("Shop", () => ShopScene(0));
            Engine.RegisterScene("CashShop", () => ShopScene(1));
        }

        // A swiper screen's frame: the manager, its layout row, a back button to the menu.
        private static T Swiper<T>(string scene, out Transform canvas) where T : SwiperManagerBase
        {
            canvas = Obj(scene + "Canvas").transform;
            Menu menu = canvas.gameObject.AddComponent<Menu>();
            T manager = Add<T>(typeof(T).Name, canvas);
            Row(manager.transform);
            Button("BtnBack", canvas, () => menu.GoScene("Menu"));
            return manager;
        }

        // A swiper item template (a prefab): RectTransform, the list script, its serialized children.
        private static T Item<T>(string name) where T : SwiperListBase
        {
            return Engine.BuildAsset(() =>
            {
                GameObject item = Obj(name);
                item.AddComponent<RectTransform>();
                item.AddComponent<Image>();
                item.AddComponent<Button>();
                T list = item.AddComponent<T>();
                Blanks(list);
                item.GetComponent<Button>().onClick.AddListener(list.GoToPoint);
                return list;
            });
        }

        private static Button Action(string name, Transform parent, object target, string field, Action click, string label = null)
        {
            Button button = Button(name, parent, click);
            if (field != null) Set(target, field, button);
            if (label != null) Set(target, label, Label(label, button.transform));
            return button;
        }

        private static GameObject Panel(string name, Transform parent, object target, string field = null)
        {
            GameObject panel = Obj(name, parent, false);
            if (target != null) Set(target, field ?? name, panel);
            Button(name + "Close", panel.transform, () => panel.SetActive(false));
            return panel;
        }

        public static void SkillScene()
        {
            SkillManager manager = Swiper<SkillManager>("Skill", out Transform canvas);
            Set(manager, "swiperListBase", Item<SkillList>("SkillItem"));
            Action("btnBuy", canvas, manager, "btnBuy", manager.ButAndUpgrade, "btnBuyText");
            Set(manager, "btnBuyNeedCoinText", Label("btnBuyNeedCoinText", canvas));
            Action("btnUse", canvas, manager, "btnUse", manager.Use, "btnUseText");
            Button("btnInfo", canvas, manager.OpenInfo);
            Set(manager, "usedSkillGrid", Engine.BuildAsset(() =>
            {
                Button slot = Button("UsedSkill", null);
                slot.gameObject.AddComponent<Animator>();
                Add<Image>("icon", slot.transform);
                Add<Image>("lock", slot.transform);
                return slot;
            }));
            Set(manager, "usedSkillGrids", Add<HorizontalLayoutGroup>("usedSkillGrids", canvas));
            GameObject lockOpen = Panel("LockOpen", canvas, manager);
            Set(manager, "LockOpenNeedMoney", Label("LockOpenNeedMoney", lockOpen.transform));
            Button("BtnLockOpenBuy", lockOpen.transform, manager.LockOpenBuy);
            GameObject info = Panel("InfoParent", canvas, manager);
            Action("InfoBtnBuy", info.transform, manager, "InfoBtnBuy", manager.ButAndUpgrade, "InfoBtnBuyText");
            foreach (string text in new[] { "InfoBtnBuyNeedCoinText", "InfoLevelText", "InfoSkillText", "InfoSkillData" }) Set(manager, text, Label(text, info.transform));
            Set(manager, "InfoLockMark", Add<Image>("InfoLockMark", info.transform));
            Set(manager, "InfoSkillIcon", Add<Image>("InfoSkillIcon", info.transform));
            Blanks(manager);
        }

        public static void PointScene()
        {
            PointManager manager = Swiper<PointManager>("Point", out Transform canvas);
            Transform row = manager.transform.Find("Swiper");
            for (int i = 0; i < 5; i++)
            {
                Button item = Button("Point" + i, row);
                item.gameObject.AddComponent<RectTransform>();
                PointList list = item.gameObject.AddComponent<PointList>();
                Image icon = Add<Image>("skillIcon", item.transform);
                icon.gameObject.AddComponent<CanvasGroup>();
                Set(list, "skillIcon", icon);
                Set(list, "levelText", Label("levelText", item.transform));
                item.onClick.AddListener(list.GoToPoint);
            }
            Action("UpgradePoint1", canvas, manager, "UpgradePoint1", () => manager.ButAndUpgrade(1));
            Action("UpgradePoint10", canvas, manager, "UpgradePoint10", () => manager.ButAndUpgrade(10));
            Set(manager, "remainPoint", Label("remainPoint", canvas));
            Button("BtnPointReset", canvas, manager.OpenPointReset);
            GameObject reset = Panel("PointReset", canvas, manager);
            Set(manager, "ResetText", Label("ResetText", reset.transform));
            Button("BtnPointResetOk", reset.transform, manager.DoPointReset);
            Blanks(manager);
        }

        // The mask and pet screens share their layout: the owned list, use/upgrade/info buttons, the
        // info panel with change-option, remove and disassemble, and their confirm alerts.
        private static void Collection(SwiperManagerBase manager, Transform canvas, Action use, Action upgrade, Action info,
            Action change, Action changeConfirm, Action remove, Action removeConfirm, Action disassembleConfirm)
        {
            Action("btnUse", canvas, manager, "btnUse", use, "btnUseText");
            Action("btnInfo", canvas, manager, "btnInfo", info);
            Set(manager, "countText", Label("countText", canvas));
            GameObject panel = Panel("InfoParent", canvas, manager);
            Button("InfoBtnBuy", panel.transform, upgrade);
            Set(manager, "InfoBtnBuyText", Label("InfoBtnBuyText", panel.transform));
            foreach (string text in new[] { "InfoBtnBuyNeedCoinText", "InfoLevelText", "InfoSkillData", "grade" }) Set(manager, text, Label(text, panel.transform));
            Set(manager, "InfoSkillIcon", Add<Image>("InfoSkillIcon", panel.transform));
            Button("BtnChangeOption", panel.transform, change);
            Button("BtnRemove", panel.transform, remove);
            GameObject changeAlert = Panel("changeOptionConfirmAlert", panel.transform, manager);
            Button("BtnChangeOptionOk", changeAlert.transform, changeConfirm);
            GameObject deleteAlert = Panel("deleteConfirmAlert", panel.transform, manager);
            Button("BtnRemoveOk", deleteAlert.transform, removeConfirm);
            Button("BtnDisassembleOk", deleteAlert.transform, disassembleConfirm);
        }

        public static void MaskScene()
        {
            MaskManager manager = Swiper<MaskManager>("Mask", out Transform canvas);
            Set(manager, "swiperListBase", Item<MaskList>("MaskItem"));
            Button buy = Button("btnBuy", canvas, manager.ButAndUpgrade);
            Set(manager, "btnBuy", buy);
            Set(manager, "btnBuyText", Label("btnBuyText", buy.transform));
            Set(manager, "btnBuyNeedCoinText", Label("btnBuyNeedCoinText", buy.transform));
            Set(manager, "hint", Add<Text>("hint", canvas, false));
            Collection(manager, canvas, manager.Use, manager.ButAndUpgrade, manager.OpenInfo, manager.ChangeOptionBtn,
                manager.OnClickChangeOptionConfirm, manager.OnClickRemove, manager.OnClickRemoveConfirm, manager.OnClickDisassembleConfirm);
            Transform info = canvas.Find("InfoParent");
            foreach (string text in new[] { "InfoBtnChangeText", "InfoBtnChangeNeedTrollTokenText", "InfoBtnChangeNeedTrollTokenAlertText" }) Set(manager, text, Label(text, info));
            Set(manager, "InfoBtnBuy", info.Find("InfoBtnBuy").GetComponent<Button>());
            Set(manager, "InfoLockMark", Add<Image>("InfoLockMark", info, false));
            Set(manager, "usedMask", Add<Image>("usedMask", canvas));
            Blanks(manager);
        }

        public static void PetScene()
        {
            PetManager manager = Swiper<PetManager>("Pet", out Transform canvas);
            Set(manager, "swiperListBase", Item<PetList>("PetItem"));
            Collection(manager, canvas, manager.Use, manager.ButAndUpgrade, manager.OpenInfo, manager.ChangeOptionBtn,
                manager.OnClickChangeOptionConfirm, manager.OnClickRemove, manager.OnClickRemoveConfirm, manager.OnClickDisassembleConfirm);
            Set(manager, "usedPet", Add<Image>("usedPet", canvas));
            Blanks(manager);
        }

        // What a box opens: the new mask or pet and the rewards; Next leads to its screen.
        private static void Obtained(Transform canvas)
        {
            GameObject panel = Obj("ObtainMaskManager", canvas);
            ObtainMaskManager obtain = panel.AddComponent<ObtainMaskManager>();
            Add<Animator>("ObtainAnimation", panel.transform);
            Set(obtain, "boxIcon", Add<Image>("boxIcon", panel.transform));
            Set(obtain, "maskIcon", Add<Image>("maskIcon", panel.transform));
            foreach (string text in new[] { "maskGrade", "maskName", "getCash", "getCoin", "getExp" }) Set(obtain, text, Label(text, panel.transform));
            Button("BtnObtainNext", panel.transform, obtain.Next);
        }

        public static void BoxScene()
        {
            Transform canvas = Obj("BoxCanvas").transform;
            Menu menu = canvas.gameObject.AddComponent<Menu>();
            for (int i = 0; i < 5; i++)
            {
                ObtainBox box = Add<ObtainBox>("Box" + i, canvas);
                Set(box, "index", i);
                Set(box, "empty", Obj("empty", box.transform));
                GameObject ready = Obj("ready", box.transform);
                Set(box, "ready", ready);
                Button("BtnOpen" + i, ready.transform, box.OnClickWhenReady);
                Set(box, "readyIcon", Add<Image>("readyIcon", ready.transform));
                Set(box, "readyBoxName", Label("readyBoxName", ready.transform));
                Set(box, "readyTime", Label("readyTime", ready.transform));
                GameObject opening = Obj("opening", box.transform);
                Set(box, "opening", opening);
                Button("BtnFinish" + i, opening.transform, box.OnClickWhenOpening);
                Set(box, "openingIcon", Add<Image>("openingIcon", opening.transform));
                Set(box, "openingCash", Label("openingCash", opening.transform));
                Set(box, "openingTime", Label("openingTime", opening.transform));
                GameObject opened = Obj("opened", box.transform);
                Set(box, "opened", opened);
                Button("BtnTake" + i, opened.transform, box.OnClickWhenOpened);
                Set(box, "openedIcon", Add<Image>("openedIcon", opened.transform));
                Set(box, "btnInfo", Button("BtnBoxInfo" + i, box.transform, box.OnClickInfo).gameObject);
            }
            Obtained(canvas);
            Button("BtnBack", canvas, () => menu.GoScene("Menu"));
        }

        public static void ShopScene(int shopIndex)
        {
            ShopManager manager = Add<ShopManager>("ShopManager", Obj("ShopCanvas").transform);
            Transform canvas = manager.transform.parent;
            Menu menu = canvas.gameObject.AddComponent<Menu>();
            Set(manager, "shopIndex", shopIndex);
            GameObject row = Row(manager.transform);
            for (int i = 0; i < (shopIndex == 0 ? 4 : 6); i++)
            {
                Button item = Button("ShopItem" + i, row.transform);
                item.gameObject.AddComponent<RectTransform>();
                Add<Image>("icon", item.transform);
                item.gameObject.AddComponent<ShopList>();
                if (shopIndex == 0) Label("level", item.transform).gameObject.AddComponent<ShopBoxLv>();
            }
            Button buy = Button("BtnBuy", canvas, manager.OnClickBuy);
            Label("buyText", buy.transform);
            Set(manager, "BtnBuy", buy);
            Set(manager, "BtnInfo", Button("BtnInfo", canvas, manager.OnClickInfo));
            Blanks(manager);
            Obtained(canvas);
            Button("BtnBack", canvas, () => menu.GoScene("Menu"));
        }
    }
}
