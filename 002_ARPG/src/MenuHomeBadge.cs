/// <summary>
/// Shows or hides home-menu badge objects from the player's home batch held in UserStatus, driven
/// by a per-frame step machine. Update first runs a one-time entry action whenever m_step differs
/// from m_stepHis: REQUEST starts a background batch and asks for the home batch, and SHOW calls
/// Set to apply every badge. It then runs the current step's logic. NO hides all badges and moves
/// to REQUEST. REQUEST waits until RequestManager stops requesting. SHOW keeps asking for the home
/// batch and returns to REQUEST when one is pending, while refreshing the friend badge each frame
/// from the batch or the chat popup flag. OnEnable drops SHOW back to REQUEST, so badges are
/// applied again after the next request ends. Set leaves every badge unchanged while the batch is
/// null.
/// </summary>
public class MenuHomeBadge : Base {
public	UnityEngine.GameObject	m_goSpDungeon;
public	UnityEngine.GameObject	m_goPresentBox;
public	UILabel  m_presentLabel;
public	UnityEngine.GameObject	m_goMessage;
public	UILabel  m_messageLabel;
public	UnityEngine.GameObject	m_goGacha;
public	UnityEngine.GameObject	m_goFriend;
public	UnityEngine.GameObject	m_goChat;
public	UnityEngine.GameObject	m_goMission;

	private STEP m_step = STEP.NO;
	private STEP m_stepHis;

	private int	m_nbRequest;
	//********************************
	// 
	//********************************
	private enum STEP
	{
		NO = 0,
		REQUEST,
		SHOW,
		MAX
	};

	//********************************
	// 
	//********************************
	private void Awake( ) {
		DisableAll();
		m_nbRequest = 0;
	}

	//********************************
	// 
	//********************************
	private void OnEnable( ) {
		if ( m_step == STEP.SHOW ) {
			m_step = STEP.REQUEST;
		}
		MonoSingleton<RequestManager>.GetInstance().RequestPlayerHomeBatch( true );
	}

	//********************************
	// 
	//********************************
	private void Update( ) {
		if ( m_step != m_stepHis ) {
			switch( m_step ) {
			case STEP.NO:
				break;
			case STEP.REQUEST:
				MonoSingleton<RequestManager>.GetInstance().BackgroundBatch();
				MonoSingleton<RequestManager>.GetInstance().RequestPlayerHomeBatch( false );
				break;
			case STEP.SHOW:
				Set();
				break;
			}
			m_stepHis = m_step;
		}

		switch( m_step ) {
		case STEP.NO:
			m_step = STEP.REQUEST;
			DisableAll();
			break;
		case STEP.REQUEST:
			if ( MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() == false ) {
				m_step = STEP.SHOW;
			}
			break;
		case STEP.SHOW:
			MonoSingleton<RequestManager>.GetInstance().RequestPlayerHomeBatch( false );
			if ( MonoSingleton<RequestManager>.GetInstance().isRequestPlayerHomeBatch ) {
				m_nbRequest++;
				m_step = STEP.REQUEST;
			}
			{
				PlayerData.HomeBatch homeBatch = Singleton<UserStatus>.GetInstance().playerHomeBatch;
				bool b = false;
				if ( ( homeBatch != null && HasFriendNews( homeBatch ) ) || Singleton<UserStatus>.GetInstance().chatPopupBadge ) {
					b = true;
				}
				m_goFriend.SetActive( b );
			}
			break;
		}
	}

	//********************************
	// 
	//********************************
	private void Set( ) {
		PlayerData.HomeBatch	homeBatch = Singleton<UserStatus>.GetInstance().playerHomeBatch;
		if ( homeBatch == null ) {
			return;
		}

		m_goSpDungeon.SetActive( homeBatch.isUrgent );
		m_goPresentBox.SetActive( homeBatch.nbPresent > 0 );
		m_presentLabel.text = homeBatch.nbPresent.ToString();
		m_goMessage.SetActive( homeBatch.nbMessage > 0 );
		m_messageLabel.text = homeBatch.nbMessage.ToString();
		m_goGacha.SetActive( homeBatch.isGacha );
		m_goFriend.SetActive( HasFriendNews( homeBatch ) );
		m_goMission.SetActive( homeBatch.isMission );
	}

	// A friend offer, or board posts newer than the last time chat was viewed, compared through
	// the locally saved chatTime.
	private static bool HasFriendNews( PlayerData.HomeBatch homeBatch ) {
		return homeBatch.isFrined || ( Singleton<LocalSaveData>.GetInstance().chatTime < homeBatch.lastBbsTime );
	}

	//********************************
	// 
	//********************************
	private void DisableAll( ) {
		m_goSpDungeon.SetActive( false );
		m_goPresentBox.SetActive( false );
		m_goMessage.SetActive( false );
		m_goGacha.SetActive( false );
		m_goFriend.SetActive( false );
		m_goChat.SetActive( false );
		m_goMission.SetActive( false );
	}
}
