using System;
using UnityEngine;

namespace Dorbetor {
	/// <summary>
	/// Sends one HttpHandler. A Creater (given to Http.Init) builds the connector for a handler; the
	/// connector calls Finish when the exchange is over.
	/// </summary>
	public abstract class HttpConnector : MonoBehaviour {
		public delegate HttpConnector Creater(HttpHandler hdl);

		protected HttpHandler mHandler;

		public HttpHandler handler { get { return mHandler; } }

		public abstract void Begin(HttpHandler hdl);

		protected void Finish(int status, byte[] bytes, Exception error) {
			mHandler.status = status;
			mHandler.bytes = bytes;
			mHandler.text = (bytes != null) ? System.Text.Encoding.UTF8.GetString(bytes) : null;
			mHandler.error = error;
			mHandler.isDone = true;
			if (mHandler.onFinished != null) {
				mHandler.onFinished(mHandler);
			}
		}
	}
}
