/*
 * Two components live here. NewsManager turns entries of a shared static news list into localized
 * ticker strings, stepping through them in a loop. NotificationManager clears the app icon badge
 * on start and tags the LeanCloud installation with the user and language after login. On app
 * pause it schedules a series of local reminders, which it cancels again when the app resumes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using I2.Loc;
using LeanCloud;
using UnityEngine.iOS;

public class NewsManager : MonoBehaviour
{
    /// <summary>
    /// Static, so every NewsManager reads the same list, while each instance keeps its own position
    /// in m_Index.
    /// </summary>
    public static List<News> newsList = new List<News>(); // news list

    void Start()
    {
    }

    private int m_Index = 0;

    /// <summary>
    /// Returns the entry at the current position, then advances with wrap-around. Example with
    /// three entries: indices 0, 1, 2, then back to 0. Returns null when the list is empty.
    /// </summary>
    public string NextMessage()
    {
        if (NewsManager.newsList.Count == 0)
        {
            return null;
        }

        News news = NewsManager.newsList[m_Index];

        m_Index++;

        if (m_Index >= NewsManager.newsList.Count)
        {
            m_Index = 0;
        }
 
        return this.GetContentFromNews(news);
    }

    /// <summary>
    /// Returns the same entry NextMessage would return next, without advancing.
    /// </summary>
    public string CurrentMessage()
    {
        if (NewsManager.newsList.Count == 0)
        {
            return null;
        }

        News news = NewsManager.newsList[m_Index];

        return this.GetContentFromNews(news);
    }

    private string GetContentFromNews(News news)
    {
        switch (news.newsType) 
        { 
            case NewsType.IAP:
                // Product ids IAP_ITEM[0] to IAP_ITEM[6] each map to the GEMS_ITEM term with the
                // same index, which is inserted with the buyer's name into LOC_NEWS_IAP.
                if (news.newsContent == Constant.IAP_ITEM[0])
                {
                    return string.Format(LocalizationManager.GetTermTranslation("LOC_NEWS_IAP"), news.fromUserName, LocalizationManager.GetTermTranslation("GEMS_ITEM0"));
                }
                else if (news.newsContent == Constant.IAP_ITEM[1])
                {
                    return string.Format(LocalizationManager.GetTermTranslation("LOC_NEWS_IAP"), news.fromUserName, LocalizationManager.GetTermTranslation("GEMS_ITEM1"));
                }
                else if (news.newsContent == Constant.IAP_ITEM[2])
                {
                    return string.Format(LocalizationManager.GetTermTranslation("LOC_NEWS_IAP"), news.fromUserName, LocalizationManager.GetTermTranslation("GEMS_ITEM2"));
                }
                else if (news.newsContent == Constant.IAP_ITEM[3])
                {
                    return string.Format(LocalizationManager.GetTermTranslation("LOC_NEWS_IAP"), news.fromUserName, LocalizationManager.GetTermTranslation("GEMS_ITEM3"));
                }
                else if (news.newsContent == Constant.IAP_ITEM[4])
                {
                    return string.Format(LocalizationManager.GetTermTranslation("LOC_NEWS_IAP"), news.fromUserName, LocalizationManager.GetTermTranslation("GEMS_ITEM4"));
                }
                else if (news.newsContent == Constant.IAP_ITEM[5])
                {
                    return string.Format(LocalizationManager.GetTermTranslation("LOC_NEWS_IAP"), news.fromUserName, LocalizationManager.GetTermTranslation("GEMS_ITEM5"));
                }
                else if (news.newsContent == Constant.IAP_ITEM[6])
                {
                    return string.Format(LocalizationManager.GetTermTranslation("LOC_NEWS_IAP"), news.fromUserName, LocalizationManager.GetTermTranslation("GEMS_ITEM6"));
                }
                else
                {
                    // An unknown product id falls through to the error log and a null result.
                    break;
                }
            case NewsType.SLOTS_GOLD:
                return string.Format(LocalizationManager.GetTermTranslation("LOC_NEWS_SLOTS"), news.fromUserName);
            // Both slot types use the same LOC_NEWS_SLOTS text with only the user name.
            case NewsType.SLOTS_GEMS:
                return string.Format(LocalizationManager.GetTermTranslation("LOC_NEWS_SLOTS"), news.fromUserName);
            
        }

        Debug.LogError("Return null message " + news.newsType + " " + news.newsContent);

        return null;
    }
}

/// <summary>
/// Notification manager.
/// </summary>
public class NotificationManager : MonoBehaviour 
{
	
	void Awake () 
	{
	}
		
	// Use this for initialization
	void Start () 
	{
        this.ResetBadge();
	}
    /// <summary>
    /// Paired with OnDisable, so a disabled or destroyed manager is no longer called on login.
    /// </summary>
    void OnEnable()
    {
        NetdataManager.OnUserLoginSucceed += RefreshParseId;
    }

    void OnDisable()
    {
        NetdataManager.OnUserLoginSucceed -= RefreshParseId;
    }

    /// <summary>
    /// Going to the background schedules the reminders and coming back cancels them, so they fire
    /// only while the app is away.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
            this.RefreshHungryNotification();
        else
            this.CancelAllNotification();
    }

    public void CancelAllNotification()
    {
        // Removes both pending notifications and ones already delivered.
        NotificationServices.CancelAllLocalNotifications();
        NotificationServices.ClearLocalNotifications();
    }

    public void RefreshParseId()
    {
        //AVInstallation
        AVInstallation installation = AVInstallation.CurrentInstallation;
        // Fields are written only when userid is absent, so a later login keeps the values saved
        // first.
        if (!installation.ContainsKey("userid"))
        {
            installation["userid"] = AVUser.CurrentUser.ObjectId;
            installation["localeIdentifier"] = LocalizationManager.CurrentLanguageCode;
            installation.SaveAsync();
        }
    }

    public void RefreshHungryNotification()
    {
        // Cancelling first keeps repeated pauses from stacking duplicate reminders.
        this.CancelAllNotification();
        // Six reminders fire at 45 minutes and at 1, 2, 3, 5 and 7 days. Days 3 and 5 reuse the
        // third text set, and day 7 reuses the second. For example, 2 * 24 * 60 * 60 is 172800
        // seconds.
        this.ScheduleLocalNotification(I2.Loc.LocalizationManager.GetTermTranslation("LOC_LOCAL_NOTI_TITLE"),
                                       I2.Loc.LocalizationManager.GetTermTranslation("LOC_LOCAL_NOTI_CONTENT"), 45 * 60);

        this.ScheduleLocalNotification(I2.Loc.LocalizationManager.GetTermTranslation("LOC_LOCAL_NOTI_TITLE2"),
                                       I2.Loc.LocalizationManager.GetTermTranslation("LOC_LOCAL_NOTI_CONTENT2"), 1 * 24 * 60 * 60);

        this.ScheduleLocalNotification(I2.Loc.LocalizationManager.GetTermTranslation("LOC_LOCAL_NOTI_TITLE3"),
                                       I2.Loc.LocalizationManager.GetTermTranslation("LOC_LOCAL_NOTI_CONTENT3"), 2 * 24 * 60 * 60);

        this.ScheduleLocalNotification(I2.Loc.LocalizationManager.GetTermTranslation("LOC_LOCAL_NOTI_TITLE3"),
                                       I2.Loc.LocalizationManager.GetTermTranslation("LOC_LOCAL_NOTI_CONTENT3"), 3 * 24 * 60 * 60);

        this.ScheduleLocalNotification(I2.Loc.LocalizationManager.GetTermTranslation("LOC_LOCAL_NOTI_TITLE3"),
                                       I2.Loc.LocalizationManager.GetTermTranslation("LOC_LOCAL_NOTI_CONTENT3"), 5 * 24 * 60 * 60);

        this.ScheduleLocalNotification(I2.Loc.LocalizationManager.GetTermTranslation("LOC_LOCAL_NOTI_TITLE2"),
                                       I2.Loc.LocalizationManager.GetTermTranslation("LOC_LOCAL_NOTI_CONTENT2"), 7 * 24 * 60 * 60);
    }

    public void ScheduleLocalNotification(string title, string content, int seconds)
    {
        LocalNotification notification = new LocalNotification();
        // The fire time is counted from the local clock at the moment of scheduling.
        notification.fireDate = DateTime.Now.AddSeconds(seconds);
        notification.alertAction = title;
        notification.alertBody = content;
        // Each reminder sets the badge to 1, which ResetBadge clears when this component next
        // starts.
        notification.applicationIconBadgeNumber = 1;
        NotificationServices.ScheduleLocalNotification(notification);
    }

    /// <summary>
    /// A notification firing now with badge number -1 clears the app icon's badge.
    /// </summary>
    void ResetBadge()
    {
        LocalNotification notification = new LocalNotification();
        notification.fireDate = DateTime.Now;
        notification.applicationIconBadgeNumber = -1;
        NotificationServices.ScheduleLocalNotification(notification);
    }
}
