// Stand-in for Prime31's EtceteraAndroid plug-in (the Android device's alerts, web views and
// review prompt). An alert is printed and stays open until the host's input script presses one of
// its buttons (`alert LABEL`), which raises alertButtonClickedEvent with that label.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		internal static readonly List<string[]> openAlerts = new List<string[]>();

		public static void showAlert(string title, string message, string positiveButton)
		{
			showAlert(title, message, positiveButton, null);
		}

		public static void showAlert(string title, string message, string positiveButton, string negativeButton)
		{
			string[] buttons = negativeButton == null ? new[] { positiveButton } : new[] { positiveButton, negativeButton };
			openAlerts.Add(buttons);
			Engine.Print("alert", title + " | " + message + " | [" + string.Join("] [", buttons) + "]");
		}

		public static void showWebView(string url) { Engine.Print("webview", url); }

		public static void askForReviewNow(string title, string message, bool hideDoNotAskOption)
		{
			Engine.Print("review", title + " | " + message);
		}

		/// <summary>The device's answer to a press: closes the newest open alert with that button.</summary>
		internal static bool Press(string label)
		{
			// A script's label has no surrounding spaces, so a button such as " OK " is matched trimmed.
			string[] alert = openAlerts.FindLast(a => System.Array.Exists(a, b => b.Trim() == label.Trim()));
			if (alert == null) return false;
			openAlerts.Remove(alert);
			EtceteraAndroidManager.Raise(System.Array.Find(alert, b => b.Trim() == label.Trim()));
			return true;
		}
	}

	public static class EtceteraAndroidManager
	{
		public static event Action<string> alertButtonClickedEvent;
		internal static void Raise(string label)
		{
			if (alertButtonClickedEvent == null) return;
			foreach (Action<string> handler in alertButtonClickedEvent.GetInvocationList())
			{
				try { handler(label); }
				catch (Exception e) { Engine.Report(e, handler.Method.DeclaringType.Name + "." + handler.Method.Name); }
			}
		}
		internal static void Clear() { alertButtonClickedEvent = null; EtceteraAndroid.openAlerts.Clear(); }
	}
}
