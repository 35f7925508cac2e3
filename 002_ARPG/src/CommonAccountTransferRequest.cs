/*
 * Builds the CommonAccountTransfer.do request from transfer_id, uuid, password, is_agree and
 * platform. The private constructor, reached through Create, stores the five values and wires both
 * factory delegates. RequestFactory_Common writes them into the form in that order on top of
 * NetworkContext.commonURL, and the reply type, CommonAccountTransferResponse, carries an
 * account_id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CommonAccountTransferRequest : ServerWebRequestFunctions
{
	public string transfer_id;

	public string uuid;

	public string password;

	public int is_agree;

	public int platform;

	private CommonAccountTransferRequest(string transfer_id, string uuid, string password, int is_agree, int platform)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.transfer_id = transfer_id;
		this.uuid = uuid;
		this.password = password;
		this.is_agree = is_agree;
		this.platform = platform;
	}

	public static CommonAccountTransferRequest Create(string transfer_id, string uuid, string password, int is_agree, int platform)
	{
		return new CommonAccountTransferRequest(transfer_id, uuid, password, is_agree, platform);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "CommonAccountTransfer.do";
		WWWForm form = new WWWForm();
		form.AddField("transfer_id", transfer_id);
		form.AddField("uuid", uuid);
		form.AddField("password", password);
		// is_agree and platform are ints sent as decimal text, so 1 and 2 are sent as 1 and 2; the
		// three strings go in unchanged.
		form.AddField("is_agree", is_agree.ToString());
		form.AddField("platform", platform.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CommonAccountTransfer", funcs);
		// sessionExist is false here, as in CommonGetUrlRequest.
		// CommonAccountTransferPasswordRegistRequest and CommonGetAccountTransferInfoRequest set
		// it true.
		serverWebRequest.sessionExist = false;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new CommonAccountTransferResponse();
	}
}
