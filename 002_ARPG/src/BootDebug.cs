/*
 * Debug driver that runs boot, login and the master and player data requests in sequence, one STEP
 * per stage. Each frame, Update first runs a step's entry action once, when m_step differs from
 * m_stepHis, and then checks that step's exit condition. A failed login leaves it in LOGIN.
 */
using UnityEngine;

public class BootDebug : Base {

	private enum STEP {
		NO,

		INIT,
		BOOT_INIT,

		LOGIN,
		REQ_MASTER,
		REQ_PLAYER,
		FINISH,
	}
	private STEP m_step;
	/// <summary>
	/// Last step whose entry action ran; both fields start at NO, so the first Update after Start
	/// runs INIT's entry.
	/// </summary>
	private STEP m_stepHis;

	void Start() {
        Dorbetor.Log.level(Dorbetor.Log.LEVEL.VERBOSE);
        m_step = STEP.INIT;
    }

    void Update() {
        RequestManager reqman = MonoSingleton<RequestManager>.GetInstance();
        if (m_step != m_stepHis){
            switch(m_step) {
            case STEP.INIT:
                break;
            case STEP.BOOT_INIT:
                Boot.Init();
                CommonWindow.GetInstance().Load();
                break;
            case STEP.LOGIN:
                reqman.Login(delegate (ServerWebResponse res) {
                    // A null response means success; any other response is logged, and the step
                    // stays at LOGIN.
                    if (res == null) {
						m_step = STEP.REQ_MASTER;
                    } else {
                        Dorbetor.Log.e("Login Failure.");
                    }
                });
                break;
            case STEP.REQ_MASTER:
                reqman.RequestMasterData(true);
                break;
            case STEP.REQ_PLAYER:
                reqman.RequestPlayerActors(false, true);
                reqman.RequestCurrentActor(false, true);
                break;
            case STEP.FINISH:
				Dorbetor.Log.i("Finish :" + Singleton<UserStatus>.GetInstance().playerActor.name );
				break;
            }
            m_stepHis = m_step;
			Dorbetor.Log.i ("STEP :" + m_step);
        }
        switch(m_step) {
		case STEP.INIT:
			m_step = STEP.BOOT_INIT;
			break;
        case STEP.BOOT_INIT:
            if (Boot.isFinishedBoot()){
                m_step = STEP.LOGIN;
            }
            break;
        case STEP.LOGIN:
			break;
        case STEP.REQ_MASTER:
            // Moves on only when master data is enabled and no request is pending.
            if (reqman.GetIsEnableMasterData() && reqman.GetIsRequesting() == false) {
                m_step = STEP.REQ_PLAYER;
            }
            break;
        case STEP.REQ_PLAYER:
            if (reqman.GetIsRequesting() == false){
                m_step = STEP.FINISH;
            }
            break;
        case STEP.FINISH:
            break;
		}
	}
}
