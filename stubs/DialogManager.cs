// Stand-in for the native dialog plugin (the phone's dialogs can't be shown here): it logs each
// dialog and answers with the only button the submit dialog has.
using System;
using UnityEngine;

public class DialogManager
{
	public static readonly DialogManager Instance = new DialogManager();

	string okLabel = "OK";

	public void SetLabel(string yes, string no, string ok)
	{
		okLabel = ok;
	}

	public void ShowSubmitDialog(string title, string message, Action<bool> callback)
	{
		Debug.Log(string.Format("[dialog] {0}: {1} [{2}]", title, message, okLabel));
		callback(true);
	}
}
