/*
 * Holds three bound values for a purchase popup, a title, a body text and an integer value, behind
 * one shared instance reached through Get. There are no fill methods, so callers set Title,
 * Contents and Value directly.
 */
using EZData;
namespace ZenteDex.GameContext
{
	public class CDPopupPurchase : Context
	{
		private static CDPopupPurchase m_instance = null;

		private readonly Property<string> _privateTitleProperty = new Property<string>();

		private readonly Property<string> _privateContentsProperty = new Property<string>();

		/// <summary>
		/// Unlike the integer values of the other popups, this one is a plain Property&lt;int&gt;
		/// rather than a PropertySafeInt.
		/// </summary>
		private readonly Property<int> _privateValueProperty = new Property<int>();

		public static CDPopupPurchase Get
		{
			get
			{
				if (CDPopupPurchase.m_instance == null)
				{
					CDPopupPurchase.m_instance = new CDPopupPurchase();
				}
				return CDPopupPurchase.m_instance;
			}
		}

		public Property<string> TitleProperty
		{
			get
			{
				return this._privateTitleProperty;
			}
		}

		public string Title
		{
			get
			{
				return this.TitleProperty.GetValue();
			}
			set
			{
				this.TitleProperty.SetValue(value);
			}
		}

		public Property<string> ContentsProperty
		{
			get
			{
				return this._privateContentsProperty;
			}
		}

		public string Contents
		{
			get
			{
				return this.ContentsProperty.GetValue();
			}
			set
			{
				this.ContentsProperty.SetValue(value);
			}
		}

		public Property<int> ValueProperty
		{
			get
			{
				return this._privateValueProperty;
			}
		}

		public int Value
		{
			get
			{
				return this.ValueProperty.GetValue();
			}
			set
			{
				this.ValueProperty.SetValue(value);
			}
		}

		public CDPopupPurchase()
		{
		}
	}
}
