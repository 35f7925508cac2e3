/*
 * Builds the TutorialSave call carrying two ints, tag and val. Create stores them, and the
 * constructor registers the two factories with the base class. RequestFactory_Common writes both
 * values into the form and returns a ServerWebRequest for TutorialSave.do on the SIM server that
 * needs a session and is not marked POST. RequestFactory supplies NetworkContext.baseURL, and
 * ResponseFactory supplies a TutorialSaveResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialSaveRequest : ServerWebRequestFunctions
{
	public int tag;

	public int val;

	private TutorialSaveRequest(int tag, int val)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.tag = tag;
		this.val = val;
	}

	public static TutorialSaveRequest Create(int tag, int val)
	{
		return new TutorialSaveRequest(tag, val);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "TutorialSave.do";
		WWWForm form = new WWWForm();
		// The form is built from the public fields as they stand when the factory runs, not from
		// the Create arguments. Each value goes as decimal text, so tag 3 and val -1 send "3" and
		// "-1".
		form.AddField("tag", tag.ToString());
		form.AddField("val", val.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "TutorialSave", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new TutorialSaveResponse();
	}
}
