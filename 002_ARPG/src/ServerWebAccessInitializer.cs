/*
 * Builds the web access object tree at startup: a facade object placed beside this object, and
 * under it one manager object per server type. Each manager object carries a
 * ServerWebAccessControl and a ServerWebAccessManager set up from per-type config. The control is
 * initialized first because its Init result is passed to the manager's Init. The initializer then
 * destroys its own object.
 */
using UnityEngine;

public class ServerWebAccessInitializer : MonoBehaviour {
	void Awake() {
		GameObject gameobjectFacade = new GameObject("webaccess_facade");
		gameobjectFacade.AddComponent<ServerWebRequestFacade>();
		gameobjectFacade.transform.parent = gameObject.transform.parent;

		// Loops over SERVER_TYPE values 0 and 1; SIM is verbose and encrypts parameters, while
		// CHAT sends them plain.
		for (int i=0; i < 2; i++) {
			GameObject gameobjectManager = new GameObject("webaccess_manager_" + (SERVER_TYPE)i);
			ServerWebAccessManager.ConfigParam configParams = new ServerWebAccessManager.ConfigParam();
			ServerWebAccessControl.ConfigParam configParamc = new ServerWebAccessControl.ConfigParam();
			switch ((SERVER_TYPE) i) {
				case SERVER_TYPE.SIM:
					configParams.verbose = true;
					configParamc.encryptParam = true;
					configParamc.stUserAgent = "DORBETOR Web Client for Fortesia";
					break;
				case SERVER_TYPE.CHAT:
					configParams.verbose = false;
					configParamc.encryptParam = false;
					configParamc.stUserAgent = "DORBETOR Web Client for CHAT 2013";
					break;
			}

			ServerWebAccessControl oControl = gameobjectManager.AddComponent<ServerWebAccessControl>().Init((SERVER_TYPE)i, configParamc);
			gameobjectManager.AddComponent<ServerWebAccessManager>().Init((SERVER_TYPE)i, oControl, configParams);
			gameobjectManager.transform.parent = gameobjectFacade.transform;
		}
		Destroy(gameObject);
	}
}
