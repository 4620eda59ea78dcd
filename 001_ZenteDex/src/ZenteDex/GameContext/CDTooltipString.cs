/*
 * Holds one tooltip string in a bindable property, shared through a lazily created singleton that
 * InitString fills.
 */
using UnityEngine;
using EZData;

namespace ZenteDex.GameContext
{
	public class CDTooltipString : Context
	{
	    private static CDTooltipString m_instance = null;
        public static CDTooltipString Get
        {
            get
            {
                // Created on first access and reused afterwards; nothing here resets it.
                if (m_instance == null)
                {
                    m_instance = new CDTooltipString();
                }
                return m_instance;
            }
        }

		private readonly Property<string> _privateTooltipTextProperty = new Property<string>();
		/// <summary>Tooltip 텍스트</summary>
		public Property<string> TooltipTextProperty
		{
			get
			{
				return _privateTooltipTextProperty;
			}
		}

		/// <summary> Tooltip 텍스트 </summary>
		public string TooltipText
		{
			get
			{
				return TooltipTextProperty.GetValue();
			}
			set
			{
				TooltipTextProperty.SetValue(value);
			}
		}

        /// <summary>
        /// Overwrites any previous text; bindings on TooltipTextProperty see the new value.
        /// </summary>
        public void InitString(string str)
        {
            this.TooltipText = str;
        }
	}
}
