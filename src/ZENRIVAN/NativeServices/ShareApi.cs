/*
 * Passes text, a resource URI or a byte array to a Java share helper class on Android. Each method
 * returns early on empty input. Otherwise it queues a lambda with JniDispatcher, and that lambda
 * loads the Java class and calls the matching static method. Nothing runs inline at the call site.
 */
using ZENRIVAN.Logs.Extensions.Lunar;
using UnityEngine;

namespace ZENRIVAN.NativeServices {
  public static class ShareApi {
    public static void ShareText(string text) {
      if (string.IsNullOrEmpty(text))
        return;

      JniDispatcher.Dispatch(() => {
        AndroidJavaObject shareApi = (AndroidJavaObject)PlatformManagement.LoadJavaClass("com.solvovel.nativeservices.tools.ShareApi");
        shareApi.CallStatic("shareText", text);
      });
    }

    /// <summary>
    /// Only the URI is checked; text may be null or empty and is forwarded as given.
    /// </summary>
    public static void ShareResource(string resourceUri, string text) {
      if (string.IsNullOrEmpty(resourceUri))
        return;

      JniDispatcher.Dispatch(() => {
        AndroidJavaObject shareApi = (AndroidJavaObject)PlatformManagement.LoadJavaClass("com.solvovel.nativeservices.tools.ShareApi");
        shareApi.CallStatic("shareResource", resourceUri, text);
      });
    }

    public static void ShareData(byte[] data, string mimeType, string text) {
      // Null or zero-length data returns without dispatching; mimeType and text are not checked.
      if (data == null || data.Length <= 0)
        return;

      JniDispatcher.Dispatch(() => {
        AndroidJavaObject shareApi = (AndroidJavaObject)PlatformManagement.LoadJavaClass("com.solvovel.nativeservices.tools.ShareApi");
        shareApi.CallStatic("shareData", data, mimeType, text);
      });
    }
  }
}
