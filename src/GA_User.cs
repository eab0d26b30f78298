/*
 * Builds a NewUser event from optional profile, device and install-attribution values and queues
 * it for submission. The three public NewUser overloads differ only in how many values they
 * accept, and each forwards to CreateNewUser with the rest set to null. CreateNewUser adds one
 * Hashtable entry for each value supplied, keyed by the server field name from
 * GA_ServerFieldTypes.Fields. It then hands the table to GA_Queue as a GA_User category item. A
 * call that supplies nothing it can send logs a warning and queues nothing.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Process user API functions
/// </summary>
public class GA_User {
	/// <summary>
	/// Unknown adds no gender entry, so it is the way to leave gender out of the event.
	/// </summary>
	public enum Gender {
		Unknown,
		Male,
		Female,
	}

	/// <summary>
	/// New user event
	/// </summary>
	public void NewUser (Gender gender, int? birth_year, int? friend_count) {
		// Profile-only form: every device, attribution and ID string is null, so at most gender,
		// birth year and friend count are sent.
		CreateNewUser (gender, birth_year, friend_count, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
	}

	/// <summary>
	/// New user event
	/// </summary>
	public void NewUser (Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, string platform, string device, string os, string osVersion, string sdk, string android_adID) {
		// Device form: the seven install-attribution and Facebook slots are null, while
		// android_adID is passed through to the final slot.
		CreateNewUser (gender, birth_year, friend_count, ios_id, android_id, platform, device, os, osVersion, sdk, null, null, null, null, null, null, null, android_adID);
	}
	
	/// <summary>
	/// New user event with install attribution variables
	/// </summary>
	public void NewUser (Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, string platform, string device, string os, string osVersion, string sdk, string installPublisher, 
	                     string installSite, string installCampaign, string installAdgroup, string installAd, string installKeyword, string facebookID, string android_adID) {
		// Full form: passes every argument through unchanged.
		CreateNewUser (gender, birth_year, friend_count, ios_id, android_id, platform, device, os, osVersion, sdk, installPublisher, installSite, installCampaign, installAdgroup, installAd, installKeyword, facebookID, android_adID);
	}
	
	/// <summary>
	/// New user event
	/// </summary>
	private void CreateNewUser (Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, string platform, string device, string os, string osVersion, string sdk, string installPublisher, 
	                            string installSite, string installCampaign, string installAdgroup, string installAd, string installKeyword, string facebookID, string android_adID)
	{
		// Keys are server field names and values are strings, except gender, which is stored as a
		// char.
		Hashtable categoryInfo = new Hashtable ();
		
		if (gender == Gender.Male) {
			categoryInfo.Add (GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 				'M');
		} 
		else if (gender == Gender.Female) {
			categoryInfo.Add (GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 				'F');
		}
		
		// A birth year of 0 counts as absent and is not sent, whereas a friend count of 0 is sent
		// as "0".
		if (birth_year != null && birth_year != 0) {
			categoryInfo.Add (GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Birth_year], 			birth_year.ToString());
		}
		
		if (friend_count != null) {
			categoryInfo.Add (GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Friend_Count], 			friend_count.ToString());
		}
		
		// String fields are skipped only when null; an empty string is still added as an entry.
		if (ios_id != null) {
			categoryInfo.Add (GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Ios_id], 				ios_id); 
		}
		
		if (android_id != null) {
			categoryInfo.Add (GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Android_id], 			android_id);
		}
		
		if (platform != null) {
			categoryInfo.Add (GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Platform], 				platform);
		}
		
		if (device != null) {
			categoryInfo.Add (GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Device], 				device);
		}
		
		if (os != null) {
			categoryInfo.Add (GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Os], 					os);
		}
		
		if (osVersion != null) {
			categoryInfo.Add (GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.OsVersion], 				osVersion);
		}
		
		if (sdk != null) {
			categoryInfo.Add (GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Sdk], 					sdk);
		}
		
		if (installPublisher != null) {
			categoryInfo.Add (GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallPublisher], 		installPublisher);
		}
		
		if (installSite != null) {
			categoryInfo.Add (GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallSite], 			installSite);
		}
		
		if (installCampaign != null) {
			categoryInfo.Add (GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallCampaign], 		installCampaign);
		}
		
		if (installAdgroup != null) {
			categoryInfo.Add (GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallAdgroup], 		installAdgroup);
		}
		
		if (installAd != null) {
			categoryInfo.Add (GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallAd], 			installAd);
		}
		
		if (installKeyword != null) {
			categoryInfo.Add (GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallKeyword], 		installKeyword);
		}
		
		if (facebookID != null) {
			categoryInfo.Add (GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.FacebookID], 			facebookID);
		}
		
		if (android_adID != null) {
			categoryInfo.Add (GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.AndroidAdID], 			android_adID);
		}
		
		// For example, NewUser(Gender.Unknown, null, null) reaches here with an empty table and
		// returns without queueing.
		if (categoryInfo.Count == 0) {
			GA.LogWarning("GA: No data to send with NewUser event; event will not be added to queue");
			return;
		}
		
		// add event to event queue
		GA_Queue.AddItem (categoryInfo, GA_Submit.CategoryType.GA_User, false);
	}
}
