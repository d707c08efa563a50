/*
 * Registers the device with a remote player API, then reports sessions and purchases for that
 * player. RemoteRegistrationUpdated posts device and locale details as JSON and, on a successful
 * reply, saves the returned player id in secured preferences through GameThriveId. OnSession and
 * OnPurchase build their URLs from that saved id and do nothing while it is empty, so nothing is
 * reported until a registration has succeeded. The constructor reports a session at once and again
 * on each resume event.
 */
using System;
using System.Text;
using UnityEngine;
using System.Collections;

public class GameThrive {
   private string appId;

   /// <summary>
   /// Persisted player id. The empty-string default means no registration has succeeded yet, and
   /// OnSession and OnPurchase test for it before sending.
   /// </summary>
   public static string GameThriveId {
      get {
         return TactilePlayerPrefs.GetSecuredString("GameThriveId", string.Empty);
      }
      
      // Only the registration reply handler assigns it.
      private set {
         TactilePlayerPrefs.SetSecuredString("GameThriveId", value);
      }
   }

   public GameThrive(string appId) {
      this.appId = appId;

      // On a run with no saved id this call returns without sending. The first session is then
      // reported only on a later construction or resume after registration.
      OnSession();
      ActivityManager.onResumeEvent += ApplicationWillEnterForeground;
   }

   /// <summary>
   /// Returns 1 on every platform; none of the other codes in the table below is ever chosen.
   /// </summary>
   int GetDeviceType() {
      // Apple iOS        0
      // Android          1
      // Amazon           2
      // Windows Phone 8  3
      // Pebble           4
      // Kindle Fire HD   5
      // OS X             6
      // Android Chrome   7
      // Linux / Ubuntu   8
      
      return 1;
   }

   /// <summary>
   /// Maps the Unity system language to a language tag. Any language not listed, such as plain
   /// Chinese or Unknown, falls back to "en", and SerboCroatian maps to "hr".
   /// </summary>
   string GetLanguage() {
      if (Application.systemLanguage == SystemLanguage.Afrikaans) return "af";
      if (Application.systemLanguage == SystemLanguage.Arabic) return "ar";
      if (Application.systemLanguage == SystemLanguage.Basque) return "eu";
      if (Application.systemLanguage == SystemLanguage.Belarusian) return "be";
      if (Application.systemLanguage == SystemLanguage.Bulgarian) return "bg";
      if (Application.systemLanguage == SystemLanguage.Catalan) return "ca";
      if (Application.systemLanguage == SystemLanguage.ChineseSimplified) return "zh-Hans";
      if (Application.systemLanguage == SystemLanguage.Czech) return "cs";
      if (Application.systemLanguage == SystemLanguage.Danish) return "da";
      if (Application.systemLanguage == SystemLanguage.Dutch) return "nl";
      if (Application.systemLanguage == SystemLanguage.English) return "en";
      if (Application.systemLanguage == SystemLanguage.Estonian) return "et";
      if (Application.systemLanguage == SystemLanguage.Faroese) return "fo";
      if (Application.systemLanguage == SystemLanguage.Finnish) return "fi";
      if (Application.systemLanguage == SystemLanguage.French) return "fr";
      if (Application.systemLanguage == SystemLanguage.German) return "de";
      if (Application.systemLanguage == SystemLanguage.Greek) return "el";
      if (Application.systemLanguage == SystemLanguage.Hebrew) return "he";
      if (Application.systemLanguage == SystemLanguage.Hungarian) return "hu";
      if (Application.systemLanguage == SystemLanguage.Icelandic) return "is";
      if (Application.systemLanguage == SystemLanguage.Indonesian) return "id";
      if (Application.systemLanguage == SystemLanguage.Italian) return "it";
      if (Application.systemLanguage == SystemLanguage.Japanese) return "ja";
      if (Application.systemLanguage == SystemLanguage.Korean) return "ko";
      if (Application.systemLanguage == SystemLanguage.Latvian) return "lv";
      if (Application.systemLanguage == SystemLanguage.Lithuanian) return "lt";
      if (Application.systemLanguage == SystemLanguage.Norwegian) return "nb";
      if (Application.systemLanguage == SystemLanguage.Polish) return "pl";
      if (Application.systemLanguage == SystemLanguage.Portuguese) return "pt";
      if (Application.systemLanguage == SystemLanguage.Romanian) return "ro";
      if (Application.systemLanguage == SystemLanguage.Russian) return "ru";
      if (Application.systemLanguage == SystemLanguage.SerboCroatian) return "hr";
      if (Application.systemLanguage == SystemLanguage.Slovak) return "sk";
      if (Application.systemLanguage == SystemLanguage.Slovenian) return "sl";
      if (Application.systemLanguage == SystemLanguage.Spanish) return "es";
      if (Application.systemLanguage == SystemLanguage.Swedish) return "sv";
      if (Application.systemLanguage == SystemLanguage.Thai) return "th";
      if (Application.systemLanguage == SystemLanguage.Turkish) return "tr";
      if (Application.systemLanguage == SystemLanguage.Ukrainian) return "uk";
      if (Application.systemLanguage == SystemLanguage.Vietnamese) return "vi";
      
      return "en";
   }

   public void RemoteRegistrationUpdated(string deviceToken) {
      Hashtable postData = new Hashtable();
      
      postData.Add("app_id", appId);
      postData.Add("device_type", GetDeviceType());
      postData.Add("identifier", deviceToken);
      postData.Add("language", GetLanguage());
      // Offset in whole seconds. UTC+2 gives 72,000,000,000 ticks / 10,000,000 = 7200, and
      // UTC-5:30 gives -19800.
      postData.Add("timezone", (int)(TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Ticks / TimeSpan.TicksPerSecond));
			postData.Add("game_version", SystemInfoHelper.BundleVersion);
			postData.Add("device_model", SystemInfo.deviceModel);
			postData.Add("device_os", SystemInfo.operatingSystem);
			postData.Add("ad_id", SystemInfoHelper.AID);

      Hashtable headers = new Hashtable();
      headers.Add("Content-Type", "application/json");

      // Sent as a UTF-8 JSON body on the fiber pool. The callback runs when the request ends, and
      // a missing request or a network error leaves the stored id unchanged.
      FiberCtrl.Pool.Run(TactileRequest.Run("https://gamethrive.com/api/v1/players", Encoding.UTF8.GetBytes(MiniJsonExtensions.toJson(postData)), headers, (WWW request) => {
         if(request == null || request.error != null)
            return;

         Hashtable jsonResponse = MiniJsonExtensions.hashtableFromJson(request.text);
         
         bool success = false;
         // The type check covers a reply where success is missing or is not a JSON boolean; either
         // case leaves success false.
         if(jsonResponse.ContainsKey("success") && jsonResponse["success"].GetType() == typeof(bool))
            success = (bool)jsonResponse["success"];
         
         // The id is saved only when success is true and id is a string. Any other reply keeps the
         // previous id.
         if(success && jsonResponse.ContainsKey("id") && jsonResponse["id"].GetType() == typeof(string))
            GameThriveId = (string)jsonResponse["id"];
         
      }), false);
   }
   
   // Should be called as close as possible to collecting the purchase. Example right after IAP is done in StoreKit.
   public void OnPurchase(double amount) {
      // With no registered id the URL path cannot be built, so the purchase is dropped rather than
      // queued.
      if(string.IsNullOrEmpty(GameThriveId) )
         return;

      Hashtable postData = new Hashtable();
      postData.Add("amount", amount);

      Hashtable headers = new Hashtable();
      headers.Add("Content-Type", "application/json");
      
      // The reply is not inspected beyond the error check, and a failed report is not retried.
      FiberCtrl.Pool.Run(TactileRequest.Run("https://gamethrive.com/api/v1/players/" + GameThriveId + "/on_purchase", Encoding.UTF8.GetBytes(MiniJsonExtensions.toJson(postData)), headers, (WWW request) => {
         if(request == null || request.error != null)
            return;
      }), false);
   }  

   /// <summary>
   /// Subscribed to the resume event in the constructor, so each return to the foreground reports a
   /// new session.
   /// </summary>
   private void ApplicationWillEnterForeground() {
      OnSession();
   }
   
   private void OnSession() {
      if(string.IsNullOrEmpty(GameThriveId))
         return;
      
      Hashtable postData = new Hashtable();
      
      postData.Add("language", GetLanguage());
      // Same seconds-based offset as in registration.
      postData.Add("timezone", (int)(TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Ticks / TimeSpan.TicksPerSecond));
      postData.Add("game_version", SystemInfoHelper.BundleVersion);
      postData.Add("device_model", SystemInfo.deviceModel);
      postData.Add("device_os", SystemInfo.operatingSystem);
      postData.Add("ad_id", SystemInfoHelper.AID);
      
      Hashtable headers = new Hashtable();
      headers.Add("Content-Type", "application/json");
      
      FiberCtrl.Pool.Run(TactileRequest.Run("https://gamethrive.com/api/v1/players/" + GameThriveId + "/on_session", Encoding.UTF8.GetBytes(MiniJsonExtensions.toJson(postData)), headers, (WWW request) => {
         if(request == null || request.error != null)
            return;
      }), false);
   }
}
