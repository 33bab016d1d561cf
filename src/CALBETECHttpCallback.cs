using UnityEngine;

public class CALBETECHttpCallback : AndroidJavaProxy {
	private FtHttpCallback ftHttpCallback;

	/// <summary>
	/// The Java interface name must match the SDK's callback type.
	/// </summary>
	public CALBETECHttpCallback (FtHttpCallback ftHttpCallback):base("com.ftdsdk.www.http.base.FTHttpCallBack"){
		this.ftHttpCallback = ftHttpCallback;
	}

	/// <summary>
	/// Called by name from Java; request and response go through their toString, and tag is
	/// ignored.
	/// </summary>
	private void onResponse(int code , AndroidJavaObject request , AndroidJavaObject mResponse , AndroidJavaObject tag) {
		if (ftHttpCallback != null) {
			string request_requestStr = request.Call<string> ("toString");
			string response_result = mResponse.Call<string> ("toString", new object[0]);
			ftHttpCallback.onReponse(code, request_requestStr, response_result);
		}
	}
}
