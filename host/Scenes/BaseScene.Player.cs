/*
 * Builds the player-facing panels in code and stores them on the OutGameUIManager: the task list
 * with per-tab badges, the profile, the name popup, the avatar picker, the two shop panels and the
 * battle log. Tab, Badge and AvatarButtons are small shared helpers, and the campaign builders
 * also use Tab and Badge. Each panel is created under the canvas and gets buttons whose listeners
 * point at its own component. Most panels are passed to Host.Build.Wire; the avatar picker and the
 * two shop panels are returned without it. List rows for tasks and battle log entries are prefabs
 * made through Engine.BuildAsset.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>Scene 1, the player's panels: tasks, profile, name, avatar, shop, battle log.</summary>
    public static partial class BaseScene
    {
        static partial void BuildPlayer(Transform canvas, OutGameUIManager ui)
        {
            ui.taskUI = Tasks(canvas);
            ui.userUI = Profile(canvas);
            ui.nameUI = NamePopup(canvas);
            ui.avatarPopup = AvatarPicker(canvas);

            // The shop panel gets a Feature child and a close button and nothing else.
            ui.iapUI = Panel<IAPUI>(canvas, "IAPUI");
            Host.Build.Child(ui.iapUI.transform, "Feature");
            Host.Build.Button(ui.iapUI.transform, "buttonClose", ui.iapUI.OnTapClose);

            ui.iapPackPopup = Panel<PopupIAPPack>(canvas, "PopupIAPPack");
            // In the pack popup, everything sits under the child Image - BG, which is stored as
            // contentTrans.
            ui.iapPackPopup.contentTrans = Host.Build.Child(ui.iapPackPopup.transform, "Image - BG").transform;
            Host.Build.Child(ui.iapPackPopup.contentTrans, "Feature");
            Host.Build.Button(ui.iapPackPopup.contentTrans, "buttonClose", ui.iapPackPopup.OnTapClose);

            ui.messageUI = BattleLog(canvas);
        }

        /// <summary>
        /// Makes a labelled button and returns its Image, which callers store as the tab graphic.
        /// </summary>
        static Image Tab(Transform parent, string name, Action onClick, string label)
        {
            return Host.Build.Button(parent, name, onClick, label).GetComponent<Image>();
        }

        /// <summary>
        /// Creates the badge object, returned through badge, with a child Text named text, and
        /// returns that Text. Callers that only need the object ignore the return value.
        /// </summary>
        static Text Badge(Transform parent, string name, out GameObject badge)
        {
            badge = Host.Build.Child(parent, name);
            return Host.Build.Part<Text>(badge.transform, "text");
        }

        static TaskUI Tasks(Transform canvas)
        {
            TaskUI task = Panel<TaskUI>(canvas, "TaskUI");
            task.tabMainTask = Tab(task.transform, "tabMainTask", task.OnTapMainTask, "Main");
            task.tabDailyTask = Tab(task.transform, "tabDailyTask", task.OnTapDailyTask, "Daily");
            task.tabAchievement = Tab(task.transform, "tabAchievement", task.OnTapAchievement, "Achievements");
            // Each count badge is a child of its tab's image, so the tabs must be created first.
            task.textMainCount = Badge(task.tabMainTask.transform, "mainCount", out task.mainCountObj);
            task.textDailyCount = Badge(task.tabDailyTask.transform, "dailyCount", out task.dailyCountObj);
            task.textAchievementCount = Badge(task.tabAchievement.transform, "achievementCount", out task.achievementCountObj);
            Host.Build.Button(task.transform, "buttonClose", task.OnTapClose);
            task.TaskItemPref = Engine.BuildAsset(() =>
            {
                GameObject go = new GameObject("TaskItem", typeof(RectTransform));
                TaskItemUI item = go.AddComponent<TaskItemUI>();
                item.textContent = Host.Build.Part<Text>(go.transform, "textContent");
                // The timer is a Text under textContent with a TaskTimerUI added to the same
                // object.
                item.timerUI = Host.Build.Part<Text>(item.textContent.transform, "timerUI").gameObject.AddComponent<TaskTimerUI>();
                item.imageReward = PrefabButton(go.transform, "imageReward", item.OnTapReward).GetComponent<Image>();
                // The reward image doubles as a button and shows the reward sprite; the finish
                // button below gets an empty label.
                item.imageReward.sprite = Host.Build.Sprite("reward");
                item.finishButton = PrefabButton(go.transform, "finishButton", item.OnTapFinish, "");
                Host.Build.Wire(item);
                return go;
            });
            Host.Build.Wire(task);
            return task;
        }

        static UserUI Profile(Transform canvas)
        {
            UserUI user = Panel<UserUI>(canvas, "UserUI");
            user.imageAvatar = Host.Build.Button(user.transform, "imageAvatar", user.OnTapChangeAvatar).GetComponent<Image>();
            user.tabUI = Tabs(user.transform);
            Host.Build.Button(user.transform, "buttonClose", user.OnTapClose);
            Host.Build.Wire(user);
            return user;
        }

        /// <summary>Six avatar buttons showing the small avatars, in avatar order.</summary>
        static Button[] AvatarButtons(Transform parent, params Action[] taps)
        {
            // Makes one button per tap, so the count follows the arguments: avatar1 takes taps[0]
            // and GetAvatarSmall(0).
            Button[] buttons = new Button[taps.Length];
            for (int i = 0; i < taps.Length; i++)
            {
                buttons[i] = Host.Build.Button(parent, "avatar" + (i + 1), taps[i]);
                buttons[i].GetComponent<Image>().sprite = GameController.Asset.GetAvatarSmall(i);
            }
            return buttons;
        }

        static NameUI NamePopup(Transform canvas)
        {
            NameUI name = Panel<NameUI>(canvas, "NameUI");
            InputField input = Host.Build.Part<InputField>(name.transform, "inputObj");
            // The entered text is discarded; ending the edit only calls OnTapInputDone.
            input.onEndEdit.AddListener(text => name.OnTapInputDone());
            name.inputObj = input.gameObject;
            // The six avatar buttons are kept on NameUI in avatar order.
            name.avatarButtons = AvatarButtons(name.transform, name.OnTapAvatar1, name.OnTapAvatar2, name.OnTapAvatar3,
                name.OnTapAvatar4, name.OnTapAvatar5, name.OnTapAvatar6);
            Host.Build.Button(name.transform, "buttonDone", name.OnTapDone, "OK");
            Host.Build.Wire(name);
            return name;
        }

        static AvatarPopup AvatarPicker(Transform canvas)
        {
            AvatarPopup avatar = Panel<AvatarPopup>(canvas, "AvatarPopup");
            avatar.avatarGridTrans = (RectTransform)Host.Build.Child(avatar.transform, "avatarGridTrans").transform;
            // The avatar buttons are not kept here, unlike in NamePopup.
            AvatarButtons(avatar.avatarGridTrans, avatar.OnTapAvatar1, avatar.OnTapAvatar2, avatar.OnTapAvatar3,
                avatar.OnTapAvatar4, avatar.OnTapAvatar5, avatar.OnTapAvatar6);
            Host.Build.Button(avatar.transform, "buttonDone", avatar.OnTapDone, "OK");
            Host.Build.Button(avatar.transform, "buttonClose", avatar.OnTapClose);
            return avatar;
        }

        static MessageUI BattleLog(Transform canvas)
        {
            MessageUI log = Panel<MessageUI>(canvas, "MessageUI");
            // emptyObj is a Fight button kept as a GameObject. infoObj holds the avatar, the win
            // text and the robbed gold and petrol.
            log.emptyObj = Host.Build.Button(log.transform, "emptyObj", log.OnTapEmpty, "Fight").gameObject;
            log.infoObj = Host.Build.Child(log.transform, "infoObj");
            log.imageAvatar = Host.Build.Part<Image>(log.infoObj.transform, "imageAvatar");
            log.textWin = Host.Build.Part<Text>(log.infoObj.transform, "textWin");
            log.textGoldRobbed = Host.Build.Part<Text>(log.infoObj.transform, "textGoldRobbed");
            log.textPetrolRobbed = Host.Build.Part<Text>(log.infoObj.transform, "textPetrolRobbed");
            Host.Build.Button(log.transform, "buttonClose", log.OnTapClose);
            log.pkItemPref = Engine.BuildAsset(() =>
            {
                GameObject go = new GameObject("PKItem", typeof(RectTransform));
                go.AddComponent<Image>();
                UIPKItem item = go.AddComponent<UIPKItem>();
                // Each log row has a Revenge button kept as vsObj and a Lost button that is only
                // listened to.
                item.vsObj = PrefabButton(go.transform, "vsObj", item.OnTapVS, "Revenge").gameObject;
                PrefabButton(go.transform, "buttonLost", item.OnTapLost, "Lost");
                Host.Build.Wire(item);
                return go;
            });
            Host.Build.Wire(log);
            return log;
        }
    }
}
