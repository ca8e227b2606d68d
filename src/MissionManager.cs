/*
 * Builds a fixed list of thirteen block-breaking missions whose target counts grow with the level,
 * plus a lazily created singleton. GetInstanse returns Instanse when it is set; otherwise it makes
 * a new instance, whose constructor stores itself there. The finalizer clears Instanse only if it
 * still points at the instance being finalized. returnMissionData is static and does not touch the
 * singleton.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionManager
{

	public class MissionData
	{
		public int missionID;

		public string mission_text;
		public int blockType;
		public int blockCount;
		public int reward;

		public MissionData(int missionID , string mission_text , int blockType , int blockCount , int reward)
		{
			this.missionID = missionID;
			this.mission_text = mission_text;
			this.blockType = blockType;
			this.blockCount = blockCount;
			this.reward = reward;
		}
	}

	private MissionManager()
	{
		Instanse = this;
	}

	public static MissionManager Instanse = null;//初期化
	public static MissionManager GetInstanse()
	{
		if (Instanse == null)
		{
			return new MissionManager();
		}
		else
		{
			return Instanse;
		}
	}

	/// <summary>
	/// Each count is ceil((base + nowLevel) * factor) cast to int, and the same value is used in
	/// the text and as blockCount, so the two always match. Every reward is 1. Example at nowLevel
	/// 10: mission 1 is ceil(15 * 1.3) = ceil(19.5) = 20, mission 2 is ceil(12.4 * 0.8) =
	/// ceil(9.92) = 10, and missions 3 to 8 are ceil(11 * 0.2) = ceil(2.2) = 3.
	/// </summary>
	public static List<MissionData> returnMissionData(int nowLevel)
	{
		List<MissionData> missionList = new List<MissionData>();

		missionList.Add(new MissionData(1,	(int)System.Math.Ceiling((5+nowLevel)*1.3)+"個壊そう",	31, (int)System.Math.Ceiling((5+nowLevel)*1.3),1));//赤２　オレンジ５
		missionList.Add(new MissionData(2,	(int)System.Math.Ceiling((2.4+nowLevel)*0.8)+"個壊そう",	32, (int)System.Math.Ceiling((2.4+nowLevel)*0.8),1));//黄　青
		missionList.Add(new MissionData(3,	(int)System.Math.Ceiling((1+nowLevel)*0.2)+"個壊そう",	35, (int)System.Math.Ceiling((1+nowLevel)*0.2),1));//青
		missionList.Add(new MissionData(4,	(int)System.Math.Ceiling((1+nowLevel)*0.2)+"個壊そう",	33, (int)System.Math.Ceiling((1+nowLevel)*0.2),1));
		missionList.Add(new MissionData(5,	(int)System.Math.Ceiling((1+nowLevel)*0.2)+"個壊そう",	34, (int)System.Math.Ceiling((1+nowLevel)*0.2),1));
		missionList.Add(new MissionData(6,	(int)System.Math.Ceiling((1 + nowLevel) * 0.2) + "個壊そう",	6, (int)System.Math.Ceiling((1+nowLevel)*0.2),1));
		missionList.Add(new MissionData(7,	(int)System.Math.Ceiling((1 + nowLevel) * 0.2) + "個壊そう",	4, (int)System.Math.Ceiling((1+nowLevel)*0.2),1));
		missionList.Add(new MissionData(8,	(int)System.Math.Ceiling((1 + nowLevel) * 0.2) + "個壊そう",	44, (int)System.Math.Ceiling((1 + nowLevel) * 0.2), 1));
		missionList.Add(new MissionData(9,	(int)System.Math.Ceiling((1 + nowLevel) * 0.6) + "個壊そう",	40, (int)System.Math.Ceiling((1 + nowLevel) * 0.6), 1));
		missionList.Add(new MissionData(10,	(int)System.Math.Ceiling((1 + nowLevel) * 0.5) + "個壊そう",	41, (int)System.Math.Ceiling((1 + nowLevel) * 0.5), 1));
		missionList.Add(new MissionData(11,	(int)System.Math.Ceiling((1 + nowLevel) * 0.4) + "個壊そう",	42, (int)System.Math.Ceiling((1 + nowLevel) * 0.4), 1));
		missionList.Add(new MissionData(12,	(int)System.Math.Ceiling((1 + nowLevel) * 0.4) + "個壊そう",	43, (int)System.Math.Ceiling((1 + nowLevel) * 0.4), 1));
		missionList.Add(new MissionData(13,	(int)System.Math.Ceiling((1 + nowLevel) * 0.3) + "個壊そう",	45, (int)System.Math.Ceiling((1 + nowLevel) * 0.3), 1));
		

		return missionList;
	}
	~MissionManager()
	{
	
		if (this == Instanse)
		{
			Instanse = null;
		}
	}
}
