/*
 * Sends form POST requests through Unity's WWW on a singleton MonoBehaviour. PostForm only starts
 * the PostWWWForm coroutine on this object; the coroutine waits until the request finishes, then
 * calls at most one of two optional callbacks: the response handler with body text and headers, or
 * the error handler with the error message. PostWWWForm can also be driven by another component's
 * StartCoroutine.
 */
namespace Framework.Tools {
    using UnityEngine;
    using UnityEngine.Events;

    using System.Collections;
    using System.Collections.Generic;

    /// <summary>网络API类</summary>
    public class NetAPI : MonoSingleton<NetAPI> {

        #region Public Methods

        /// <summary>发送表单请求</summary>
        /// <param name="InUrl">URL</param>
        /// <param name="InFormData">表单数据</param>
        /// <param name="InResponseAction">收到回复后的执行方法</param>
        /// <param name="InErrorAction">错误执行方法</param>
        public void PostForm(string InUrl, WWWForm InFormData, UnityAction<string, Dictionary<string, string>> InResponseAction = null, UnityAction<string> InErrorAction = null) {
            // The coroutine belongs to this singleton, so it stops if this object is disabled or
            // destroyed before the request completes.
            StartCoroutine(PostWWWForm(InUrl, InFormData, InResponseAction, InErrorAction));
        }

        /// <summary>协程方式发送Post请求时的WWW请求</summary>
        /// <param name="InUrl">表单的URL</param>
        /// <param name="InFormData">表单</param>
        /// <param name="InResponseAction">响应时执行的方法，String类型为返回的内容，Dictionary类型为头部</param>
        /// <param name="InErrorAction">错误时执行的方法</param>
        public IEnumerator PostWWWForm(string InUrl, WWWForm InFormData, UnityAction<string, Dictionary<string, string>> InResponseAction = null, UnityAction<string> InErrorAction = null) {
            using (WWW www = new WWW(InUrl, InFormData)) {
                yield return www;
                // A null or empty error counts as success; a missing callback for the outcome
                // means nothing is reported.
                if (string.IsNullOrEmpty(www.error)) {
                    if (InResponseAction != null) {
                        InResponseAction(www.text, www.responseHeaders);
                    }
                } else {
                    if (InErrorAction != null) {
                        InErrorAction(www.error);
                    }
                }
            }
        }

        #endregion

    }

}
