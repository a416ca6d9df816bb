/*
 * Runs HTTP GET and POST requests as Unity WWW coroutines and passes each response body to a
 * callback. Post and Get only start the matching do-method through Utils.StartConroutine. Each
 * do-method rewrites the URL with Host, waits on the request, then calls the callback once with
 * the bytes, or with null if WWW reports an error.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Net;
using Share;

public class HttpUtil {

  public delegate void OnHttpRequestDone(byte[] response);
  /// <summary>
  /// If Client2Gs.HttpHost is set and url starts with "http", HttpHost replaces the scheme and
  /// authority and url's path and query are appended to it; otherwise url is used unchanged.
  /// </summary>
  static string Host(string url) {
    string host = Client2Gs.HttpHost;
    return host == null || !url.StartsWith("http") ? url : host + new System.Uri(url).PathAndQuery;
  }
  public static void Post(string url, Share.Marshal mar,  OnHttpRequestDone callback) {
    Utils.StartConroutine(doPost(url, mar, callback));
  }

  public static void Post(string url, byte[] raw, OnHttpRequestDone callback) {
    Utils.StartConroutine(doPost(url, raw, callback));
  }

  public static IEnumerator doPost(string url, Share.Marshal mar, OnHttpRequestDone callback) {
    Octets octects = new Octets();
    octects.push(mar);
    using WWW www = new WWW(Host(url), octects.getBytes());
    yield return www;
    if (www.error != null) {
      callback(null);
    } else {
      callback(www.bytes);
    }
  }

  public static IEnumerator doPost(string url, byte[] raw, OnHttpRequestDone callback) {
    using WWW www = new WWW(Host(url), raw);
    yield return www;
    if (www.error != null) {
      callback(null);
    } else {
      callback(www.bytes);
    }
  }

  public static void Get(string url, OnHttpRequestDone callback) {
    Utils.StartConroutine(doGet(url, callback));
  }

  public static IEnumerator doGet(string url, OnHttpRequestDone callback) {
    using WWW www = new WWW(Host(url));
    yield return www;
    if (www.error != null) {
      callback(null);
    } else {
      callback(www.bytes);
    }
  }
}
