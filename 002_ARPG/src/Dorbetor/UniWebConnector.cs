using UnityEngine;

namespace Dorbetor {
	/// <summary>
	/// HttpConnector over the UniWeb HTTP client: one object per exchange, polled each frame until the
	/// request is done, then destroyed.
	/// </summary>
	public class UniWebConnector : HttpConnector {
		private HTTP.Request mRequest;

		public static HttpConnector Factory(HttpHandler hdl) {
			GameObject go = new GameObject("UniWebConnector");
			Object.DontDestroyOnLoad(go);
			return go.AddComponent<UniWebConnector>();
		}

		public override void Begin(HttpHandler hdl) {
			mHandler = hdl;
			mRequest = (hdl.form != null) ? new HTTP.Request(hdl.url, hdl.form) : new HTTP.Request("GET", hdl.url);
			foreach (var kv in hdl.headers) {
				mRequest.headers.Set(kv.Key, kv.Value);
			}
			mRequest.Send();
		}

		private void Update() {
			if (mRequest == null || !mRequest.isDone) return;
			HTTP.Request req = mRequest;
			mRequest = null;
			if (req.exception != null) {
				Finish(0, null, req.exception);
			} else {
				Finish(req.response.status, req.response.Bytes, null);
			}
			Destroy(gameObject);
		}
	}
}
