using UnityEngine;
using EZData;

namespace ZenteDex.GameContext
{
	/// <summary>
	/// <see cref="RsUIPopupList"/>에서 사용되는 Context클래스
	/// </summary>
	public abstract class CDUIPopupList : Context
	{
		/// <summary>
		/// The list of CDUIPopupListItem entries. Subclasses supply the concrete popup content.
		/// </summary>
		private readonly Collection<CDUIPopupListItem> _privateItemCollection = new Collection<CDUIPopupListItem>(false);
		/// <summary> 팝업 아이템 리스트 </summary>
		public Collection<CDUIPopupListItem> ItemCollection
		{
			get
			{
				return _privateItemCollection;
			}
		}
	}
}
