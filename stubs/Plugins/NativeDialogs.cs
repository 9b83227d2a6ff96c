// Stand-in for the native dialog, notification and store-page plug-ins: the host answers dialogs; notifications are kept, not shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum MNDialogResult { YES, NO }

public class MobileNativeDialog
{
	/// <summary>Stand-in only: the open dialog, which the host answers; null when none is open.</summary>
	public static MobileNativeDialog current;
	public string title, message;
	public event Action<MNDialogResult> OnComplete;

	public MobileNativeDialog(string title, string message, string yes, string no)
	{
		this.title = title;
		this.message = message;
		current = this;
		Host.Log.Add("dialog: " + title + ": " + message + " [" + yes + "/" + no + "]");
	}

	/// <summary>Stand-in only: the player's answer closes the dialog and reports it.</summary>
	public void Answer(bool yes)
	{
		if (current == this) current = null;
		if (OnComplete != null) OnComplete(yes ? MNDialogResult.YES : MNDialogResult.NO);
	}
}

public static class SA_Singleton<T> where T : class, new()
{
	static T instance;
	public static T Instance { get { if (instance == null) instance = new T(); return instance; } }
}

public class UM_LocalNotification
{
	public int id, seconds;
	public string title, message;
}

public class UM_NotificationController
{
	public readonly List<UM_LocalNotification> scheduled = new List<UM_LocalNotification>();
	int lastId;

	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		UM_LocalNotification n = new UM_LocalNotification { id = ++lastId, title = title, message = message, seconds = seconds };
		scheduled.Add(n);
		Host.Log.Add("notification " + n.id + " in " + seconds + " s: " + title + ": " + message);
		return n.id;
	}
}

public static class MNAndroidNative
{
	public static void RedirectStoreRatingPage(string url) { Host.Log.Add("store rating page: " + url); }
}
