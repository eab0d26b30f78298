/*
 * Plain data holders for one tracker capability flag and for a campaign's name and creative.
 */
using UnityEngine;

namespace TordeRel.Tracker
{
	public class TrackerImplementationFeatures
	{
		public bool supportsCampaignInfoCallback;
	}

	public class CampaignInfo
	{
		public string campaignName;
		public string creative;
	}
}
