/*
 * Maps string keys to RsSkelEffectInfo entries in one dictionary.
 */
using System.Collections.Generic;

public class RsSkelEffectData
	{
		public Dictionary<string, RsSkelEffectInfo> UniqueInfoDic = new Dictionary<string, RsSkelEffectInfo>();
	}
