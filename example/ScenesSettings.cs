// The small screens: settings, coupons; and the parts of the menu that show the language.
using System;
using UnityEngine;
using UnityEngine.UI;
using static WallBreaker.Example.Host;

namespace WallBreaker.Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Setting creates one button per entry, named "Btn" plus the enum name; for example,
        /// SystemLanguage.Korean gives "BtnKorean".
        /// </summary>
        public static readonly SystemLanguage[] Languages = { SystemLanguage.Korean, SystemLanguage.English, SystemLanguage.Japanese, SystemLanguage.Chinese, SystemLanguage.German, SystemLanguage.Spanish };

        public static void RegisterSettings()
        {
            Engine.RegisterScene("Setting", Setting);
            Engine.RegisterScene("Coupon", Coupon);
        }

        /// <summary>
        /// Each of the nine named buttons calls manager.OnClick with its position in the array, 0
        /// to 8, and the reward button uses 9.
        /// </summary>
        public static void Setting()
        {
            Transform canvas = Obj("SettingCanvas").transform;
            Menu menu = canvas.gameObject.AddComponent<Menu>();
            SettingManager manager = Add<SettingManager>("SettingManager", canvas);
            string[] buttons = { "BtnSound", "BtnLeaderboard", "BtnAchievements", "BtnStore", "BtnFacebook", "BtnCafe", "BtnVibrate", "BtnDataReset", "BtnBackup" };
            for (int i = 0; i < buttons.Length; i++)
            {
                // Each lambda needs its own copy of i. Capturing i itself would make every button
                // pass its final value, 9.
                int index = i;
                Button(buttons[i], canvas, () => manager.OnClick(index));
            }
            // These lookups find buttons made by the loop above, so both names must stay in the
            // array.
            Set(manager, "btnSound", canvas.Find("BtnSound").GetComponent<Image>());
            Set(manager, "btnVibrate", canvas.Find("BtnVibrate").GetComponent<Image>());
            GameObject gift = Button("RewardBtn", canvas, () => manager.OnClick(9)).gameObject;
            gift.AddComponent<RewardBtn>();
            // The data-reset alert's OK button calls DataInitializeOkBtn, and the backup alert's
            // OK button calls Backup.
            GameObject reset = Panel("alertObj", canvas, manager);
            Set(manager, "leftText", Label("leftText", reset.transform));
            Set(manager, "rightText", Label("rightText", reset.transform));
            Button("BtnDataResetOk", reset.transform, manager.DataInitializeOkBtn);
            GameObject backup = Panel("alertObjBackUp", canvas, manager);
            Button("BtnBackupOk", backup.transform, manager.Backup);
            foreach (SystemLanguage language in Languages)
            {
                // Each language button is created without a callback and gets ChangeLanguage as
                // its listener once its LocalizeChangeBtn knows its language and the
                // LocalizeManager.
                GameObject choice = Button("Btn" + language, canvas).gameObject;
                LocalizeChangeBtn change = choice.AddComponent<LocalizeChangeBtn>();
                change.language = language;
                change.localizeManager = LocalizeManager.instance;
                choice.GetComponent<Button>().onClick.AddListener(change.ChangeLanguage);
            }
            Label("AndroidOnly", canvas, "Android").gameObject.AddComponent<OnlyAndroid>();
            Blanks(manager);
            Button("BtnBack", canvas, () => menu.GoScene("Menu"));
        }

        public static void Coupon()
        {
            Transform canvas = Obj("CouponCanvas").transform;
            Menu menu = canvas.gameObject.AddComponent<Menu>();
            canvas.gameObject.AddComponent<CouponManager>();
            CouponInputField field = Add<CouponInputField>("CouponInputField", canvas);
            Text typed = Label("Text", field.transform);
            // The placeholder sits on the canvas but is linked to the Text inside the input field.
            CouponPlaceHolder holder = Label("PlaceHolder", canvas, "Enter the coupon code").gameObject.AddComponent<CouponPlaceHolder>();
            holder.inputField = typed;
            // This makes 36 key buttons, A to Z and 0 to 9, named "Key" plus the character. Each
            // one gets a label child showing that character and a BtnCoupon component.
            foreach (char key in "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789")
            {
                Button button = Button("Key" + key, canvas);
                Label("label", button.transform, key.ToString());
                button.gameObject.AddComponent<BtnCoupon>();
            }
            // DeleteBtn(true) is wired to backspace and DeleteBtn(false) to clear.
            Button("BtnBackspace", canvas, () => field.DeleteBtn(true));
            Button("BtnClear", canvas, () => field.DeleteBtn(false));
            Button("BtnCouponSubmit", canvas).gameObject.AddComponent<BtnCouponReset>();
            Button("BtnBack", canvas, () => menu.GoScene("Menu"));
        }
    }
}
