/*
 * Holds client-side copies of ranking event data. Each nested class copies the fields of one
 * server record type in its constructor, and the static conv helpers turn whole server arrays into
 * lists in the same order. UserData builds its next_reward list through RewardData.conv, so
 * creating a user record depends on reward conversion. The two icon properties build sprite names
 * by appending a numeric id to a fixed prefix.
 */
using System.Collections.Generic;

public class RankingEventData
{
	public class UserData
	{
		public int event_id;
		public int uid;
		public int std_id;
		public int point;
		public int rank;
		public List<RewardData> next_reward;

		public UserData(SSvRankUserData data)
		{
			event_id = data.event_id;
			uid = data.uid;
			std_id = data.std_id;
			point = data.point;
			rank = data.rank;
			// RewardData.conv reads next_reward.Length, so a null array from the server throws
			// here, while an empty array gives an empty list.
			next_reward = RewardData.conv(data.next_reward);
		}
	}

	public class EventData
	{
		public int event_id;
		public int event_std_id;
		public string open_date;
		public string close_date;
		public string start_time;
		public string end_time;
		public string dist_time;
		public string event_icon;

		public EventData(SSvEventData data)
		{
			event_id = data.event_id;
			event_std_id = data.event_std_id;
			open_date = data.open_date;
			close_date = data.close_date;
			start_time = data.start_time;
			end_time = data.end_time;
			dist_time = data.dist_time;
			event_icon = data.event_icon;
		}
	}

	public class RankData
	{
		public int ranking;
		public int uid;
		public string name;
		public int point;
		public int icon;

		public RankData(SSvRankData data)
		{
			ranking = data.ranking;
			uid = data.uid;
			name = data.name;
			point = data.point;
			icon = data.icon;
		}

		/// <summary>
		/// Icon 42 yields "card_s_42", the same name that StdId.FileIconS builds from that id.
		/// </summary>
		public string iconS {
			get {
				return "card_s_"+icon;
			}
		}

		public static List<RankData> conv(SSvRankData[] datas)
		{
			List<RankData> ranks = new List<RankData>();
			for (int i=0; i<datas.Length; i++) {
				ranks.Add(new RankData(datas[i]));
			}

			return ranks;
		}
	}

	public class RewardData
	{
		public int id;
		public int event_id;
		public int reward_range_top;
		public int reward_range_bottom;
		public int reward_type;
		public int reward_id;
		public string reward_name;
		public int num;

		/// <summary>
		/// Leaves every field at its default: zero for the ints and null for reward_name.
		/// </summary>
		public RewardData()
		{
		}

		public RewardData(SSvRankRewardData data)
		{
			id = data.id;
			event_id = data.event_id;
			reward_range_top = data.reward_range_top;
			reward_range_bottom = data.reward_range_bottom;
			reward_type = data.reward_type;
			reward_id = data.reward_id;
			reward_name = data.reward_name;
			num = data.num;
		}

		public string rewardCardS { 
			get {
				return "card_s_"+reward_id;
			}
		}

		public static List<RewardData> conv(SSvRankRewardData[] ssv)
		{
			List<RewardData> rds = new List<RewardData>();
			for (int i=0; i<ssv.Length; i++) {
				rds.Add(new RewardData(ssv[i]));
			}
			return rds;
		}
	}


}
