/*
 * Builds the UserRename call from two strings, comment and name. The constructor registers
 * RequestFactory and ResponseFactory with the base class. RequestFactory hands
 * NetworkContext.baseURL to RequestFactory_Common, which writes both strings into the form and
 * returns a ServerWebRequest for UserRename.do on the SIM server that needs a session and is not
 * marked POST. ResponseFactory supplies a UserRenameResponse with is_success at 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UserRenameRequest : ServerWebRequestFunctions
{
	public string comment;

	public string name;

	private UserRenameRequest(string comment, string name)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.comment = comment;
		this.name = name;
	}

	public static UserRenameRequest Create(string comment, string name)
	{
		return new UserRenameRequest(comment, name);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "UserRename.do";
		WWWForm form = new WWWForm();
		// Both strings go into the form as they are, comment before name, with no trimming, length
		// check or empty check in this class.
		form.AddField("comment", comment);
		form.AddField("name", name);
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "UserRename", funcs);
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
		return new UserRenameResponse();
	}
}
