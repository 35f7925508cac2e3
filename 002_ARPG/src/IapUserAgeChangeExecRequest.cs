/*
 * Builds the "IapUserAgeChangeExec" call from a year and a month. Create passes both to the
 * private constructor, which stores them in public fields and registers RequestFactory and
 * ResponseFactory. RequestFactory uses NetworkContext.commonURL. RequestFactory_Common appends
 * "IapUserAgeChangeExec.do" and returns a ServerWebRequest named "IapUserAgeChangeExec".
 * ResponseFactory supplies the matching response object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IapUserAgeChangeExecRequest : ServerWebRequestFunctions
{
	public int year;

	public int month;

	private IapUserAgeChangeExecRequest(int year, int month)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.year = year;
		this.month = month;
	}

	public static IapUserAgeChangeExecRequest Create(int year, int month)
	{
		return new IapUserAgeChangeExecRequest(year, month);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "IapUserAgeChangeExec.do";
		WWWForm form = new WWWForm();
		// Both values are sent as plain decimal text with no padding, so year 2000 and month 4
		// become "2000" and "4", not "04".
		form.AddField("year", year.ToString());
		form.AddField("month", month.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "IapUserAgeChangeExec", funcs);
		serverWebRequest.sessionExist = true;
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
		return new IapUserAgeChangeExecResponse();
	}
}
