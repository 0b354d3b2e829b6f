/*
 * Forwards analytics calls from C# to the Firebase Analytics Android SDK over JNI. LogEvent,
 * SetUserProperty and SetUserId check or prepare their input on the calling thread, then hand the
 * Java work to JniDispatcher.Dispatch. All three, and Setup, end in CallAnalyticsMethodImpl, which
 * finds the Java FirebaseAnalytics class, gets its instance for Unity's current activity and
 * invokes a Java method by name. A missing class or instance is reported through
 * PlatformManagement.OnPlatformErrorEvent instead of being thrown. The nested classes hold the
 * string names for user properties, parameters and events.
 */
using System.Collections.Generic;
using ZENRIVAN.Logs.Extensions.Lunar;
using ZENRIVAN.NativeServices.Internal;
using UnityEngine;

namespace ZENRIVAN.NativeServices
{
    public static class FirebaseAnalytics
    {
        /// <summary>
        /// FirebaseAnalytics public entities.
        /// </summary>
        public static class UserProperty
        {
            public static string SignUpMethod = "sign_up_method";
        }

        /// <summary>
        /// Keys for the eventParams dictionary passed to LogEvent; they are plain strings, and
        /// nothing here checks a key against this list.
        /// </summary>
        public static class Param
        {
            public static string AchievementId = "achievement_id";
            public static string Character = "character";
            public static string TravelClass = "travel_class";
            public static string ContentType = "content_type";
            public static string Currency = "currency";
            public static string Coupon = "coupon";
            public static string StartDate = "start_date";
            public static string EndDate = "end_date";
            public static string FlightNumber = "flight_number";
            public static string GroupId = "group_id";
            public static string ItemCategory = "item_category";
            public static string ItemId = "item_id";
            public static string ItemLocationId = "item_location_id";
            public static string ItemName = "item_name";
            public static string Location = "location";
            public static string Level = "level";
            public static string SignUpMethod = "sign_up_method";
            public static string NumberOfNights = "number_of_nights";
            public static string NumberOfPassengers = "number_of_passengers";
            public static string NumberOfRooms = "number_of_rooms";
            public static string Destination = "destination";
            public static string Origin = "origin";
            public static string Price = "price";
            public static string Quantity = "quantity";
            public static string Score = "score";
            public static string Shipping = "shipping";
            public static string TransactionId = "transaction_id";
            public static string SearchTerm = "search_term";
            public static string Tax = "tax";
            public static string Value = "value";
            public static string VirtualCurrencyName = "virtual_currency_name";
        }

        /// <summary>
        /// Names for LogEvent's eventName argument; any other non-empty string is accepted as well.
        /// </summary>
        public static class Event
        {
            public static string AddPaymentInfo = "add_payment_info";
            public static string AddToCart = "add_to_cart";
            public static string AddToWishlist = "add_to_wishlist";
            public static string AppOpen = "app_open";
            public static string BeginCheckout = "begin_checkout";
            public static string EcommercePurchase = "ecommerce_purchase";
            public static string GenerateLead = "generate_lead";
            public static string JoinGroup = "join_group";
            public static string LevelUp = "level_up";
            public static string Login = "login";
            public static string PostScore = "post_score";
            public static string PresentOffer = "present_offer";
            public static string PurchaseRefund = "purchase_refund";
            public static string Search = "search";
            public static string SelectContent = "select_content";
            public static string Share = "share";
            public static string SignUp = "sign_up";
            public static string SpendVirtualCurrency = "spend_virtual_currency";
            public static string TutorialBegin = "tutorial_begin";
            public static string TutorialComplete = "tutorial_complete";
            public static string UnlockAchievement = "unlock_achievement";
            public static string ViewItem = "view_item";
            public static string ViewItemList = "view_item_list";
            public static string ViewSearchResults = "view_search_results";
            public static string EarnVirtualCurrency = "earn_virtual_currency";
        }

        // set session duration to 10 minutes
        const long AnalyticsSessionTimeoutDuration = 600000;

        public static void LogEvent(string eventName, Dictionary<string, object> eventParams)
        {
            // A null or empty event name is dropped with no error event or log.
            if (string.IsNullOrEmpty(eventName))
            {
                return;
            }

            // Serialized here, before dispatch, so the dictionary's contents are captured at call
            // time and later changes to it do not reach the event; a null dictionary passes null
            // on to jsonToBundle.
            var paramsJson = eventParams != null ? Json.Serialize(eventParams, false) : null;

            JniDispatcher.Dispatch(() =>
            {
                // The Java utils class turns the JSON into an Android Bundle, the type that
                // Firebase's logEvent takes for its parameters.
                var paramsBundle = PlatformManagement.UtilsClass
                    .CallStatic<AndroidJavaObject>("jsonToBundle", paramsJson);
                CallAnalyticsMethodImpl("logEvent", eventName, paramsBundle);
            });
        }

        public static void SetUserProperty(string name, string value)
        {
            // Null or empty property names are ignored; a null value is forwarded unchanged.
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            JniDispatcher.Dispatch(() => { CallAnalyticsMethodImpl("setUserProperty", name, value); });
        }

        public static void SetUserId(string userId)
        {
            // userId is not checked, so null or empty values reach the Java setUserId call as
            // given.
            JniDispatcher.Dispatch(() =>
            {
                CallAnalyticsMethodImpl("setUserId", userId);
            });
        }

        /// <summary>
        /// Makes the Java call directly on the caller's thread, unlike the public methods, which go
        /// through JniDispatcher.
        /// </summary>
        internal static void Setup()
        {
            // The constant is a long so the JNI call matches Java's
            // setSessionTimeoutDuration(long) signature; the unit is milliseconds.
            CallAnalyticsMethodImpl("setSessionTimeoutDuration", AnalyticsSessionTimeoutDuration);
        }

        /// <summary>
        /// Looks up the Java class and instance on every call, so nothing is cached between calls;
        /// args are forwarded to the Java method as its arguments, in order.
        /// </summary>
        static void CallAnalyticsMethodImpl(string methodName, params object[] args)
        {
            var fbAnalyticsClass = PlatformManagement.LoadJavaClass("com.google.firebase.analytics.FirebaseAnalytics");
            if (fbAnalyticsClass != null)
            {
                // Firebase's getInstance needs an Android Context, supplied here as Unity's
                // current activity.
                using (var currentActivity = PlatformManagement.LoadJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"))
                using (var instance = fbAnalyticsClass.CallStatic<AndroidJavaObject>("getInstance", currentActivity))
                {
                    // A null instance is reported as an error event, and the method returns
                    // without calling methodName.
                    if (instance == null)
                    {
                        PlatformManagement.OnPlatformErrorEvent("Firebase analytcis not initialized");
                        return;
                    }

                    instance.Call(methodName, args);
                }

                fbAnalyticsClass.Dispose();
            }
            else
            {
                // A null class is reported through the error event rather than thrown, so callers
                // never see an exception for it.
                PlatformManagement.OnPlatformErrorEvent("firebase-analytics not imported");
            }
        }
    }
}
