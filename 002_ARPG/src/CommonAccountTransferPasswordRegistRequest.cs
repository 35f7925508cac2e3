/*
 * Builds the CommonAccountTransferPasswordRegist.do request from four strings: transfer_id, uuid,
 * password and secure_id. Create stores them through the private constructor, which also wires
 * both factory delegates, and RequestFactory_Common copies them into the form in that order. The
 * request is built on NetworkContext.commonURL but marked SERVER_TYPE.SIM, with sessionExist true
 * and isHttpMethodPOST false. Its reply, CommonAccountTransferPasswordRegistResponse, carries a
 * limit_time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CommonAccountTransferPasswordRegistRequest : ServerWebRequestFunctions
{
	public string transfer_id;

	public string uuid;

	public string password;

	public string secure_id;

	private CommonAccountTransferPasswordRegistRequest(string transfer_id, string uuid, string password, string secure_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.transfer_id = transfer_id;
		this.uuid = uuid;
		this.password = password;
		this.secure_id = secure_id;
	}

	public static CommonAccountTransferPasswordRegistRequest Create(string transfer_id, string uuid, string password, string secure_id)
	{
		return new CommonAccountTransferPasswordRegistRequest(transfer_id, uuid, password, secure_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "CommonAccountTransferPasswordRegist.do";
		WWWForm form = new WWWForm();
		// All four values are strings and go into the form unchanged; this class does no
		// conversion or checking on them.
		form.AddField("transfer_id", transfer_id);
		form.AddField("uuid", uuid);
		form.AddField("password", password);
		form.AddField("secure_id", secure_id);
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CommonAccountTransferPasswordRegist", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// commonURL, rather than baseURL or chatURL, is the base for every Common request in these
		// files.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new CommonAccountTransferPasswordRegistResponse();
	}
}
