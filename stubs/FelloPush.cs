// Stand-in for the FelloPush push-message SDK and its server (neither can be reached here): a
// message store on the GameObject named "FelloPush". A run or test delivers messages into it as the
// server would; UpdateMessages answers through MessageController.onUpdateMessages, as the SDK's
// callback does.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Message
{
	public string message_id;
	public string title;
	public string url;
	public long delivered_at;
	public int read;
}

public class CallbackParams
{
	public string id;
}

public class FelloPush : MonoBehaviour
{
	public List<Message> messages = new List<Message>();

	public IList<Message> GetStoredMessages() { return messages.ToList(); }

	public Message GetMessage(string messageId) { return messages.FirstOrDefault(m => m.message_id == messageId); }

	public int GetUnreadMessageCount() { return messages.Count(m => m.read == 0); }

	public void MarkMessagesRead(List<string> messageIds)
	{
		foreach (Message m in messages.Where(m => messageIds.Contains(m.message_id))) m.read = 1;
	}

	public void UpdateMessages()
	{
		foreach (MessageController controller in FindObjectsOfType<MessageController>()) controller.onUpdateMessages();
	}
}
