/*
 * Static helpers for the login chain. Each wraps its arguments into the matching request-parameter
 * object, builds the matching task with the completion and error callbacks unchanged, and queues
 * it with NetworkTaskManager.AddTask. They only enqueue: results arrive later through the
 * callbacks, so callers must continue their flow inside those callbacks.
 */
using UnityEngine;

using OBMEREX;
using OBMEREX.Security;
using OBMEREX.Network;
using static OBMEREX.Network.HttpConnection;
using OBMEREX.Network.Task;

using BCR.Network.Task;

public class BCR_NetworkInterface {

	public static void RequestPatchInfo (
		int _kind,
		string _rg,
		string _app_ver,
		TaskBase.CallbackComplete cmp_func,
		TaskBase.CallbackError error_func
		) {
		NetworkTaskManager.AddTask(new TaskPatchInfo(
			new TaskPatchInfo.HttpRequestParam(
				_kind,
				_rg,
				_app_ver),
			cmp_func,
			error_func));
	}
	
	public static void RequestPreLogin (
		int _kind,
		string _rg,
		string _sid,
		string _app_ver,
		TaskBase.CallbackComplete cmp_func,
		TaskBase.CallbackError error_func
		) {
		NetworkTaskManager.AddTask(new TaskPreLogin(
			new TaskPreLogin.HttpRequestParam(
				_kind,
				_rg,
				_sid,
				_app_ver),
			cmp_func,
			error_func));
	}
	
	public static void RequestLogin (
		string _cid,
		string _sid,
		int _traffic,
		string _model,
		int _lang,
		TaskBase.CallbackComplete cmp_func,
		TaskBase.CallbackError error_func) {
		NetworkTaskManager.AddTask(new TaskLogin(
			new TaskLogin.HttpRequestParam(
				_cid,
				_sid,
				_traffic,
				_model,
				_lang),
			cmp_func,
			error_func));
	}
	
	public static void RequestStartSession (
		TaskBase.CallbackComplete cmp_func,
		TaskBase.CallbackError error_func) {
		// Session start has no request-parameter object, so only the callbacks are passed.
		NetworkTaskManager.AddTask(new TaskStartSession(cmp_func,error_func));
	}
}
