/*
 * Adapts a Java HTTP callback interface to C#: each response's request and response Java objects
 * are turned into text through their Java toString and passed, with the status code, to the
 * wrapped callback, while the tag argument is ignored.
 */
using UnityEngine;

public class CALBETECHttpCallback : AndroidJavaProxy {
	private FtHttpCallback ftHttpCallback;

	public CALBETECHttpCallback (FtHttpCallback ftHttpCallback):base("com.ftdsdk.www.http.base.FTHttpCallBack"){
		this.ftHttpCallback = ftHttpCallback;
	}

	private void onResponse(int code , AndroidJavaObject request , AndroidJavaObject response , AndroidJavaObject tag) {
		if (ftHttpCallback != null) {
			string requestText = request.Call<string> ("toString");
			string responseText = response.Call<string> ("toString", new object[0]);
			ftHttpCallback.onReponse(code, requestText, responseText);
		}
	}
}
