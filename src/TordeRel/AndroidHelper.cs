/*
 * Reads facts about the running Android app and device through Unity's Java bridge: package name,
 * data path, installer, system locale, a manifest meta-data string, the Android ID and the
 * advertising ID. The Unity activity is looked up through UnityPlayer.currentActivity and cached
 * in static fields. The activity-based helpers go through that cache and return null when the app
 * is not on Android or no activity was found. GetAndroidID and GetAdvertisingID look up the
 * activity themselves and return null on any exception.
 */
using UnityEngine;

namespace TordeRel
{
	internal static class AndroidHelper
	{
		static AndroidJavaClass _unityPlayer;
		static AndroidJavaObject _unityActivity;

		/// <summary>
		/// Returns false off Android. The UnityPlayer class is looked up only while _unityPlayer is
		/// null, and currentActivity is cached at that point. Later calls reuse the cached
		/// activity.
		/// </summary>
		static bool _ValidateUnityActivity()
		{
			if(Application.platform != RuntimePlatform.Android )
				return false;

			if(_unityPlayer == null)
			{
				_unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer" );
				
				if(_unityPlayer != null)
				{
					_unityActivity = _unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				}
				else
				{
					Debug.LogError("Can not open Java class com.unity3d.player.UnityPlayer");
				}
			}

			return _unityActivity != null;
		}

		/// <summary>
		/// Calls an instance method on the cached activity. If validation fails it returns
		/// default(T), which is null for strings and Java objects.
		/// </summary>
		static T _CallJavaMethod<T>( string name, params object[] args )
		{
			if(_ValidateUnityActivity())
			{
				return _unityActivity.Call<T>(name,args);
			}
			
			return default(T);
		}

		/// <summary>
		/// Uses the same guard as _CallJavaMethod, but makes a static Java call through the
		/// activity object.
		/// </summary>
		static T _CallStaticJavaMethod<T>( string name, params object[] args )
		{
			if(_ValidateUnityActivity())
			{
				return _unityActivity.CallStatic<T>(name,args);
			}
			
			return default(T);
		}

		public static string GetPackageName()
		{
			return _CallJavaMethod<string>( "getPackageName" );
		}

		/// <summary>
		/// Off Android the package name is null, and C# concatenation treats null as empty, so the
		/// result is "/data/data//files".
		/// </summary>
		public static string GetLocalPersistantDataPath()
		{
			string package_name = GetPackageName();
			return "/data/data/"+package_name+"/files";
		}

		/// <summary>
		/// Asks the PackageManager which package installed this app, passing this app's own package
		/// name.
		/// </summary>
		public static string GetPackageInstaller()
		{
			//get the package manager
			AndroidJavaObject packageManager = _CallJavaMethod<AndroidJavaObject> ("getPackageManager");
			
			//get the install package name
			if(packageManager != null)
			{
				return packageManager.Call<string>("getInstallerPackageName", GetPackageName()); 
			}
			else
			{
				Debug.LogError("Can not retrieve Android packageManager");
				return null;
			}
		}

		/// <summary>
		/// Does not use the activity guard. Returns Locale.getDefault() in toString form, such as
		/// "en_US". Both Java proxies are disposed by the using blocks.
		/// </summary>
		public static string GetSystemLanguage()
		{
			using( AndroidJavaClass cls_Locale = new AndroidJavaClass( "java.util.Locale" ) )
			{
				using( AndroidJavaObject objLocale = cls_Locale.CallStatic<AndroidJavaObject>("getDefault") )
				{
					return objLocale.Call<string>("toString");
				}
			}
		}

		public static string GetMetaDataString( string name )
		{
			//get the package manager
			AndroidJavaObject packageManager = _CallJavaMethod<AndroidJavaObject> ("getPackageManager");
						
			//get the package name
			string packageName = GetPackageName();

			if(packageManager == null)
			{
				Debug.LogError("Can not retrieve Android packageManager");
				return null;
			}

			//retrieve applicationInfo
			AndroidJavaObject appInfo = packageManager.Call<AndroidJavaObject>("getApplicationInfo",packageName,128);//128 = PackageManager.GET_META_DATA
			if(appInfo == null)
			{
				Debug.LogError("Can not retrieve ApplicationInfo");
				return null;
			}

			AndroidJavaObject metaData = appInfo.Get<AndroidJavaObject>("metaData");
			if(metaData == null)
			{
				Debug.LogError("Can not retrieve metaData");
				return null;
			}

			// Bundle.getString returns null when the key is absent.
			return metaData.Call<string>("getString",name);

		}

		/// <summary>
		/// Reads Settings.Secure "android_id" through the activity's content resolver.
		/// </summary>
		public static string GetAndroidID()
		{
			try
			{

				AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");

				AndroidJavaClass cls_Secure = new AndroidJavaClass("android.provider.Settings$Secure");
				return cls_Secure.CallStatic<string>("getString",contentResolver, "android_id");
			}
			catch
			{}

			return null;
		}

		public static string GetAdvertisingID()
		{
			try
			{
				string advertisingID = null;

				AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			
				AndroidJavaClass cls_Client = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient");
				AndroidJavaObject adInfo = cls_Client.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo",currentActivity);


				// The ID is returned only when the user has not limited ad tracking; otherwise the
				// result stays null.
				if (!adInfo.Call<bool>("isLimitAdTrackingEnabled"))
					advertisingID = adInfo.Call<string> ("getId");

				return advertisingID;
			}
			catch
			{}
		
			return null;
		}
	};
}
