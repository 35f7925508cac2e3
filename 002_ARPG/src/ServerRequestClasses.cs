/*
 * Defines one request class and one response class per server call, and every pair follows the
 * same flow. A request can only be built through its static Create; the private constructor stores
 * the call's arguments and points the inherited ReqFactoryDelegate and RespFactoryDelegate at the
 * class's own RequestFactory and ResponseFactory. RequestFactory chooses the base URL.
 * RequestFactory_Common then builds a WWWForm and a ServerWebRequest for "<Name>.do", flagged with
 * a session, the SIM server type and non-POST. ResponseFactory returns an empty response tagged
 * through __type, and its ParseResponse steps the matching ServerResponseParseHelper parser,
 * recording any exception instead of throwing it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Takes no arguments, so its form carries no fields; the request only names the ActorList call.
/// </summary>
public class ActorListRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Private, so instances come only from Create. Both delegates are wired here, so any instance
	/// is complete as soon as it exists.
	/// </summary>
	private ActorListRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static ActorListRequest Create()
	{
		return new ActorListRequest();
	}

	/// <summary>
	/// Builds the request against any base URL by plain concatenation: a base "B/" gives
	/// "B/ActorList.do". The base must therefore already end with its own separator.
	/// </summary>
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "ActorList.do";
		// Created even with no fields, because every ServerWebRequest construction in this file
		// takes a form.
		WWWForm wWWForm = new WWWForm();
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ActorList", funcs);
		// These three settings are made after construction. sessionExist true, SIM server type and
		// isHttpMethodPOST false are the same for every request in this file.
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Passes the base URL unchanged, unlike EditActor and RegistActor, which switch it to
		// https.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}

	/// <summary>
	/// Static, so it can be stored in RespFactoryDelegate without an instance. Each call yields a
	/// fresh, unparsed response.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new ActorListResponse();
	}
}
public class ActorListResponse : ServerWebResponse
{
	/// <summary>
	/// Left null by the constructor. It stays null if the parser never assigns it, so callers must
	/// null-check it.
	/// </summary>
	public SSvActorDetail[] actor_list;

	public ActorListResponse()
	{
		actor_list = null;
		// Tags the response with the same name string that the request passes to ServerWebRequest.
		__type = "ActorList";
	}

	/// <summary>
	/// Advances the helper's enumerator one step per loop and re-yields it, so the caller can
	/// spread parsing over several iterations. MoveNext sits in its own try block because C#
	/// forbids yield return inside a try that has a catch. A thrown parse error goes to
	/// SetException and ends the loop instead of propagating.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_ActorListResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!en.MoveNext())
				{
					break;
				}
			}
			catch (Exception e)
			{
				SetException(e);
				break;
			}
			// Yields the inner enumerator object itself, not its Current value.
			yield return en;
		}
	}
}
/// <summary>
/// Sends three ints as form fields named after the C# fields. Each value is written with ToString,
/// so 1 becomes "1".
/// </summary>
public class ActorModelRequest : ServerWebRequestFunctions
{
	public int user_id;

	public int is_npc;

	public int is_ghost;

	/// <summary>
	/// The arguments are only stored here. They are read later, when RequestFactory_Common builds
	/// the form, so changing the public fields after Create changes what gets sent.
	/// </summary>
	private ActorModelRequest(int user_id, int is_npc, int is_ghost)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_id = user_id;
		this.is_npc = is_npc;
		this.is_ghost = is_ghost;
	}

	public static ActorModelRequest Create(int user_id, int is_npc, int is_ghost)
	{
		return new ActorModelRequest(user_id, is_npc, is_ghost);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "ActorModel.do";
		WWWForm wWWForm = new WWWForm();
		wWWForm.AddField("user_id", user_id.ToString());
		wWWForm.AddField("is_npc", is_npc.ToString());
		wWWForm.AddField("is_ghost", is_ghost.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ActorModel", funcs);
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
		return new ActorModelResponse();
	}
}
public class ActorModelResponse : ServerWebResponse
{
	public int gender;

	public int skin;

	public int face;

	public int eye;

	public int hair;

	public int hair_color;

	public int armor;

	public int weapon;

	public int helm;

	/// <summary>
	/// Every appearance field starts at 0, so any key the parser never assigns still reads as 0.
	/// </summary>
	public ActorModelResponse()
	{
		gender = 0;
		skin = 0;
		face = 0;
		eye = 0;
		hair = 0;
		hair_color = 0;
		armor = 0;
		weapon = 0;
		helm = 0;
		__type = "ActorModel";
	}

	/// <summary>
	/// Same stepping and exception capture as in ActorListResponse, using the ActorModel parser.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_ActorModelResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!en.MoveNext())
				{
					break;
				}
			}
			catch (Exception e)
			{
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
/// <summary>
/// Argument-free request with an empty form, sent to CurrentActor.do.
/// </summary>
public class CurrentActorRequest : ServerWebRequestFunctions
{
	private CurrentActorRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static CurrentActorRequest Create()
	{
		return new CurrentActorRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "CurrentActor.do";
		WWWForm wWWForm = new WWWForm();
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CurrentActor", funcs);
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
		return new CurrentActorResponse();
	}
}
public class CurrentActorResponse : ServerWebResponse
{
	public SSvActor current_actor;

	/// <summary>
	/// Unlike the list responses, current_actor is created up front, so it is non-null even before
	/// parsing.
	/// </summary>
	public CurrentActorResponse()
	{
		current_actor = new SSvActor();
		__type = "CurrentActor";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_CurrentActorResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!en.MoveNext())
				{
					break;
				}
			}
			catch (Exception e)
			{
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
/// <summary>
/// Carries the name and six appearance ints. Each form field is named exactly like its C# field,
/// for example faceType and bodyColor.
/// </summary>
public class EditActorRequest : ServerWebRequestFunctions
{
	public string name;

	public int gender;

	public int faceType;

	public int bodyColor;

	public int eyeColor;

	public int hairStyle;

	public int hairColor;

	private EditActorRequest(string name, int gender, int faceType, int bodyColor, int eyeColor, int hairStyle, int hairColor)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.name = name;
		this.gender = gender;
		this.faceType = faceType;
		this.bodyColor = bodyColor;
		this.eyeColor = eyeColor;
		this.hairStyle = hairStyle;
		this.hairColor = hairColor;
	}

	public static EditActorRequest Create(string name, int gender, int faceType, int bodyColor, int eyeColor, int hairStyle, int hairColor)
	{
		return new EditActorRequest(name, gender, faceType, bodyColor, eyeColor, hairStyle, hairColor);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "EditActor.do";
		WWWForm wWWForm = new WWWForm();
		// name is added as it is, with no ToString, because it is already a string; the ints below
		// are converted first.
		wWWForm.AddField("name", name);
		wWWForm.AddField("gender", gender.ToString());
		wWWForm.AddField("faceType", faceType.ToString());
		wWWForm.AddField("bodyColor", bodyColor.ToString());
		wWWForm.AddField("eyeColor", eyeColor.ToString());
		wWWForm.AddField("hairStyle", hairStyle.ToString());
		wWWForm.AddField("hairColor", hairColor.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "EditActor", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Rewrites the base URL before building: a base starting with "http:" becomes one starting
		// with "https:". A base that already starts with "https:" is unchanged, because it does
		// not contain "http:". Replace changes every occurrence in the string, not only the
		// scheme.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL.Replace("http:", "https:"));
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new EditActorResponse();
	}
}
public class EditActorResponse : ServerWebResponse
{
	public SSvEditActor edit_actor;

	/// <summary>
	/// edit_actor is created up front, as current_actor is, so it is non-null before parsing.
	/// </summary>
	public EditActorResponse()
	{
		edit_actor = new SSvEditActor();
		__type = "EditActor";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_EditActorResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!en.MoveNext())
				{
					break;
				}
			}
			catch (Exception e)
			{
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
/// <summary>
/// Same fields and form layout as EditActorRequest; only the endpoint "RegistActor.do", the request
/// name and the response type differ.
/// </summary>
public class RegistActorRequest : ServerWebRequestFunctions
{
	public string name;

	public int gender;

	public int faceType;

	public int bodyColor;

	public int eyeColor;

	public int hairStyle;

	public int hairColor;

	private RegistActorRequest(string name, int gender, int faceType, int bodyColor, int eyeColor, int hairStyle, int hairColor)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.name = name;
		this.gender = gender;
		this.faceType = faceType;
		this.bodyColor = bodyColor;
		this.eyeColor = eyeColor;
		this.hairStyle = hairStyle;
		this.hairColor = hairColor;
	}

	public static RegistActorRequest Create(string name, int gender, int faceType, int bodyColor, int eyeColor, int hairStyle, int hairColor)
	{
		return new RegistActorRequest(name, gender, faceType, bodyColor, eyeColor, hairStyle, hairColor);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "RegistActor.do";
		WWWForm wWWForm = new WWWForm();
		wWWForm.AddField("name", name);
		wWWForm.AddField("gender", gender.ToString());
		wWWForm.AddField("faceType", faceType.ToString());
		wWWForm.AddField("bodyColor", bodyColor.ToString());
		wWWForm.AddField("eyeColor", eyeColor.ToString());
		wWWForm.AddField("hairStyle", hairStyle.ToString());
		wWWForm.AddField("hairColor", hairColor.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "RegistActor", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Forced onto https in the same way as EditActorRequest.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL.Replace("http:", "https:"));
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new RegistActorResponse();
	}
}
public class RegistActorResponse : ServerWebResponse
{
	public SSvNewActor new_actor;

	/// <summary>
	/// new_actor is created up front, so it is non-null before parsing.
	/// </summary>
	public RegistActorResponse()
	{
		new_actor = new SSvNewActor();
		__type = "RegistActor";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_RegistActorResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!en.MoveNext())
				{
					break;
				}
			}
			catch (Exception e)
			{
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
/// <summary>
/// Sends dungeon_id and type as string form fields to AdvData.do.
/// </summary>
public class AdvDataRequest : ServerWebRequestFunctions
{
	public int dungeon_id;

	public int type;

	private AdvDataRequest(int dungeon_id, int type)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.dungeon_id = dungeon_id;
		this.type = type;
	}

	public static AdvDataRequest Create(int dungeon_id, int type)
	{
		return new AdvDataRequest(dungeon_id, type);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "AdvData.do";
		WWWForm wWWForm = new WWWForm();
		wWWForm.AddField("dungeon_id", dungeon_id.ToString());
		wWWForm.AddField("type", type.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "AdvData", funcs);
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
		return new AdvDataResponse();
	}
}
public class AdvDataResponse : ServerWebResponse
{
	public SSvAdvData[] adv_data_list;

	/// <summary>
	/// adv_data_list starts null, like actor_list, until the parser assigns it.
	/// </summary>
	public AdvDataResponse()
	{
		adv_data_list = null;
		__type = "AdvData";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_AdvDataResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!en.MoveNext())
				{
					break;
				}
			}
			catch (Exception e)
			{
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
/// <summary>
/// No arguments, so the form stays empty.
/// </summary>
public class AdvHomeViewEventRequest : ServerWebRequestFunctions
{
	private AdvHomeViewEventRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static AdvHomeViewEventRequest Create()
	{
		return new AdvHomeViewEventRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "AdvHomeViewEvent.do";
		WWWForm wWWForm = new WWWForm();
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "AdvHomeViewEvent", funcs);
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
		return new AdvHomeViewEventResponse();
	}
}
public class AdvHomeViewEventResponse : ServerWebResponse
{
	public SSvStoryTopNode[] node_list;

	/// <summary>
	/// node_list starts null until the AdvHomeViewEvent parser assigns it.
	/// </summary>
	public AdvHomeViewEventResponse()
	{
		node_list = null;
		__type = "AdvHomeViewEvent";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_AdvHomeViewEventResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!en.MoveNext())
				{
					break;
				}
			}
			catch (Exception e)
			{
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
/// <summary>
/// Argument-free request for AdvView.do; its ResponseFactory returns an AdvViewResponse.
/// </summary>
public class AdvViewRequest : ServerWebRequestFunctions
{
	private AdvViewRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static AdvViewRequest Create()
	{
		return new AdvViewRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "AdvView.do";
		WWWForm wWWForm = new WWWForm();
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "AdvView", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Uses the base URL unchanged.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new AdvViewResponse();
	}
}
