/*
 * Builds the TutorialStep call for one int, step. The constructor registers RequestFactory and
 * ResponseFactory with the base class. RequestFactory_Common, given NetworkContext.baseURL by
 * RequestFactory, sends step in the form to TutorialStep.do on the SIM server as a session call
 * that is not marked POST. ResponseFactory supplies the TutorialStepResponse the reply is read
 * into.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialStepRequest : ServerWebRequestFunctions
{
	public int step;

	private TutorialStepRequest(int step)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.step = step;
	}

	public static TutorialStepRequest Create(int step)
	{
		return new TutorialStepRequest(step);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "TutorialStep.do";
		WWWForm form = new WWWForm();
		// step is read when the request is built, not when Create ran, and goes as decimal text:
		// step 12 is sent as "12".
		form.AddField("step", step.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "TutorialStep", funcs);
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
		return new TutorialStepResponse();
	}
}
