using System.Collections.Generic;

/// <summary>
/// The concrete LINE manager that AppModuleScript adds by class name. The LINE SDK cannot be had
/// here, so the base class's plain behaviour stands: nobody is logged in to LINE unless a call logs
/// in as the local (guest) user, and no message leaves the device. Each send is recorded with what it
/// was asked to send, and answered as the base answers it (not sent). The SDK phase and log level
/// that the server hands out at boot (CommonGetUrl) are kept.
/// </summary>
public class LineManagerApp : LineManager {
	public class SentMessage {
		public string templateId;
		public string message;
		public string userIds;
	}

	private static string mLGCorePhase = string.Empty;
	private static string mLGCoreLogLevel = string.Empty;
	private List<SentMessage> mSentMessages = new List<SentMessage>();

	public static string lgCorePhase { get { return mLGCorePhase; } }
	public static string lgCoreLogLevel { get { return mLGCoreLogLevel; } }
	public List<SentMessage> sentMessages { get { return mSentMessages; } }

	public static void SetLGCorePhase(string phase) {
		mLGCorePhase = phase ?? string.Empty;
	}

	public static void SetLGCorePhase(int phase) {
		SetLGCorePhase(phase.ToString());
	}

	public static void SetLGCoreLogLevel(string level) {
		mLGCoreLogLevel = level ?? string.Empty;
	}

	public static void SetLGCoreLogLevel(int level) {
		SetLGCoreLogLevel(level.ToString());
	}

	public new void SendMessage(string _strTemplateId, string _strMessage, string requestUserID, SendMessageResponse endcb) {
		mSentMessages.Add(new SentMessage { templateId = _strTemplateId, message = _strMessage, userIds = requestUserID });
		base.SendMessage(_strTemplateId, _strMessage, requestUserID, endcb);
	}
}
