namespace ZenteDex.GameContext
{
	using System.Collections.Generic;
    using System.Linq;
	using EZData;

	using ZenteDex.GameData;
	using ZenteDex.Network;

	/// <summary>
	/// 가구&스킨을 통합해서 관리하기 위해서 CDEnviroment를 만들었습니다.
	/// 기존에 있던 CDField는 FieldObject (CDFieldObject x 다수) 와 Zone (CDZone x 다수) 만 갖는 것으로 하고
	/// 그것들의 합쳐진 결과물을 CDEnviroment에 저장합니다.
	/// </summary>
	public class CDEnviroment : Context
	{
        #region 스킨
        /// <summary>
        /// Skin items are keyed by a long key.
        /// </summary>
        public Dictionary<long, CDSkinItem> SkinItemDic = new Dictionary<long, CDSkinItem>();
		#endregion

		#region 프로퍼티

		public List<CDSkinItem> SkinItemList
		{
			get
			{
				// A new list is built on every get, so changes to it do not reach SkinItemDic.
				return this.SkinItemDic.Values.ToList<CDSkinItem>();
			}
		}

		#endregion
    }
}
