/*
 * Drives a three-screen message UI (launcher, list, detail) backed by the FelloPush component
 * found at Start. OpenView and CloseView switch screens by index, calling each screen's private
 * open and close methods by name through Invoke. The list is rebuilt from stored messages. Picking
 * a row records its id in currentMessageId and moves to the detail screen, which loads the message
 * URL into a web view and marks the message read. The public on-prefixed methods receive FelloPush
 * callbacks and reuse these same paths.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class MessageController : MonoBehaviour {

	/// <summary>
	/// Pairs one screen's open and close method names; the static indices 0, 1 and 2 give each
	/// screen's position in viewStates and the order OpenView walks through.
	/// </summary>
	private class ViewState {
		public static int IndexLauncher = 0;
		public static int IndexList = IndexLauncher + 1;
		public static int IndexDetail = IndexList + 1;

		public ViewState(string open, string close, bool enabled)
		{
			OpenMethod = open;
			CloseMethod = close;
			Enabled = enabled;
		}

		public string OpenMethod { get; set; }
		public string CloseMethod { get; set; }
		public bool Enabled { get; set; }
	}

	[SerializeField]
	public RectTransform MessageListNodePrefab;
	public RectTransform MessageLauncherTransform;
	public RectTransform MessageListTransform;
	public RectTransform MessageDetailTransform;
	public RectTransform MessageListContentTransform;

	private List<ViewState> viewStates;

	private FelloPush fello;

	/// <summary>
	/// Index of the screen now shown; starts at the launcher and changes only in OpenView and
	/// CloseView.
	/// </summary>
	private int currentIndex = ViewState.IndexLauncher;

	// MessageDetailに遷移する前に、遷移したいメッセージのmessage_idをここにセットする
	private string currentMessageId;


	/// <summary>
	/// Entries are added in launcher, list, detail order so list positions match IndexLauncher,
	/// IndexList and IndexDetail; the strings must equal the private method names below because
	/// Invoke looks them up by name.
	/// </summary>
	public MessageController()
	{
		viewStates = new List<ViewState>();

		viewStates.Add(new ViewState("OpenLauncher", "CloseLauncher", true));
		viewStates.Add(new ViewState("OpenList", "CloseList", true));
		viewStates.Add(new ViewState("OpenDetail", "CloseDetail", true));
	}

	// Use this for initialization
	void Start () {
		// Every later load, update or mark-read goes through this reference, so a GameObject named
		// FelloPush carrying that component must exist when Start runs.
		fello = GameObject.Find("FelloPush").GetComponent<FelloPush>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void OpenView(int index)
	{
		// Index 0 is rejected, so the launcher can be returned to only through CloseView.
		if(index <= ViewState.IndexLauncher || index > viewStates.Count)
		{
			throw new ArgumentException("view index out of range", "index");
		}
		if(currentIndex == ViewState.IndexLauncher && index == ViewState.IndexLauncher)
		{
			return;
		}
		if(currentIndex == viewStates.Count && index == viewStates.Count)
		{
			return;
		}
		// Walks forward one screen at a time, closing each and opening the next; going from 0 to 2
		// closes the launcher, opens the list, closes the list and opens the detail. When index is
		// not above currentIndex the loop is skipped and only currentIndex changes.
		for (int i = currentIndex; i < index; i++)
		{
			ViewState beforeState = viewStates[i];
			ViewState afterState = viewStates[i + 1];
			Invoke(beforeState.CloseMethod, 0f);
			Invoke(afterState.OpenMethod, 0f);
		}
		currentIndex = index;

	}


	public void OpenViewForDetail(string messageId)
	{
		// Set before OpenView because OpenDetail, run later through Invoke, reads this field and
		// does nothing while it is null or empty.
		currentMessageId = messageId;
		OpenView(ViewState.IndexDetail);
	}

	public void CloseView()
	{
		// Steps back exactly one screen; at the launcher there is nothing behind it, so the call
		// is ignored.
		if(currentIndex <= ViewState.IndexLauncher)
		{
			return;
		}
		ViewState currentViewState = viewStates[currentIndex];
		ViewState previousViewState = viewStates[currentIndex - 1];
		Invoke(currentViewState.CloseMethod, 0f);
		Invoke(previousViewState.OpenMethod, 0f);

		currentIndex -= 1;
	}

	// ============================================
	// 以下は各画面を開く/閉じるときに呼ばれるEvent向けメソッド
	// ============================================
	private void OpenLauncher()
	{
		MessageLauncherTransform.gameObject.SetActive(true);
	}
	private void CloseLauncher()
	{
		MessageLauncherTransform.gameObject.SetActive(false);
	}
	private void OpenList()
	{
		MessageListTransform.gameObject.SetActive(true);
		ReloadMessages();
		fello.UpdateMessages();
	}

	private void ReloadMessages()
	{
		// Old rows are destroyed first so repeated reloads do not stack duplicate rows.
		foreach (Transform child in MessageListContentTransform)
		{
			Destroy(child.gameObject);
		}
		IList<Message> messages = fello.GetStoredMessages();

		
		foreach(Message message in messages)
		{
			string messageId = message.message_id;
			string title = message.title;

			// delivered_at is read as seconds since the Unix epoch in UTC; for example 90061 gives
			// 1970/1/2 1:01:01 UTC before conversion to local time.
			System.DateTime timeEpoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
			String dateString = timeEpoch.AddSeconds(message.delivered_at).ToLocalTime().ToString("yyyy/M/d H:mm:ss");

			bool isRead = (message.read == 1);

			RectTransform listNode = Instantiate(MessageListNodePrefab);
			// The lambda captures this iteration's messageId, so each row opens its own message.
			listNode.GetComponentInChildren<Button>().onClick.AddListener(() => {
				OpenViewForDetail(messageId);
			});
			listNode.Find("Button/Title").gameObject.GetComponent<Text>().text = title;
			listNode.Find("Button/Date").gameObject.GetComponent<Text>().text = dateString;
			// The unread marker stays visible unless read equals 1.
			listNode.Find("Button/Read").gameObject.SetActive(!isRead);
			// Passing false keeps the prefab's local layout values instead of preserving its world
			// position under the new parent.
			listNode.SetParent(MessageListContentTransform, false);
		}

		int unreadCount = fello.GetUnreadMessageCount();
		SetUnreadCount(unreadCount);

	}
	public void SetUnreadCount(int unreadCount)
	{
		string baseText = "お知らせ一覧を開く";
		GameObject textNode = MessageLauncherTransform.Find("Container/Button/Text").gameObject;
		// A zero count shows the bare label; otherwise the count is appended, so 3 gives the label
		// followed by the unread suffix containing 3.
		if(unreadCount == 0)
		{
			textNode.GetComponent<Text>().text = baseText;
		}
		else
		{
			textNode.GetComponent<Text>().text = baseText + " (未読 " + unreadCount + " 件)";
		}
	}

	private void CloseList()
	{
		MessageListTransform.gameObject.SetActive(false);
		foreach (Transform child in MessageListContentTransform)
		{
			Destroy(child.gameObject);
		}
	}

	private void OpenDetail()
	{
		// Without an id the detail screen stays inactive, although OpenView still records the
		// detail index as current.
		if(currentMessageId == null || currentMessageId.Equals(string.Empty))
		{
			return;
		}

		MessageDetailTransform.gameObject.SetActive(true);

		Message message = fello.GetMessage(currentMessageId);

		WebViewObject webView = MessageDetailTransform.gameObject.GetComponentInChildren<WebViewObject>();
		webView.Init(
			(msg) => {
				Debug.Log(msg);
			});
		webView.SetMargins(10, 100, 10, 10);
		webView.LoadURL(message.url);
		webView.SetVisibility(true);

		// The message is marked read first; when onUpdateMessages is later called back, the list
		// and launcher count are rebuilt from the stored state.
		fello.MarkMessagesRead(new List<string>() { currentMessageId });
		fello.UpdateMessages();
	}
	private void CloseDetail()
	{
		MessageDetailTransform.gameObject.GetComponentInChildren<WebViewObject>().SetVisibility(false);
		MessageDetailTransform.gameObject.SetActive(false);
	}




	// ============================================
	// 以下はFelloから呼ばれるメソッド
	// ============================================
	// FelloPushのコンストラクタで登録するようにした
	public void onLaunchFromNotification(string param)
	{
		Debug.Log("MessageController onLaunchFromNotification:" + param);
	}
	// FelloPushのコンストラクタで登録するようにした
	public void onLaunchFromMessage(string param)
	{
		Debug.Log("MessageController onLaunchFromMessage:" + param);
		// The payload is JSON whose id field names the message; it is marked read before the
		// detail screen opens, and the id passed on is the one held by the fetched Message.
		CallbackParams callbackParams = JsonMapper.ToObject<CallbackParams>(param);
		string messageId = callbackParams.id;
		fello.MarkMessagesRead(new List<string>() { messageId });
		
		Message message = fello.GetMessage(messageId);
		string message_id = message.message_id;

		// detail画面にいくだけ(未読状態に戻した場合)だと、リストでの未読は消えないので、read以外もcallbackで受けて、そのときにもList更新するようにした
		OpenViewForDetail(message_id);
	}

	// FelloPushのコンストラクタで登録するようにした
	public void onUpdateMessages()
	{
		Debug.Log("MessageController onUpdateMessages");
		// Rebuilding here also refreshes the launcher's unread label, since ReloadMessages ends
		// with SetUnreadCount.
		ReloadMessages();
	}
}
